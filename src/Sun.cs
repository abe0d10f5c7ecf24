using System;
using UnityEngine;

/// <summary>
/// Runs the day on the camp's clock (TickSchedular's scaled time, so a time skip speeds it too),
/// turns with it and raises OnDawn and OnDusk as the day turns.
/// </summary>
public class Sun : MonoBehaviour, ITicker {

	public static Sun Instance;

	public event Action OnDawn;
	public event Action OnDusk;

	/// <summary>
	/// Clock seconds per day: 24 hours of 60 seconds, the Ticker's hour.
	/// </summary>
	public float DayLength = 1440;

	/// <summary>
	/// Dawn and dusk as fractions of the day (0 is midnight).
	/// </summary>
	public float DawnAt = 0.25f;
	public float DuskAt = 0.75f;

	/// <summary>
	/// Current time as a fraction of the day.
	/// </summary>
	public float TimeOfDay = 0.5f;

	bool isDay;

	void Awake () {
		Instance = this;
	}

	void Start () {
		isDay = TimeOfDay >= DawnAt && TimeOfDay < DuskAt;
		TickSchedular.AddUpdatable (this);
	}

	void OnDestroy () {
		TickSchedular.RemoveUpdatable (this);
	}

	public void OnTick (float delta) {
		// Walks boundary by boundary, so a long skip still raises every dawn and dusk it passes.
		float left = delta / DayLength;
		while (left > 0) {
			float next = isDay ? DuskAt : DawnAt;
			float dist = next - TimeOfDay;
			if (dist <= 0) {
				dist += 1;
			}
			if (left < dist) {
				TimeOfDay = (TimeOfDay + left) % 1f;
				break;
			}
			left -= dist;
			TimeOfDay = next;
			isDay = !isDay;
			Action turn = isDay ? OnDawn : OnDusk;
			if (turn != null) {
				turn ();
			}
		}
		// Level with the horizon at dawn and dusk, overhead at noon.
		transform.eulerAngles = new Vector3 (TimeOfDay * 360f - 90f, 0, 0);
	}
}
