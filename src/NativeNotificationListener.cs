using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This example shows how to add GCM event listener and remove it. In order to make this method work, please check ReadMe file for setup
/// </summary>
public class NativeNotificationListener : MonoBehaviour
{
	//=================public methods and events=================
	#region public methods & events
	/// All debug logs are filtered based on this flag.
	public bool debug = true;
	static bool _instanceFound = false;
	void Awake()
	{
		NativeNotificationAgent.RetainGameObject(ref _instanceFound, gameObject, null);
	}
	void OnEnable(){
		NativeNotificationAgent.OnNotificationClicked += this.OnNotificationClicked;
	}
	void OnDisable(){
		NativeNotificationAgent.OnNotificationClicked -= this.OnNotificationClicked;
	}
	#endregion

	/// Called when notification is clicked to launch the app.
	void OnNotificationClicked (Dictionary<string,string> notification)
	{
		// A notification without "action" or "actioninfo" is ignored, as is any other action value.
		string action, actionInfo;
		if (!notification.TryGetValue ("action", out action) || !notification.TryGetValue ("actioninfo", out actionInfo)) {
			return;
		}
		if (action == "opengame") {
			// Escaped so the id stays a single query value in the store link.
			Application.OpenURL ("market://details?id=" + Uri.EscapeDataString (actionInfo));
		}
		else if (action == "openurl") {
			// Only absolute http or https addresses are opened; anything else is dropped.
			if (IsWebLink (actionInfo)) {
				Application.OpenURL (actionInfo);
			}
		}
		
	}

	/// Returns true when the given text is an absolute http or https address.
	private static bool IsWebLink (string url)
	{
		Uri uri;
		// Null or relative input makes TryCreate return false.
		return Uri.TryCreate (url, UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}
}
