// Stand-in for the house-ads plugin (vg_banner, vg_interstitial): the connection check answers what the
// host sets, and the settings the game reads point at this machine.
public static class vg_banner
{
	/// <summary>What CheckForInternetConnection answers; set by the host or a test.</summary>
	public static bool InternetConnected = true;

	public static bool CheckForInternetConnection() { return InternetConnected; }
}

public static class vg_interstitial
{
	/// <summary>Base address of the house-ads server (the push listener posts the device id under it).</summary>
	public static string houseadslink = "http://127.0.0.1/houseads";
	/// <summary>Bundle id sent with the device id (placeholder setting).</summary>
	public static string GBundleId = "local.game";
	/// <summary>Push sender id handed to NativeGCM.Init (placeholder setting).</summary>
	public static string GAndroidPushNotId = "local-sender";
}
