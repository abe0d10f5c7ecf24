using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds where an actor carries each type of weapon. Every Actor requires one, so the live handlers
/// are also the scene's actors that weapons can hit.
/// </summary>
public class WeaponSocketHandler : MonoBehaviour {

	/// <summary>
	/// Handlers of the enabled actors.
	/// </summary>
	public static readonly List<WeaponSocketHandler> Active = new List<WeaponSocketHandler> ();

	/// <summary>
	/// Socket per WeaponType, indexed by its value.
	/// </summary>
	public GameObject[] Sockets;

	void OnEnable () {
		Active.Add (this);
	}

	void OnDisable () {
		Active.Remove (this);
	}

	/// <summary>
	/// The socket set for the type; the actor's own object when none is set.
	/// </summary>
	public GameObject GetSocket (WeaponType type) {
		int i = (int)type;
		if (Sockets != null && i < Sockets.Length && Sockets [i] != null) {
			return Sockets [i];
		}
		return gameObject;
	}
}
