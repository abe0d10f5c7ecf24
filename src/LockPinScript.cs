using UnityEngine;

/// <summary>
/// On the lock-pick system's object named MainCollider.
/// </summary>
public class LockPinScript : MonoBehaviour {

	/// <summary>
	/// After a rewarded video: the used chest's lock counts as won and the lock-pick panel and system close.
	/// </summary>
	public void VideoRewardOpen () {
		GameObject chest = InventoryScript.instance.usedChest;
		chest.GetComponent<ChestLockPickScript> ().hasWon = true;
		InventoryScript.instance.lockPickPanel.SetActive (false);
		Destroy (transform.root.gameObject);
	}
}
