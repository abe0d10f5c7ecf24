/*
 * Loads the player profile and progress data into static fields on Awake, so other scripts read
 * them through GlobalGameManager.
 */
using UnityEngine;

public class GlobalGameManager : MonoBehaviour {
	public static PlayerProfile PProfile;
	public static ProgressData PData;

	void Awake(){
		PProfile=Data.LoadPlayerProfile();
		PData=Data.LoadProgress();
		ValidateLoadedData();

	}
	
	/// <summary>
	/// Whichever part failed to load is replaced by a fresh default and saved at once.
	/// </summary>
	void ValidateLoadedData() {
		if (PProfile == null){
			PProfile = new PlayerProfile();
			PProfile.TimeStamp=System.DateTime.Now;
			Data.SavePlayerProfile(PProfile);
		}
		if (PData == null){
			PData = new ProgressData();
			Data.SaveProgress(PData);
		}
	}
}
