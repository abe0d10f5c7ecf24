/*
 * Snapshots the inventory into a serializable ScavangeSave, one weapon class and one item ID per
 * slot, and writes it through Data under the key ScavangeSave.
 */
using UnityEngine;
using System.Collections.Generic;


public class SaveManager : MonoBehaviour {

	public static SaveManager instance;
	void Awake(){
		instance = this;
	}

	ScavangeSave scavangeSave;

	public void Save(){
		if(scavangeSave == null){
			scavangeSave = new ScavangeSave();
		}
		// Both lists are cleared and refilled in step, so index i in each describes the same
		// inventory item.
		scavangeSave.weaponClass.Clear();
		scavangeSave.itemID.Clear();
		for(int i = 0; i < InventoryScript.instance.inventoryItems.Count; i++){
			// myWeapon is stored as its integer value.
			scavangeSave.weaponClass.Add( (int)InventoryScript.instance.inventoryItems[i].GetComponent<SlotObject>().myWeapon);
			scavangeSave.itemID.Add(InventoryScript.instance.inventoryItems[i].GetComponent<SlotObject>().itemID);
		}

		Data.SaveObject(scavangeSave, "ScavangeSave");
		print ("SAVEDSCAVANGE");
	}

}

[System.Serializable]
public class ScavangeSave{
	public List<int> weaponClass = new List<int>();
	public List<int> itemID = new List<int>();
}
