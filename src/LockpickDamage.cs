using UnityEngine;

/// <summary>
/// Counts a hit each time a Lockpick-tagged collider enters this trigger, only when picks can
/// break.
/// </summary>
public class LockpickDamage : MonoBehaviour
{
    //***This isn't the only damage codes. A pin missing or hitting the lock is also damage.
    //Things actually are the same damage though, not sure if that means I could do this way better
    public VariableManager Vman; //Just for the lockpick stamina
    public LockManagerScript lockMan;
    public GameObject soundMiss; //Miss sound

	private void OnTriggerEnter2D(Collider2D pin)
	{
		// With pickBreaks off, hits add no damage at all.
		if (Vman.pickBreaks == true)
        {
            if (pin.gameObject.tag == "Lockpick")
            {
                lockMan.LockpickDamage();
            }
		}
	}

	// Use this for initialization
	void Start()
    {
        GameObject gc = GameObject.FindGameObjectWithTag("VariableManager");

        Vman = gc.GetComponent<VariableManager>();
    }
}
