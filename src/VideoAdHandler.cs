using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video ad and reports how it ended.
/// </summary>
public class VideoAdHandler : MonoBehaviour {

	public static VideoAdHandler instance;

	public string Placement = "rewardedVideo";

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Calls onFinish when the ad was watched to the end, onSkip when skipped, onFail when it
	/// could not be shown.
	/// </summary>
	public void ShowAdvertisement (Action onFinish, Action onSkip, Action onFail) {
		ShowOptions options = new ShowOptions ();
		options.resultCallback = result => {
			Action callback = result == ShowResult.Finished ? onFinish : result == ShowResult.Skipped ? onSkip : onFail;
			if (callback != null) {
				callback ();
			}
		};
		Advertisement.Show (Placement, options);
	}
}
