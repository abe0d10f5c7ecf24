/*
 * Recomputes each listed facility's HasPower on every ResourcePool change and once 0.1 seconds
 * after start: power is on while Content is nonzero, and otherwise each facility posts a No Power
 * message.
 */
using UnityEngine;

public class PowerController : MonoBehaviour {
	private ResourcePool rp;
	public FacilityController[] FacilityControllers;

	void Start () {
		rp=GetComponent<ResourcePool>();
		rp.OnResourceChange += OnPoolChange;
		Invoke("OnPoolChange",0.1f);
	}

	void OnPoolChange(){
		for(int i=0;i<FacilityControllers.Length;i++){
			FacilityControllers[i].HasPower=rp.Content!=0;
			if(rp.Content==0)
				MessageHandler.Instance.PushMessage(FacilityControllers[i].Icon,"<color=yellow>No Power!!!</color>");
		}
	}
}
