using UnityEngine;

/// <summary>
/// Window that inventory items are dragged over and dropped on.
/// </summary>
public interface IDragDrop {
	void OnDrag(GameObject item);
	void OnDrop(GameObject item);
}
