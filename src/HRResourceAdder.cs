/*
 * On start, moves the pending NewHRCount from PlayerPrefs into this ResourcePool one unit at a
 * time, then zeroes it.
 */
using UnityEngine;

public class HRResourceAdder : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int amount=PlayerPrefs.GetInt("NewHRCount",0);
		if(amount!=0)
		{
			ResourcePool rp=GetComponent<ResourcePool>();
			for(int i=0;i<amount;i++){
				rp.In(1);
			}
			PlayerPrefs.SetInt("NewHRCount",0);
		}
	}
}
