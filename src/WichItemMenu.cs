/*
 * Opens the drop-down for an item in whichever menu is active. The inventory menu wins when both
 * are active, and nothing opens when neither is.
 */
using UnityEngine;

public class WichItemMenu : MonoBehaviour {

    public GameObject inventoryMenu;
    public GameObject weaponDealerMenu;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void WichMenuToOpen(GameObject thisItem)
    {
        if (inventoryMenu.activeSelf)
        {
            inventoryMenu.GetComponent<DropDownMenu>().OpenMenu(thisItem);
        }
        else if (weaponDealerMenu.activeSelf)
        {
            weaponDealerMenu.GetComponent<DropDownMenu>().OpenMenu(thisItem);
        }
    }
}
