using UnityEngine;

/// <summary>
/// Lock-pick state shared by the lock-pick scripts (tag VariableManager).
/// </summary>
public class VariableManager : MonoBehaviour {

	/// <summary>
	/// Difficulty name of the current attempt, or "Other" on a retry of the same lock.
	/// </summary>
	public string difficulty = "Newbie";

	public int lockpickStamina = 3;
	public int lockpickDamage;
	public bool pickBreaks = true;
	public bool needsReset = true;

	/// <summary>
	/// Bad pin indices of the current lock; above 4 means not chosen yet.
	/// </summary>
	public int theBadPin1 = 10;
	public int theBadPin2 = 10;
	public int theBadPin3 = 10;
	public int theBadPin4 = 10;
	public int theBadPin5 = 10;

	/// <summary>
	/// Forgets the last lock's bad pins and pick damage, for a new lock.
	/// </summary>
	public void ResetLock () {
		theBadPin1 = theBadPin2 = theBadPin3 = theBadPin4 = theBadPin5 = 10;
		lockpickDamage = 0;
		needsReset = true;
	}
}
