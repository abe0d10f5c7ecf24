/*
 * Sends the player back to camp: it unequips the current weapon and restores its outline color,
 * stores the hour penalty, then hands off to ChestManager.
 */
using UnityEngine;

public class BackToCamp : MonoBehaviour {

	public void GoToCamp(int penalty=0){
		if(InventoryScript.instance.equipedWeap != null)
		{
			InventoryScript.instance.equipedWeap.transform.FindChild("Outline").GetComponent<UnityEngine.UI.Image>().color = InventoryScript.instance.equipedWeap.GetComponent<SlotObject>().outlineColor;
			InventoryScript.instance.equipedWeap.GetComponent<SlotObject>().isEquiped = false;
			InventoryScript.instance.equipedWeap = null;
		}
        
		Debug.Log ("Penalty of 6 hours");
		// This overwrites HoursPassed rather than adding to it, so the default penalty of 0 resets
		// it.
		PlayerPrefs.SetInt ("HoursPassed", penalty);

		ChestManager.instance.GoToPowerGen ();
	}

	public void PlayerDead()
	{
		InventoryScript.instance.Dead ();
	}
}
