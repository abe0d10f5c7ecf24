/*
 * Accumulates the time that TickSchedular passes to OnTick while registered between Start and
 * OnDestroy, publishes progress as a ratio to a data-bound UI context, and raises OnFull each time
 * a full period elapses.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;
using System;//to use action

public class Ticker : MonoBehaviour, ITicker {

	public event Action OnFull;//passive event
	float time;
	public GameObject TimerContainer;
	private TimerContext UIContext=new TimerContext();
	public bool KeepCount;
	public float TimePerTick=60;
	public bool UseGlobalTimeTick;

	public void OnTick(float delta){
		time+=delta;
		// The period is the shared global value when UseGlobalTimeTick is set, otherwise this
		// object's TimePerTick.
		float tempTPT=UseGlobalTimeTick?TickSchedular.GlobalTimePerTick:TimePerTick;
		UIContext.Ratio=time/tempTPT;
		// The excess carries over: with a 60 second period and time at 61.5, OnFull fires and 1.5
		// remains; a delta spanning several periods still fires only once per call.
		if(time>=tempTPT){
			if(OnFull!=null) OnFull.Invoke();
			time-=tempTPT;
			if(KeepCount)
				UIContext.Count++;
		}
	}
	// Use this for initialization
	void Start () {
		TimerContainer.GetComponent<ContextHolder>().Context=UIContext;
		TickSchedular.AddUpdatable(this);
	}

	void OnDestroy () {
		TickSchedular.RemoveUpdatable(this);
	}
}
