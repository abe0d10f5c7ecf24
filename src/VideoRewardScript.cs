/*
 * Shows a rewarded video ad. Only a completed view grants 15 hard cash, refreshes the dealer's
 * currency labels and saves the profile; skip and fail do nothing.
 */
using UnityEngine;

public class VideoRewardScript : MonoBehaviour
{
	public void StartVideoReward ()
	{
		VideoAdHandler.instance.ShowAdvertisement (OnGiveOutReward, OnSkip, OnFail);
	}

	private void OnFail ()
	{
	}

	private void OnSkip ()
	{
	}

	private void OnGiveOutReward ()
	{
		WeaponDealer.instance.progressStats.HardCash += 15;
		WeaponDealer.instance.UpdateCash ();
		Data.SavePlayerProfile (GlobalGameManager.PProfile);
	}


}
