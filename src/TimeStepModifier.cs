/*
 * Pushes TicksPerSecond into the sibling TimedActionSystem's spawn rate and starts or stops it
 * according to AutoStart.
 */
using UnityEngine;

/// <summary>
/// Override 'Spawn Rate' with 'Ticks Per Second'.
/// </summary>
[RequireComponent(typeof(TimedActionSystem))]
public class TimeStepModifier : MonoBehaviour
{
	private TimedActionSystem ts;
	public float Rate
	{
		get{
			return ts.SpawnRate;
		}
		set{
			ts.SpawnRate = value;
		}
	}

	public float TicksPerSecond = 1.0f;
	public bool AutoStart = true;
	

	void Start () {
		OnValidate ();
	}

	void OnValidate()
	{
		if (ts == null) {
			ts = GetComponent<TimedActionSystem> ();
		}
		// SpawnRate's setter stores 1/rate, so 2 ticks per second gives an action every 0.5
		// seconds.
		Rate = TicksPerSecond;
		if (AutoStart) {
			ts.Run ();
		}else{
			ts.Stop ();
		}
	}
}
