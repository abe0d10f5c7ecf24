/*
 * Fast-forwards ticks: Spin sets a count and shows the overlay, then either waits on a message or
 * starts at once. StartSpinning raises TickSchedular's scale and counts down on each Ticker
 * OnFull, and the last tick restores the saved scale, resets HoursPassed and hides the overlay.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;
[RequireComponent(typeof(Ticker))]
public class TimeSpinner : MonoBehaviour {
	private TimeSpinnerContext GUIContext;
	int spinCount;
	public GameObject OverLay;
	public GameObject Message;
	public GameObject Processor;
	public float Scalar=100;
	int spins;
	bool spinning;
	public void OnTick(){
		spinCount--;
		GUIContext.Spins=spinCount;
		// Unsubscribing at zero stops the countdown after exactly the requested number of ticks.
		if(spinCount==0){
			GetComponent<Ticker>().OnFull-=OnTick;
			spinning=false;
			TickSchedular.Scalar=lastScale;
			PlayerPrefs.SetInt("HoursPassed",0);
			if(OverLay!=null)
				OverLay.SetActive(false);
		}
	}
	// Use this for initialization
	float lastScale;
	void Start () {
		GUIContext=new TimeSpinnerContext();
		OverLay.GetComponent<ContextHolder>().Context=GUIContext;
		Invoke("DelayedSpin",0.5f);
	}

	public void DelayedSpin(){
		Spin();
	}

	public void Spin(int spin=-1,bool ShowMessage=true){
		spins=spin;
		// A spin of zero or less takes the saved HoursPassed, so Spin() with 3 hours saved counts
		// 3 ticks, and a count of 0 returns without showing anything.
		spinCount=spins<=0?PlayerPrefs.GetInt("HoursPassed",0):spins;
		GUIContext.Spins=spinCount;
		if(spinCount>0)
		{
			if(OverLay!=null)
				OverLay.SetActive(true);
		}
		else
			return;
		
		// With ShowMessage set, spinning waits until StartSpinning is called, and without it
		// spinning starts immediately.
		Message.SetActive(ShowMessage);
		Processor.SetActive(!ShowMessage);
		if(!Message.activeSelf){
			StartSpinning();
		}

	}

	public void StartSpinning(){
		// While spinning, a second press neither adds the handler again nor saves the fast scale.
		if(spinCount>0&&!spinning){
			spinning=true;
			if(OverLay!=null)
				OverLay.SetActive(true);
			GetComponent<Ticker>().OnFull+=OnTick;
			lastScale=TickSchedular.Scalar;
			TickSchedular.Scalar=Scalar;
		}			
	}

}
