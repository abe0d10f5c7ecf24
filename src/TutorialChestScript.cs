using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tutorial level's chest: its items are set in the scene and move to the loot panel when it
/// is opened.
/// </summary>
public class TutorialChestScript : MonoBehaviour {

	public List<GameObject> chestObjects = new List<GameObject> ();

	/// <summary>
	/// Moves this chest's items into the loot panel, as ChestScript does; only the selected chest
	/// acts.
	/// </summary>
	public void FromChestToUI (GameObject selectedChest) {
		if (selectedChest != gameObject) {
			return;
		}
		InventoryScript inventory = InventoryScript.instance;
		inventory.usedChest = gameObject;
		if (chestObjects.Count == 0) {
			if (ChestManager.instance != null) {
				StartCoroutine (ChestManager.instance.PLayEmptySound ());
			}
			return;
		}
		for (int i = 0; i < chestObjects.Count; i++) {
			chestObjects [i].GetComponent<SlotObject> ().Init ();
			chestObjects [i].transform.SetParent (inventory.objectChestScreen.transform, false);
		}
		chestObjects.Clear ();
		// The panel's chest rebuilds its list from its children and lays them out.
		inventory.chestScript.SetChildren ();
	}
}
