/*
 * Each time the object is enabled, makes its Button interactable only when an internet connection
 * exists and the rewarded video ad is ready, and otherwise shows ExtraDisplayOnFail.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class EnableButtonOnInternet : MonoBehaviour {	
	public GameObject ExtraDisplayOnFail;
	public bool Disable;
	
	void OnEnable () {
		// With Disable set, a failed check also deactivates the whole object, though the lines
		// below still run.
		if(Disable)
		{
		if(!vg_banner.CheckForInternetConnection()|| !Advertisement.IsReady("rewardedVideo"))
		{
			gameObject.SetActive(false);
		}
		}
		GetComponent<Button>().interactable=vg_banner.CheckForInternetConnection()&&Advertisement.IsReady("rewardedVideo");
		if(ExtraDisplayOnFail!=null)
			ExtraDisplayOnFail.SetActive(!(vg_banner.CheckForInternetConnection()&&Advertisement.IsReady("rewardedVideo")));
	}
}
