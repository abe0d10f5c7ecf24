/// <summary>
/// Event categories the scripts send to Analytics.
/// </summary>
public class AnalyticsStrings {
	/// <summary>
	/// The one shared instance the category strings are read through; they are instance fields, so
	/// they need this object or another instance.
	/// </summary>
	public static readonly AnalyticsStrings instance = new AnalyticsStrings();

	public string weaponBaught = "Weapon Bought";
	public string inventorySpace = "Inventory Space";
	public string DoubleRewards = "Double Rewards";
	public string baughtWeaponPack = "Weapon Pack Bought";
	public string baughtMoneyPack = "Money Pack Bought";
	public string consecutiveDays = "Consecutive Days";
}
