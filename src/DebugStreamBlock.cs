/*
 * Serializable plain data record: two points, a float, a colour, and a size that defaults to 0.1.
 */
using UnityEngine;

[System.Serializable]
internal class DebugStreamBlock
{
	public Vector3 From;
	public Vector3 To;
	public float Delta;
	public Color Col;
	public float Size = 0.1f;
}
