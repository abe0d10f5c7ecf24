/*
 * Raises the inspector-assigned OnEnter or OnExit event whenever a collider whose tag equals Tag
 * enters or leaves this trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionTriggerEvent : MonoBehaviour{

	public UnityEvent OnEnter;
	public UnityEvent OnExit;	
	
	public string Tag="Player";
	
	void OnTriggerEnter(Collider col ){
		if(col.gameObject.tag==Tag)
		{
			OnEnter.Invoke();
		}
	}
	
	void OnTriggerExit(Collider col ){
		if(col.gameObject.tag==Tag)
		{
			OnExit.Invoke();
		}
	}
}
