/*
 * Restores player health to 100 and fast-forwards the scene's TimeSpinner, either at once for the
 * normal heal or after a finished rewarded video.
 */
using UnityEngine;

public class MedBay : MonoBehaviour {

	public GameObject HealPopUp;

	/// <summary>
	/// Set by the choice just made, from SpinCountOnNormal or SpinCountOnReward, and read later by
	/// OnHeal.
	/// </summary>
	int SpinTime;
	public int SpinCountOnNormal=6;
	public int SpinCountOnReward=2;

	void OnHeal () {
		GameObject.FindGameObjectWithTag("EcoSystem").GetComponent<TimeSpinner>().Spin(SpinTime,false);
		
		ProgressStats.pc.PlayerHealth = GlobalGameManager.PData.Health = 100;
		
		Data.SaveProgress(GlobalGameManager.PData);
	}

	public void ShowMessage(){
		HealPopUp.SetActive(true);
	}

	public void OnShowVidAd(){
		HealPopUp.SetActive(false);
		SpinTime=SpinCountOnReward;
		VideoAdHandler.instance.ShowAdvertisement(OnFinish,OnSkip,OnFail);
	}

	public void OnNormalHeal(){
		HealPopUp.SetActive(false);
		SpinTime=SpinCountOnNormal;
		OnHeal();
	}	
	
	void OnFinish(){
		OnHeal();
	}

	void OnSkip(){
		
	}
	
	void OnFail(){
	}
	
}
