/*
 * Keeps a ResourcePool's content in a file named after the pool's object. It loads on enable and
 * at start and saves on disable.
 */
using UnityEngine;

[System.Serializable]
public class ResourcePoolData
{
	public float Content;
}

public class PoolLoader : MonoBehaviour {

	private ResourcePool rp;
	// Use this for initialization
	void Start () {
		rp = GetComponent<ResourcePool> ();
		Load ();
	}

	void Load()
	{
		// OnEnable runs before Start, so on the first enable rp is still null and nothing loads
		// until Start.
		if (rp == null)
			return;

		ResourcePoolData rd = Data.LoadObject<ResourcePoolData>(rp.name);

		if (rd == null)
			return;

		rp.Content = rd.Content;
	}

	void Save()
	{
		if (rp == null)
			return;
		ResourcePoolData rd = new ResourcePoolData ();
		rd.Content = rp.Content;
        Data.SaveObject (rd, rp.name);
	}

	void OnEnable()
	{
		Load ();
	}

	void OnDisable()
	{
		Save ();
	}
}
