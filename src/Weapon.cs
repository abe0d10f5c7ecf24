/*
 * Inspector-set data for one weapon: its stats, unlock and new-content flags, soft, hard and sell
 * prices, and the menu model the dealer's camera frames.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	public string  name;
	public int clipSize;
	public int starCount;
	public int Damage;
	public float fireRate;
	public int range;
	public int power;		
	public int weapLVL;
	public bool Unlocked;
	public bool NewContent;
	public int softWeaponPrice;
	public int hardWeaponPrice;
	public int sellPrice;
	public WeaponItem MenuModel;

	public int weaponID;

}
