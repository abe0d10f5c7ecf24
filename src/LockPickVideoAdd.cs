/*
 * Button handler that forwards clicks to VideoRewardOpen on the LockPinScript found on
 * MainCollider; NewSystem must run first to find it.
 */
using UnityEngine;

public class LockPickVideoAdd : MonoBehaviour {

    LockPinScript mainCollider;

    public void NewSystem()
    {
        mainCollider = GameObject.Find("MainCollider").GetComponent<LockPinScript>();
    }
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick()
    {
        mainCollider.VideoRewardOpen();
}

    
    
    
}
