/*
 * Holds an item's sell price and health gain as inspector-set values.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour {
    #region Variables

    public int sellPrice;
    public int healthGain;

    #endregion
}
