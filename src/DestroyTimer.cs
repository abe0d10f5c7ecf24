using UnityEngine;

public class DestroyTimer : MonoBehaviour {
	public float DestroyTime = 2f;
	private float currenTimer;
	// Update is called once per frame
	void Update () {
		currenTimer += Time.deltaTime;
		
		// The object is removed on the first frame after DestroyTime seconds of this component's
		// life.
		if (currenTimer > DestroyTime){
			Destroy(gameObject);
		}
	}
}
