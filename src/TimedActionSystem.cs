using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component triggers an event multiple times based on the given spawn rate
/// Currently this event is used to trigger SpawnExplainable for the xml life cycle layer in laywer display
/// </summary>
[DisallowMultipleComponent]
	public class TimedActionSystem : MonoBehaviour {
		
		public event System.Action OnAction;
		public event System.Action OnRun;
		public event System.Action OnStop;

		private float rate;
		/// <summary>
		/// Stays 0 until SpawnRate is set, and 0 makes the action fire every frame.
		/// </summary>
		private float actionTime;
		private float currentTime;
		/// <summary>
		/// Starts paused; nothing fires until Run is called.
		/// </summary>
		private bool paused = true;

		public float SpawnRate
		{
			get{ 
				return rate; 
			}
			set {
				rate = value;
				// Interval in seconds: rate 2 gives 0.5. Rate 0 gives infinity, so nothing fires.
				actionTime = 1.0f / rate;
			}
		}

		public int TotalCount { get; private set; }

		/// <summary>
		/// Reset this instance. Resets the time value on the 
		/// elapsed time counter that is used to measure spawning
		/// </summary>
		public void Reset()
		{
			// TotalCount is left unchanged.
			currentTime = 0f;
		}

		public void ClearActions()
		{
			OnAction = null;
		}

		public void Run()
		{
			paused = false;
			if (OnRun != null) {
				OnRun ();
			}
		}

		public void Stop()
		{
			paused = true;
			if (OnStop != null) {
				OnStop ();
			}
		}

		void Update()
		{
			if (paused) {
				return;
			}

			currentTime += Time.deltaTime;
			// At most one action per frame; the leftover time carries into the next interval.
			if (currentTime >= actionTime) {
				currentTime -= actionTime;
				if (OnAction != null) {
					OnAction ();
				}
				TotalCount += 1;
			}
		}
	}
