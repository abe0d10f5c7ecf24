using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manager class that triggers subscribers based on the predefined schedule outlined in the TimeTable
/// <param>Time Table is a dictionary of time value and a list of subscribers to be triggered on every elapsed tick</param>
/// </summary>
public class TickSchedular : MonoBehaviour {

	#region Fields

	/// <summary>
	/// Time table that classifies the time tuple class based on the desired time[key]
	/// </summary>
	private static Dictionary<int, TimeTuple> timeTable;

	/// <summary>
	/// Convenient tracker for a list of subscribers, used for some error checking when adding/removing
	/// </summary>
	private static Dictionary<ITickSubscriber, int> subscribers;

	/// <summary>
	/// ITicker list - ITicker interface will update every frame as if it's a MonoBehaviour instead of being tied to a tick
	/// </summary>
	private static List<ITicker> updatables;

	/// <summary>
	/// Global time time used for external controlled frequency update
    /// Justification: used by some components to make sure Tick values that will be printed will be readable since the resources aren't controllable-ish.
    /// only external factors should be able to change this one.
	/// It's coded as 120 as default
	/// </summary>
	public static int GlobalTimePerTick = 120;

	/// <summary>
	/// All tick based systems will use Time.deltaTime * GameSpeedScalar instead of Time.deltaTime
	/// default of GameSpeedScalar is set to 1
	/// </summary>
	public static float Scalar = 1;

	#endregion

	#region Methods

	/// <summary>
	/// Subscribe a subscriber on the tick. The object would have to implement the ITickSubscriber IF
	/// </summary>
	/// <param name="subscriber">Subscriber to be bound with Action deltageates inside TimeTuple class</param>
	/// <param name="ticks">Time index with which to trigger all of the bound actions</param>
	public static void Subscribe(ITickSubscriber subscriber, int ticks)
	{
		// Builds the tables on first use, so subscribing works even if the scheduler has not run
		// yet.
		Validate ();

		int time;
		// Each subscriber has one interval. Subscribing again with the same value does nothing; a
		// different value moves the handler.
		if (subscribers.ContainsKey (subscriber)) {
			subscribers.TryGetValue (subscriber, out time);
			if (ticks == time) {
				return;
			}
			TimeTuple ttu;
			timeTable.TryGetValue (time, out ttu);
			ttu.OnTick -= subscriber.OnTick;
			subscribers.Remove (subscriber);
		}

		subscribers.Add (subscriber, ticks);

		TimeTuple tt;
		// Subscribers that share a tick count all fire together from one TimeTuple.
		if (!timeTable.ContainsKey(ticks))
		{
			tt = new TimeTuple ();
			timeTable.Add (ticks, tt);
		}else{
			timeTable.TryGetValue (ticks, out tt);
		}
		tt.OnTick += subscriber.OnTick;
	}

	/// <summary>
	/// Manually setting the tick
	/// </summary>
	/// <param name="TickIndex">Tick index.</param>
	/// <param name="time">Time.</param>
	public static void SetIndexedTime(int TickIndex, float time) {
		// Overwrites the elapsed time for that interval. The key must already exist, or the
		// indexer throws.
		timeTable [TickIndex].delta = time;
	}

	/// <summary>
	/// Adds any class that implements the ITicker interface to the subscription list
	/// ITicker will update every frame even if there are no ticks elapsed
	/// </summary>
	/// <param name="t">The object that implements the ITicker interface as a parameter.</param>
	public static void AddUpdatable(ITicker t) {
		// Duplicates are ignored, so each ticker gets one OnTick per frame.
		if (updatables == null) {
			updatables = new List<ITicker> ();
		}
		if (!updatables.Contains (t)) {
			updatables.Add (t);
		}
	}

	/// <summary>
	/// Remoes the given ITicker implementer from the subscribed tick list
	/// </summary>
	/// <param name="t">The object to be removed.</param>
	public static void RemoveUpdatable(ITicker t) {
		// Creating the list makes a removal before any add do nothing.
		if (updatables == null) {
			updatables = new List<ITicker> ();
		}
		updatables.Remove (t);
	}

	/// <summary>
	/// Unsubscribe the given object from the tick queue, remove all the delegates from the timetable
	/// </summary>
	/// <param name="subscriber">The object to be unsubscribed.</param>
	public static void UnSubScribe(ITickSubscriber subscriber)
	{
		// Unknown subscribers are ignored, also before anything subscribed. The emptied TimeTuple
		// stays in the table and keeps counting.
		Validate ();
		if (subscribers.ContainsKey (subscriber)) {
			int time;
			subscribers.TryGetValue (subscriber, out time);

			TimeTuple ttu;
			timeTable.TryGetValue (time, out ttu);
			ttu.OnTick -= subscriber.OnTick;
			subscribers.Remove (subscriber);
		}
	}

	#endregion

	#region Monobehaviour Callbacks

	private void Awake()
	{
		// The tables are static and outlive scenes. Clearing here drops any subscription made
		// before this Awake runs.
		Clear ();
	}

	public static void Clear() {
		if(timeTable != null) timeTable.Clear ();
		if(subscribers != null) subscribers.Clear ();
		if(updatables != null) updatables.Clear ();
	}

	static void Validate()
	{
		if (timeTable == null) {
			timeTable = new Dictionary<int, TimeTuple> ();
			// subscribers is always created together with timeTable.
			subscribers = new Dictionary <ITickSubscriber, int >();
		}
	}

	/// <summary>
	/// Update all ticks, run the actions gotten from component subscriber lists
	/// </summary>
	void Update()
	{
		int timeInt = 0;
		TimeTuple tup;
		// Scalar speeds up both the intervals and the updatables. Example: Scalar 2 with interval
		// 120 fires about every 60 real seconds.
		float deltaTime = Time.deltaTime * Scalar;
		
		if (timeTable != null) {
			// Handlers run inside this loop, so they must not add a new interval key to timeTable.
			foreach (var kv in timeTable) {
				timeInt = kv.Key;
				tup = kv.Value;

				//Tick delta, trigger the ticker system if this delta is larger than the value
				tup.delta += deltaTime;
				// Fires at most once per frame and carries the remainder. Example: delta 2.5
				// against interval 2 fires once and keeps 0.5. A delta exactly equal to the
				// interval waits one more frame.
				if (tup.delta > timeInt) {
					tup.Execute ();
					tup.delta -= timeInt;
				}
			}
		}

		if (updatables != null) {
			foreach (var ticker in updatables) {
				// Updatables get the scaled time every frame, whether or not any interval fired.
				ticker.OnTick (deltaTime);
			}
		}
	}

	#endregion
}
