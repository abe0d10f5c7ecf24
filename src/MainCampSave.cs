/*
 * Serializable chest and inventory state; weaponClass and itemID are parallel lists holding one
 * entry per item.
 */
using System.Collections.Generic;

[System.Serializable]
public class MainCampSave
{

    public int inventoryHeight;

    public int inventoryWidth;

    public int inventoryUpgradeNum;

    public List<int> weaponClass = new List<int>();

    public List<int> itemID = new List<int>();
}
