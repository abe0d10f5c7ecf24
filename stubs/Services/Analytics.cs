// Stand-in for the analytics service (Analytics.gua, a Google Universal Analytics client): event hits are
// logged and kept in a list instead of being sent.
using System.Collections.Generic;
using UnityEngine;

public static class Analytics
{
	public static readonly GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}

public class GoogleUniversalAnalytics
{
	/// <summary>Every event hit "sent" so far, as "category/action/label/value".</summary>
	public readonly List<string> SentEvents = new List<string>();

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
	{
		string hit = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + eventValue;
		SentEvents.Add(hit);
		Debug.Log("Analytics event: " + hit);
	}
}
