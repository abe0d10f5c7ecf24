using UnityEngine;

/// <summary>
/// Places a raid level's prefabs (tag Generator): each spawn point gets a random prefab of its
/// kind, under GeneratedPrimaryPrefabs or GeneratedSecondaryPrefabs (the chests).
/// </summary>
public class ObjectGenerator : MonoBehaviour {

	public GameObject[] PrimaryPrefabs;
	public Transform[] PrimarySpawnPoints;
	public GameObject[] SecondaryPrefabs;
	public Transform[] SecondarySpawnPoints;

	public void Generate (bool primary) {
		string parentName = primary ? "GeneratedPrimaryPrefabs" : "GeneratedSecondaryPrefabs";
		GameObject[] prefabs = primary ? PrimaryPrefabs : SecondaryPrefabs;
		Transform[] points = primary ? PrimarySpawnPoints : SecondarySpawnPoints;
		// The parent exists even when nothing is placed, since ScavangeManager reads it.
		GameObject parent = GameObject.Find (parentName);
		if (parent == null) {
			parent = new GameObject (parentName);
		}
		if (prefabs == null || prefabs.Length == 0 || points == null) {
			return;
		}
		for (int i = 0; i < points.Length; i++) {
			GameObject placed = (GameObject)Instantiate (prefabs [Random.Range (0, prefabs.Length)], points [i].position, points [i].rotation);
			placed.transform.SetParent (parent.transform);
		}
	}
}
