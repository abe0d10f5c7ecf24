/*
 * On start, instantiates WeaponManager's weapon prefab at indices 0,0 and equips the copy on this
 * object's Actor.
 */
using UnityEngine;

public class DefaultEquip : MonoBehaviour {
	private Actor actor;
	
	// Use this for initialization
	void Start () {
		actor = GetComponent<Actor>();
		GameObject weapon = WeaponManager.instance.GetWeaponPrefab(0,0);
		GameObject inst = Instantiate(weapon);
		actor.EquipWeapon(inst);
	}
}
