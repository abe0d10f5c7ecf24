using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the enemy hit clips; other scripts reach them through the static instance set in Awake.
/// </summary>
public class EnemySounds : MonoBehaviour 
{
	public static EnemySounds instance;

	public List<AudioClip> EnemyHitSounds = new List<AudioClip>();

	private void Awake()
	{
		// The last instance to wake wins; a second EnemySounds replaces the first.
		instance = this;
	}

	// Use this for initialization
	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update () 
	{
	
	}
}
