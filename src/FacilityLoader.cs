/*
 * Keeps a FacilityController's level, staff count and pool content on disk in a file named by its
 * DataBlock. Loading happens on enable, and saving on destroy and on application quit.
 */
using UnityEngine;


public class FacilityLoader : MonoBehaviour {

	private FacilityController fc;

	void OnDestroy()
	{
		Save ();
	}

	void OnEnable()
	{
		Load();
	}

	void OnApplicationQuit()
	{
		Save();
	}

	void Load()
	{
		fc = GetComponent<FacilityController>();
		if (fc == null)
			return;

		string blockName = fc.DataBlock;
		FacilityData fd = Data.LoadObject<FacilityData>(blockName);

		// With no saved file the components keep their current values.
		if (fd == null)
			return;

		fc.Level = fd.Level;

		if (GetComponent<HumanResources>() != null)
			GetComponent <HumanResources>().Count = fd.HRCount;

		if (GetComponent<IResourcePool>() != null)
			GetComponent<ResourcePool>().Content = fd.PoolContent;
	}

	void Save()
	{
		fc = GetComponent<FacilityController>();
		if (fc == null)
			return;
		string blockName = fc.DataBlock;
		FacilityData fd = new FacilityData();

		fd.Level = fc.Level;
        
		if (GetComponent<HumanResources>() != null)
		{
			Debug.Log(GetComponent<HumanResources>().Count);
			fd.HRCount = GetComponent<HumanResources>().Count;
		}

		if (GetComponent<IResourcePool>() != null)
			fd.PoolContent = GetComponent<ResourcePool>().Content;

		Data.SaveObject(fd, blockName);
	}
}
