using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the lock-pick system's object named MainCollider: pins pushed into it are checked against the
/// used chest's ExecutionOrder, and five set pins win the lock.
/// </summary>
public class LockPinScript : MonoBehaviour {

	List<GameObject> setPins = new List<GameObject> ();

	/// <summary>
	/// The next slot of ExecutionOrder takes its bad pin, or any good pin where it holds 5; a wrong pin
	/// drops every set pin and counts as pick damage.
	/// </summary>
	void OnTriggerEnter2D (Collider2D pin) {
		GameObject p = pin.gameObject;
		if ((p.tag != "GoodPin" && !p.tag.StartsWith ("BadPin")) || setPins.Contains (p)) {
			return;
		}
		ChestLockPickScript chestLock = InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript> ();
		int slot = chestLock.ExecutionOrder [setPins.Count];
		if (slot == 5 ? p.tag == "GoodPin" : p == chestLock.lockPins [slot]) {
			setPins.Add (p);
			if (setPins.Count == chestLock.ExecutionOrder.Count) {
				Win ();
			}
		} else {
			setPins.Clear ();
			LockManagerScript lockMan = transform.root.GetComponentInChildren<LockManagerScript> ();
			lockMan.soundPinReset.GetComponent<AudioSource> ().Play ();
			lockMan.LockpickDamage ();
		}
	}

	/// <summary>
	/// After a rewarded video watched to the end, the lock is won; skipped or failed, it stays as it was.
	/// </summary>
	public void VideoRewardOpen () {
		VideoAdHandler.instance.ShowAdvertisement (Win, null, null);
	}

	/// <summary>
	/// The used chest's lock counts as won, the lock-pick panel and system close, and the loot panel opens.
	/// </summary>
	void Win () {
		InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript> ().hasWon = true;
		InventoryScript.instance.lockPickPanel.SetActive (false);
		Destroy (transform.root.gameObject);
		GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ().gui.NewLockPickSystem ();
	}
}
