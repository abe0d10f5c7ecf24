/*
 * Sets the required TimedActionSystem's rate in ticks per second from SecondsPerTick, so 60 gives
 * 1/60, and starts or stops it; OnValidate reapplies this on inspector edits and from Start.
 */
using UnityEngine;

[RequireComponent(typeof(TimedActionSystem))]
public class InverseTimeStepModifier : MonoBehaviour {

    public float Rate
    {
        get { return ts.SpawnRate; }
        set { ts.SpawnRate = value; }
    }

    private TimedActionSystem ts;
    public float SecondsPerTick = 60;
    public bool AutoStart = true;

	// Use this for initialization
	void Start () {
        OnValidate();
	}


    private void OnValidate()
    {
        if (ts == null) { ts = GetComponent<TimedActionSystem>(); }
        Rate = 1 / SecondsPerTick;
        if (AutoStart) { ts.Run(); } else { ts.Stop(); }
    }

}
