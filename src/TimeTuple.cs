using System;

/// <summary>
/// Time tuple class contains necessary variable to track the total elapsed time and when each tick happens
/// The tuple has a main action that is invoked by the tick system
/// </summary>
public class TimeTuple
{
	/// <summary>
	/// Seconds elapsed since the last fire, with the remainder carried over after each fire.
	/// </summary>
	public float delta;

	/// <summary>
	/// Event action that subscribers add their function pointer to
	/// Used for tons of things
	/// </summary>
	public event System.Action OnTick;

	/// <summary>
	/// Environment entrance, 'all modifier on deck'
	/// </summary>
	public void Execute()
	{
		if (OnTick != null) {
			OnTick ();
		}
	}
}
