/*
 * Serializable per-facility record that FacilityLoader writes and reads under the facility's
 * DataBlock name.
 */
using UnityEngine;

[System.Serializable]
public class FacilityData 
{
	public bool HasHRComponent = false;
	public int HRCount = 0;
	public bool HasPool = false;
	public float PoolContent = 0;
	public int Level = 1;
}
