// Stand-ins for Unity's UI controls and layout (UnityEngine.UI): Button (a click the host delivers through
// IPointerClickHandler runs onClick while interactable), ScrollRect, GridLayoutGroup and Outline, held as data.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Behaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable && isActiveAndEnabled) onClick.Invoke();
		}
	}

	public class ScrollRect : Behaviour
	{
		public bool vertical = true;
	}

	public class GridLayoutGroup : Behaviour
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Constraint constraint;
		public int constraintCount = 2;
	}

	public class Outline : Behaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}
}
