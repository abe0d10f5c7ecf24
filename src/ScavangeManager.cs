/*
 * On start, runs the level's ObjectGenerator with true and then false, registers every child of
 * GeneratedSecondaryPrefabs as a chest with ChestManager, and only then calls ChestManager's Init.
 */
using UnityEngine;

public class ScavangeManager : MonoBehaviour {

	public ObjectGenerator objectGenerator;
	GameObject chestParent;

	public GameObject LockPick;

	// Use this for initialization
	void Start () {
		objectGenerator = GameObject.FindGameObjectWithTag("Generator").GetComponent<ObjectGenerator>();
		objectGenerator.Generate(true);
		objectGenerator.Generate(false);
		chestParent = GameObject.Find("GeneratedSecondaryPrefabs");
		for(int i = 0; i < chestParent.transform.childCount; i++){
			ChestManager.instance.AllChests.Add(chestParent.transform.GetChild(i).gameObject);
		}
		ChestManager.instance.Init();
	}
	

}
