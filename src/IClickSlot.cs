using UnityEngine;

/// <summary>
/// Window that opens when an inventory item is clicked.
/// </summary>
public interface IClickSlot {
	void OnClick(GameObject item);
}
