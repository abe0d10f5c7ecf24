// Stand-in for the push-notification plugin (NativeGCM, NativeGCMAgent, NativeNotificationAgent): device
// registration makes an id on this device; the host delivers received and clicked notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeGCM
{
	static NativeGCM instance;
	string[] senderIds;

	public string ServerUrl { get; private set; }
	public string RegistrationId { get; private set; }

	public static NativeGCM Instance() { return instance ?? (instance = new NativeGCM()); }

	public void Init(string[] senderIds, bool debug, string serverUrl)
	{
		this.senderIds = senderIds;
		ServerUrl = serverUrl;
	}

	/// <summary>Registers with the sender ids given to Init: raises OnDeviceRegistered with this device's id, or OnFailedToRegisterDevice without them.</summary>
	public void RegisterDevice()
	{
		if (senderIds == null || senderIds.Length == 0 || string.IsNullOrEmpty(senderIds[0]))
		{
			NativeGCMAgent.FailedToRegisterDevice("No sender id: call Init first");
			return;
		}
		if (RegistrationId == null) RegistrationId = senderIds[0] + ":" + SystemInfo.deviceUniqueIdentifier;
		NativeGCMAgent.DeviceRegistered(RegistrationId);
	}
}

public static class NativeGCMAgent
{
	static GameObject retained;

	public static event Action<string> OnDeviceRegistered;
	public static event Action<string> OnFailedToRegisterDevice;
	public static event Action OnDeviceUnregistered;
	public static event Action<string> OnFailedToUnregisterDevice;
	public static event Action<string> OnMessageSentToCloud;
	public static event Action<string, string> OnFailedToSendMessageToCloud;
	public static event Action<string, string> OnDeviceRegistrationIdPosted;
	public static event Action<string, string> OnFailedToPostDeviceRegistrationId;
	public static event Action<Dictionary<string, string>> OnNotificationReceived;

	internal static void DeviceRegistered(string id) { if (OnDeviceRegistered != null) OnDeviceRegistered(id); }
	internal static void FailedToRegisterDevice(string error) { if (OnFailedToRegisterDevice != null) OnFailedToRegisterDevice(error); }

	/// <summary>Keeps the first listener object across scene loads and destroys any later copy.</summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject, GameObject[] alsoKeep)
	{
		PushRetainer.Retain(ref instanceFound, ref retained, gameObject, alsoKeep);
	}

	/// <summary>The host's call: a push notification arrived on the device.</summary>
	public static void NotificationReceived(Dictionary<string, string> notification)
	{
		if (OnNotificationReceived != null) OnNotificationReceived(notification);
	}
}

public static class NativeNotificationAgent
{
	static GameObject retained;

	public static event Action<Dictionary<string, string>> OnNotificationClicked;

	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject, GameObject[] alsoKeep)
	{
		PushRetainer.Retain(ref instanceFound, ref retained, gameObject, alsoKeep);
	}

	/// <summary>The host's call: the user opened the app from a notification.</summary>
	public static void NotificationClicked(Dictionary<string, string> notification)
	{
		if (OnNotificationClicked != null) OnNotificationClicked(notification);
	}
}

static class PushRetainer
{
	internal static void Retain(ref bool instanceFound, ref GameObject retained, GameObject gameObject, GameObject[] alsoKeep)
	{
		// A copy loaded with a later scene is destroyed while the first one is alive.
		if (instanceFound && retained != null && retained != gameObject)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		instanceFound = true;
		retained = gameObject;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		if (alsoKeep != null)
			foreach (GameObject go in alsoKeep) UnityEngine.Object.DontDestroyOnLoad(go);
	}
}
