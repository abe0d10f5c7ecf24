/*
 * Serializable progress record with defaults of 100 health and 10 each of water, food and
 * batteries.
 */
using UnityEngine;

[System.Serializable]
public class ProgressData
{
	public int XP = 0;
	public float HRProgress = 0;
    
	public float Health = 100;
	public int Water = 10;
	public int Food = 10;
	public int Batteries = 10;
    
	public int Level = 1;
}
