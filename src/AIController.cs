using UnityEngine;
using BehaviorDesigner.Runtime.Tactical;

/// <summary>
/// An enemy's state for its behaviour tree, and its attack agent: attacks through its Actor.
/// Counts its actor's death once, as a kill with its XP.
/// </summary>
public class AIController : MonoBehaviour, IAttackAgent {

	public bool IsAlerted;

	Actor actor;
	bool counted;

	void Awake () {
		actor = GetComponent<Actor> ();
	}

	void Update () {
		if (!counted && !actor.IsAlive ()) {
			counted = true;
			StatsManager.Instance.KillCount++;
			XP.Instance.AddExp (StatsManager.Instance.XPKill);
		}
	}

	/// <summary>
	/// A living actor with a weapon can attack.
	/// </summary>
	public bool CanAttack () {
		return actor != null && actor.IsAlive () && actor.Weapon != null;
	}

	/// <summary>
	/// Turns to the target on the ground plane and fires at it.
	/// </summary>
	public void Attack (Vector3 targetPosition) {
		transform.LookAt (new Vector3 (targetPosition.x, transform.position.y, targetPosition.z));
		actor.AutoAimAt = targetPosition;
		actor.Shoot (targetPosition);
	}
}
