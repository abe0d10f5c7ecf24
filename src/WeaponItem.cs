/*
 * Camera anchor transforms for a weapon's menu model; SelectWeapon uses
 * MainSelectionCameraPosition.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour {
	
	public Transform MainSelectionCameraPosition;
	
	public Transform SlotCameraPosition;
	
}
