using UnityEngine;

/// <summary>
/// Part of the lock-pick system: when it starts, has the lock manager set the bad pins for the
/// chosen difficulty.
/// </summary>
public class DifficultyManagerScript : MonoBehaviour {

	public LockPinScript LockScript;
	public LockManagerScript LockManager;

	VariableManager vman;
	bool applied;

	void Start () {
		vman = GameObject.FindGameObjectWithTag ("VariableManager").GetComponent<VariableManager> ();
		if (LockManager == null) {
			LockManager = transform.root.GetComponentInChildren<LockManagerScript> ();
		}
		if (LockScript == null) {
			LockScript = transform.root.GetComponentInChildren<LockPinScript> ();
		}
	}

	void Update () {
		// First frame, after LockManagerScript.Start has found the used chest.
		if (applied) {
			return;
		}
		applied = true;
		if (vman.difficulty != "Other") {
			vman.ResetLock ();
		}
		switch (vman.difficulty) {
		case "Newbie":
			LockManager.SetNewbie ();
			break;
		case "Apprentice":
			LockManager.SetApprentice ();
			break;
		case "Pioneer":
			LockManager.SetPioneer ();
			break;
		case "Professional":
			LockManager.SetProfessional ();
			break;
		case "Master":
			LockManager.SetMaster ();
			break;
		case "Other":
			LockManager.SetOther ();
			break;
		}
	}
}
