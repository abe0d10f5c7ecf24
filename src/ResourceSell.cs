/*
 * Sells one unit of batteries, water or food from ProgressStats. Each method prices the unit
 * through WeaponManager.DecidePrice, passing the prefab's SlotObject weapon value and the prefab
 * itself. It then removes one unit from stock and hands the price and prefab to the DropDownMenu.
 * When the stock is zero, nothing happens.
 */
using UnityEngine;

public class ResourceSell : MonoBehaviour {
    public GameObject powerPref;
    public GameObject waterPref;
    public GameObject foodPref;
    public GameObject SellPanel;

    public ProgressStats progress;

    public DropDownMenu dropMenu;

    public void PowerForSale() {
        // Stock is checked before anything else, so these calls never take it below zero. The
        // price is computed before the decrement.
        if (this.progress.Batteries > 0) {
            var price = WeaponManager.instance.DecidePrice((int) this.powerPref.GetComponent<SlotObject>().myWeapon,
                this.powerPref);
            this.progress.Batteries--;
            this.dropMenu.SellResource(price, this.powerPref);
            Debug.Log(price);
        }
        else {
        }
    }

    public void WaterForSale() {
        if (this.progress.Water > 0) {
            var price = WeaponManager.instance.DecidePrice((int) this.waterPref.GetComponent<SlotObject>().myWeapon,
                this.waterPref);
            this.progress.Water--;
            this.dropMenu.SellResource(price, this.waterPref);
            Debug.Log(price);
        }
        else {
        }
    }

    public void FoodForSale() {
        if (this.progress.Food > 0) {
            var price = WeaponManager.instance.DecidePrice((int) this.foodPref.GetComponent<SlotObject>().myWeapon,
                this.foodPref);
            this.progress.Food--;
            this.dropMenu.SellResource(price, this.foodPref);
            Debug.Log(price);
        }
        else {
        }
    }
}
