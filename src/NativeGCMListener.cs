using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This example shows how to add GCM event listener and remove it. In order to make this method work, please check ReadMe file for setup
/// </summary>
public class NativeGCMListener : MonoBehaviour
{
	#region private members
	/// All debug logs are filtered based on this flag.
	private bool _debug = true;

	#endregion

	/// <summary>
	/// Static so the flag persists across scene reloads. It is passed by reference so
	/// RetainGameObject can update it.
	/// </summary>
	static bool _instanceFound = false;
	/// <summary>
	/// The NativeGCM instance is created here so that it exists before Start calls Init and
	/// RegisterDevice.
	/// </summary>
	void Awake()
	{
		//Calling this method to avoid from duplicate destroy of GO, when object with persistent GO is loaded again. (e.g. coming from push notification)
		NativeGCMAgent.RetainGameObject(ref _instanceFound, gameObject, null);

		//Initializing NativeGCM singleton instance to instantiate all required native binder classes
		NativeGCM.Instance();
	}

	// Use this for initialization
	void Start ()
	{
		//Registering device with the sender id. Sender id is required for Android devices, but not for iOS. But please do not forget to register it for iOS too.
		string[] senderIds        = new string [1];
		senderIds[0] = vg_interstitial.GAndroidPushNotId;
		// This log runs whether or not _debug is set.
		Debug.Log ("startup " + senderIds [0]);
		// Init must come before RegisterDevice, which relies on the sender ids passed here.
		NativeGCM.Instance().Init(senderIds, true, vg_interstitial.houseadslink);
		NativeGCM.Instance().RegisterDevice();
	}

	void OnEnable ()
	{
		// The agent's events are static. Handlers are added on enable and removed on disable, so a
		// disabled or destroyed listener is never called.
		NativeGCMAgent.OnDeviceRegistered                   += this.OnDeviceRegistered;
		NativeGCMAgent.OnFailedToRegisterDevice             += this.OnFailedToRegisterDevice;
		NativeGCMAgent.OnDeviceUnregistered                 += this.OnDeviceUnregistered;
		NativeGCMAgent.OnFailedToUnregisterDevice           += this.OnFailedToUnregisterDevice;
		NativeGCMAgent.OnMessageSentToCloud                 += this.OnMessageSentToCloud;
		NativeGCMAgent.OnFailedToSendMessageToCloud         += this.OnFailedToSendMessageToCloud;
		NativeGCMAgent.OnDeviceRegistrationIdPosted         += this.OnDeviceRegistrationIdPosted;
		NativeGCMAgent.OnFailedToPostDeviceRegistrationId   += this.OnFailedToPostDeviceRegistrationId;
		NativeGCMAgent.OnNotificationReceived               += this.OnNotificationReceived;		
	}

	void OnDisable ()
	{
		// Must mirror OnEnable one for one, or a handler stays attached to the static event.
		NativeGCMAgent.OnDeviceRegistered                   -= this.OnDeviceRegistered;
		NativeGCMAgent.OnFailedToRegisterDevice             -= this.OnFailedToRegisterDevice;
		NativeGCMAgent.OnDeviceUnregistered                 -= this.OnDeviceUnregistered;
		NativeGCMAgent.OnFailedToUnregisterDevice           -= this.OnFailedToUnregisterDevice;
		NativeGCMAgent.OnMessageSentToCloud                 -= this.OnMessageSentToCloud;
		NativeGCMAgent.OnFailedToSendMessageToCloud         -= this.OnFailedToSendMessageToCloud;
		NativeGCMAgent.OnDeviceRegistrationIdPosted         -= this.OnDeviceRegistrationIdPosted;
		NativeGCMAgent.OnFailedToPostDeviceRegistrationId   -= this.OnFailedToPostDeviceRegistrationId;
		NativeGCMAgent.OnNotificationReceived               -= this.OnNotificationReceived;
	}

	#region NativeGCM Event callbacks
	/// <summary>
	/// Called when device is registered successfully.
	/// </summary>
	private void OnDeviceRegistered (string registrationId)
	{
		// Runs as a coroutine so this callback returns at once. The log below prints before the
		// request completes.
		StartCoroutine (savecodenow (registrationId));
		// _debug gates only the logging; the coroutine above always starts.
		if (_debug == true)
			Debug.Log (this.GetType ().ToString () + "::OnDeviceRegistered fired. registrationId -> " + registrationId);
	}
	/// <summary>
	/// Yields until the WWW request completes, then ends.
	/// </summary>
	private IEnumerator savecodenow(string code){
		// Sends the registration id, the bundle id and this device's identifier as query
		// parameters.
		WWW s=new WWW(vg_interstitial.houseadslink + "/androidpush.php?savedevicecode=" + code + "&bid="+vg_interstitial.GBundleId+"&deviceid="+SystemInfo.deviceUniqueIdentifier);
		yield return s;
	}

	/// <summary>
	/// Called when device failed to register.
	/// </summary>
	private void OnFailedToRegisterDevice (string err)
	{
		// Failures are only logged; nothing here retries the registration.
		if (_debug == true)
			Debug.Log (this.GetType ().ToString () + "::OnFailedToRegisterDevice fired. Error -> " + err);
	}
	/// <summary>
	/// Called when device is unregistered successfully.
	/// </summary>
	private void OnDeviceUnregistered ()
	{
		if (_debug == true)
			Debug.Log (this.GetType ().ToString () + "::OnDeviceUnregistered fired.");
	}
	/// <summary>
	/// Called when failed to unregister device.
	/// </summary>
	private void OnFailedToUnregisterDevice (string err)
	{
		if (_debug == true)
			Debug.Log (this.GetType ().ToString () + "::OnFailedToUnregisterDevice fired. Error -> " + err);
	}
	/// <summary>
	/// Called when message is successfully sent to server.
	/// </summary>
	private void OnMessageSentToCloud (string msgId)
	{
		if (_debug == true)
			Debug.Log (this.GetType ().ToString () + "::OnMessageSentToCloud fired. msgId -> " + msgId);
	}
	/// <summary>
	/// Called when failed to send message to sever.
	/// </summary>
	private void OnFailedToSendMessageToCloud (string msgId, string err)
	{
		if (_debug == true)
			Debug.Log (this.GetType ().ToString () + "::OnFailedToSendMessageToCloud fired. msgId -> " + msgId + ", Error -> " + err);
	}
	/// <summary>
	/// Called when registration id is successfully posted to server.
	/// </summary>
	private void OnDeviceRegistrationIdPosted (string registrationId, string response)
	{
		if (_debug == true)
			Debug.Log (this.GetType ().ToString () + "::OnDeviceRegistrationIdPosted fired. registrationId -> " + registrationId + ", response -> " + response);
	}
	/// <summary>
	/// Called when failed to post registration id to server.
	/// </summary>
	private void OnFailedToPostDeviceRegistrationId (string registrationId, string err)
	{
		if (_debug == true)
			Debug.Log (this.GetType ().ToString () + "::OnFailedToPostDeviceRegistrationId fired. registrationId -> " + registrationId + ", Error -> " + err);
	}
	/// <summary>
	/// Called when a push notification is receieved on device.
	/// </summary>
	private void OnNotificationReceived (Dictionary<string, string> notification)
	{
		if (_debug == true) {
			Debug.Log (this.GetType ().ToString () + "::OnNotificationReceived fired. notification.fields -> " + (notification != null ? notification.Count : 0));
			if (notification != null) {
				// Iterates a copy of the keys. Null keys and null values are not logged.
				foreach (var item in new List<string>(notification.Keys)) {
					if (item != null) {
						var val = notification[item];
						if (val != null) {
							Debug.Log ("notification[\"" + item + "\"] -> " + val);
						}
					}
				}
			}
		}
	}
	#endregion
}
