/*
 * Switches the assigned fader object on when this component wakes, if it is off.
 */
using UnityEngine;

public class FaderControl : MonoBehaviour {

    public GameObject Fader;

	// Use this for initialization
	void Awake () {
	    if(Fader!=null && !Fader.activeSelf)
        {
            Fader.SetActive(true);
        }

	}
	
	
}
