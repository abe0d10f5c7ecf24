using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On the tutorial's Next button: a click raises OnNext.
/// </summary>
public class TutorialNextOnClick : MonoBehaviour, IPointerClickHandler {

	public static event Action OnNext;

	public void OnPointerClick (PointerEventData eventData) {
		if (OnNext != null) {
			OnNext ();
		}
	}
}
