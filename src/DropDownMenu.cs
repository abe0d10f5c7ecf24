/*
 * Drives a context menu that pops up on an inventory slot and queues items for sale to a dealer.
 * OpenMenu, also reached through OnClick, reparents this menu under the clicked item and moves
 * that item under activeItemMenu, keeping the item's old parent in lastPanel. Hide, Reset,
 * ResetPanel and the close toggle put both back. Sell and SellResource add a row under textPanel,
 * append the item and its row to the ShopSellHolder lists, and add the price to totalSellPrice.
 * SellVerification, SellItems and CancelSell then pay out or drop the queue and zero the shared
 * counters nextItem, textPanelSize and totalSellPrice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// The menu's own transform is what gets reparented onto the selected slot, so every closing path
/// moves it back under activeItemMenu before the item is moved or destroyed.
/// </summary>
public class DropDownMenu : MonoBehaviour, IClickSlot {
	public bool canOpenActionMenu;
	public GameObject activeItemMenu;
	public GameObject lastPanel;
	/// <summary>
	/// Extra downward offset, in UI units, added to every sell row below shopSellPanel's anchored
	/// y.
	/// </summary>
	public int margingY=25;

	public ChestScript chestScript;

	public ResourceSell sellResources;
	public GameObject panelScreenChest;

	public GameObject sellingItemObj;
	public GameObject shopSellPanel;
	public GameObject discardVerification;
	public GameObject objectsChestPanel;
	public GameObject cantSell;
	public GameObject needOneWeapon;
	public GameObject textPanel;
	public GameObject useEquipBut;
	public GameObject cantDestroy;


	public GameObject SellVerificationPanel;
	public Text sellPriceText;
	public Text priceText;
	public Text weapItemText;
	public Text weapItemName;

	/// <summary>
	/// Running sum of the prices queued in this sell session; SellVerification does not open the
	/// confirm panel while it is 0.
	/// </summary>
	int totalSellPrice;
	GameObject activeItem;
	/// <summary>
	/// Downward offset of the latest sell row, raised by 25 before each row is placed, so the first
	/// row uses 25.
	/// </summary>
	public int nextItem;
	/// <summary>
	/// Height given to textPanel, 100 per queued row; three rows give 300.
	/// </summary>
	int textPanelSize;


	public void OpenMenu (GameObject thisItem) {

		// While the cannot-sell notice is showing, no menu opens; Sell turns that notice on.
		if (cantSell!=null && cantSell.activeSelf)
		{
			return;
		}

		if(canOpenActionMenu)
		{
			InventoryScript.instance.audioPlayer.Play ();

			// When there is no Use/Equip button, the dealer's sound is played as well.
			if(useEquipBut!=null)
			{
				if(thisItem.GetComponent<SlotObject>().myWeapon==WeaponClass.Item)
				{
					// Resources, and any item opened in the powergen level, get no Use button;
					// non-items get Equip instead.
					if(thisItem.tag!="Resource" && Application.loadedLevelName!="powergen")
					{
						useEquipBut.transform.parent.gameObject.SetActive(true);
						useEquipBut.GetComponent<Text>().text="Use";
					}
					else
					{
						useEquipBut.transform.parent.gameObject.SetActive(false);
					}
				}
				else
				{
					if(Application.loadedLevelName!="powergen")
					{
						useEquipBut.transform.parent.gameObject.SetActive(true);
						useEquipBut.GetComponent<Text>().text="Equip";
					}
					else
					{
						useEquipBut.transform.parent.gameObject.SetActive(false);
					}
				}

			}
			else
			{
				WeaponDealer.instance.audioPlayer.Play();
			}

			if(weapItemText!=null)
			{
				weapItemText.text = thisItem.GetComponent<SlotObject>().infoText.text;
				weapItemName.text = thisItem.GetComponent<SlotObject>().name;
			}

			panelScreenChest.GetComponent<ScrollRect>().vertical=false;
			activeItem = thisItem;

			// Three cases: no menu is open, the menu is open on another item, or the same item is
			// clicked again, which closes it.
			if(!activeItemMenu.activeSelf)
			{
				if(priceText!=null)
				{
					int price = WeaponManager.instance.DecidePrice((int)activeItem.GetComponent<SlotObject>().myWeapon,thisItem);
					priceText.text = price.ToString();
				}
				// Remembered so the item can go back into the panel it came from when the menu
				// closes.
				lastPanel = thisItem.transform.parent.gameObject;
				activeItemMenu.SetActive(true);
				if(panelScreenChest!=null)
				{
					panelScreenChest.GetComponent<ScrollRect>().vertical=false;
				}
				transform.SetParent(thisItem.transform);
				// Places the menu at half the slot's width and half its height below the slot's
				// origin; an 80×120 slot gives (40, -60).
				GetComponent<RectTransform>().anchoredPosition=new Vector2(thisItem.GetComponent<RectTransform>().rect.width/2,thisItem.GetComponent<RectTransform>().rect.height/2- thisItem.GetComponent<RectTransform>().rect.height);
				// Moving the item under activeItemMenu lifts it, with the menu as its child, out
				// of its original panel.
				thisItem.transform.SetParent(activeItemMenu.transform);
			}
			else if(transform.parent!=thisItem.transform)
			{
				if(priceText!=null)
				{
					int price = WeaponManager.instance.DecidePrice((int)activeItem.GetComponent<SlotObject>().myWeapon,thisItem);
					priceText.text = price.ToString();
				}

				if(useEquipBut!=null)
				{
					if(thisItem.GetComponent<SlotObject>().myWeapon==WeaponClass.Item)
					{
						if(thisItem.tag!="Resource" && Application.loadedLevelName!="powergen")
						{
							useEquipBut.transform.parent.gameObject.SetActive(true);
							useEquipBut.GetComponent<Text>().text="Use";
						}
						else
						{
							useEquipBut.transform.parent.gameObject.SetActive(false);
						}

					}
					else
					{
						if(Application.loadedLevelName!="powergen")
						{
							useEquipBut.transform.parent.gameObject.SetActive(true);
							useEquipBut.GetComponent<Text>().text="Equip";
						}
						else
						{
							useEquipBut.transform.parent.gameObject.SetActive(false);
						}
					}
						
				}

				if(weapItemText!=null)
				{
					weapItemText.text = thisItem.GetComponent<SlotObject>().infoText.text;
					weapItemName.text = thisItem.GetComponent<SlotObject>().name;
				}

				// The menu's current parent is the previously selected item. It goes back to its
				// panel before lastPanel is overwritten; otherwise that item would stay under
				// activeItemMenu.
				transform.parent.transform.SetParent(lastPanel.transform);

				lastPanel = thisItem.transform.parent.gameObject;
				transform.SetParent(thisItem.transform);

				if(panelScreenChest!=null)
				{
					panelScreenChest.GetComponent<ScrollRect>().vertical=false;
				}
				GetComponent<RectTransform>().anchoredPosition=new Vector2(thisItem.GetComponent<RectTransform>().rect.width/2,thisItem.GetComponent<RectTransform>().rect.height/2- thisItem.GetComponent<RectTransform>().rect.height);
				thisItem.transform.SetParent(activeItemMenu.transform);
			}
			else if(transform.parent==thisItem.transform)
			{
				// The same item was clicked again, so the open is undone and OpenMenu works as a
				// toggle.
				transform.parent.transform.SetParent(lastPanel.transform);
				transform.SetParent(activeItemMenu.transform);
				if(panelScreenChest!=null)
				{
					panelScreenChest.GetComponent<ScrollRect>().vertical=true;
				}
				activeItemMenu.SetActive(false);
			}


		}

	}

	public void Hide()
	{
		// Assumes the menu is parented to an item and lastPanel is set; Reset runs the same steps
		// behind a check.
		transform.parent.transform.SetParent(lastPanel.transform);
		transform.SetParent(activeItemMenu.transform);
		if(panelScreenChest!=null)
		{
			panelScreenChest.GetComponent<ScrollRect>().vertical=true;
		}
		activeItemMenu.SetActive(false);
	}

	public void Sell()
	{
		ChestScript cs =  WeaponDealer.instance.chestScreen.GetComponent<ChestScript>();
		int count =0;

		// When the chest holds exactly one object tagged Weapon, selling a weapon stops and
		// needOneWeapon is shown.
		if(activeItem.tag=="Weapon")
		{
			for(int i =0; i<cs.chestObjects.Count;i++)
			{
				if(cs.chestObjects[i].tag=="Weapon")
				{
					count++;
				}
			}

			if(count == 1 && activeItem.tag =="Weapon")
			{
				needOneWeapon.SetActive(true);
				return;
			}
		}

		int price = WeaponManager.instance.DecidePrice((int)activeItem.GetComponent<SlotObject>().myWeapon,activeItem);

		// A zero price, a visible cannot-sell notice, or a SlotObject with canSell off sends the
		// item back to the chest instead.
		if(price!=0 && !cantSell.activeSelf && activeItem.GetComponent<SlotObject>().canSell)
		{
			nextItem+=25;
			textPanelSize+=100;
			// The menu leaves the item before the item is hidden and moved, so it is not carried
			// into shopSellPanel.
			transform.SetParent(activeItemMenu.transform);
			activeItemMenu.SetActive(false);
			// The item stays alive but hidden until SellItems destroys it or CancelSell hands the
			// queue to disCardSlots.
			activeItem.gameObject.SetActive(false);
			activeItem.transform.SetParent(shopSellPanel.transform);
			shopSellPanel.GetComponent<ShopSellHolder>().sellItems.Add(activeItem);
			panelScreenChest.GetComponent<ScrollRect>().vertical=true;


			GameObject sellText = Instantiate(sellingItemObj,transform.position,transform.rotation) as GameObject;
			sellText.transform.SetParent(textPanel.transform, false);
			textPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(textPanel.GetComponent<RectTransform>().anchoredPosition.x,textPanelSize);
			// Row y is the panel's y minus margingY minus nextItem. With a panel y of 0 and
			// margingY of 25, successive rows land at -50, -75 and -100.
			sellText.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,shopSellPanel.GetComponent<RectTransform>().anchoredPosition.y-margingY-nextItem);
			shopSellPanel.GetComponent<ShopSellHolder>().sellTexts.Add(sellText);
			Transform itemName = sellText.transform.FindChild("Name");
			Transform itemPrice = sellText.transform.FindChild("Price");
			Transform itemIcon = sellText.transform.FindChild("Image");


			itemName.GetComponent<Text>().text = activeItem.GetComponent<SlotObject>().name;
			itemPrice.GetComponent<Text>().text = price.ToString();
			// The icon gets 40 units per slot the item occupies; a 2×3 item gives 80×120.
			itemIcon.GetComponent<RectTransform>().sizeDelta=new Vector2(activeItem.GetComponent<SlotObject>().slotsNeeded.x*40,activeItem.GetComponent<SlotObject>().slotsNeeded.y*40);
			itemIcon.GetComponent<Image>().sprite = activeItem.transform.FindChild("Panel").GetComponent<Image>().sprite;

			totalSellPrice+=price;
			sellPriceText.text = totalSellPrice.ToString();
			shopSellPanel.GetComponent<ShopSellHolder>().totalWorth.text = totalSellPrice.ToString();
			chestScript.SetChildren();
		}
		else //cant Sell
		{
			// Unsellable: the item returns to the chest panel, and the sell and cancel buttons are
			// disabled while cantSell is shown.
			transform.SetParent(activeItemMenu.transform);
			activeItem.transform.SetParent(objectsChestPanel.transform);
			activeItemMenu.SetActive(false);
			chestScript.SetChildren();
			cantSell.SetActive(true);
			shopSellPanel.GetComponent<ShopSellHolder>().cancelBut.GetComponent<Button>().interactable=false;
			shopSellPanel.GetComponent<ShopSellHolder>().sellBut.GetComponent<Button>().interactable=false;
			panelScreenChest.GetComponent<ScrollRect>().vertical=true;

		}
	}

	/// <summary>
	/// Queues a resource whose price the caller has already decided. Unlike Sell, it runs no
	/// checks, leaves the item's parent, active state and the menu untouched, and does not refresh
	/// the chest.
	/// </summary>
	public void  SellResource(int price, GameObject thisItem)
	{


		nextItem+=25;
		textPanelSize+=100;
		// Added together with sellTexts below, since SellItems pairs the two lists by index.
		shopSellPanel.GetComponent<ShopSellHolder>().sellItems.Add(thisItem);
		
		
		GameObject sellText = Instantiate(sellingItemObj,transform.position,transform.rotation) as GameObject;
		sellText.transform.SetParent(textPanel.transform, false);
		textPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(textPanel.GetComponent<RectTransform>().anchoredPosition.x,textPanelSize);
		sellText.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,shopSellPanel.GetComponent<RectTransform>().anchoredPosition.y-margingY-nextItem);
		shopSellPanel.GetComponent<ShopSellHolder>().sellTexts.Add(sellText);
		Transform itemName = sellText.transform.FindChild("Name");
		Transform itemPrice = sellText.transform.FindChild("Price");
		Transform itemIcon = sellText.transform.FindChild("Image");
		
		
		itemName.GetComponent<Text>().text = thisItem.GetComponent<SlotObject>().name;
		itemPrice.GetComponent<Text>().text = price.ToString();
		itemIcon.GetComponent<RectTransform>().sizeDelta=new Vector2(thisItem.GetComponent<SlotObject>().slotsNeeded.x*40,thisItem.GetComponent<SlotObject>().slotsNeeded.y*40);
		itemIcon.GetComponent<Image>().sprite = thisItem.transform.FindChild("Panel").GetComponent<Image>().sprite;
		
		totalSellPrice+=price;
		sellPriceText.text = totalSellPrice.ToString();
		shopSellPanel.GetComponent<ShopSellHolder>().totalWorth.text = totalSellPrice.ToString();

	}


	public void Reset() {

		// Acts only when the menu sits on a slot and there is a panel to return it to; otherwise
		// the call does nothing.
		if(transform.parent.GetComponent<SlotObject>()!=null && lastPanel!=null)
		{
			transform.parent.transform.SetParent(lastPanel.transform);
			transform.SetParent(activeItemMenu.transform);
			if(panelScreenChest!=null)
			{
				panelScreenChest.GetComponent<ScrollRect>().vertical=true;
			}
			activeItemMenu.SetActive(false);
		}
	}

	public void Use()
	{
		Debug.Log (activeItem);
		// Items are used on the object tagged Player, which is looked up on every call and handed
		// to the SlotObject first; everything else is equipped.
		if(activeItem.GetComponent<SlotObject>().myWeapon==WeaponClass.Item)
		{
			activeItem.GetComponent<SlotObject>().playerActor=GameObject.FindGameObjectWithTag("Player").GetComponent<Actor>();
			activeItem.GetComponent<SlotObject>().player=GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
			activeItem.GetComponent<SlotObject>().UseItem(activeItem);
		}
		else
		{
			activeItem.GetComponent<SlotObject>().Equip(activeItem);
		}
	
	}

	public void Discard()
	{
		discardVerification.SetActive(true);
	}

	public void Yes()
	{
		// Equipped items are not discarded; cantDestroy is shown instead.
		if(!activeItem.GetComponent<SlotObject>().isEquiped)
		{
			// The menu is a child of activeItem here. Detaching it first keeps Destroy from
			// removing the menu along with the item.
			transform.SetParent(activeItemMenu.transform);
			InventoryScript.instance.DiscardSlots(activeItem);
			panelScreenChest.GetComponent<ScrollRect>().vertical=true;
			InventoryScript.instance.inventoryItems.Remove(activeItem);
			Destroy(activeItem);
			chestScript.SetChildren();
			discardVerification.SetActive(false);
			activeItemMenu.SetActive(false);
			// Cleared so a later Reset does nothing until another item is opened.
			lastPanel=null;
			
		}
		else
		{
			cantDestroy.SetActive(true);
			Debug.Log("Cant Destory");
		}
	}
	
	public void ResetPanel()
	{

		// Runs only while the menu is open; it returns the menu's parent item and activeItem to
		// lastPanel.
		if(activeItemMenu.activeSelf)
		{
			transform.parent.transform.SetParent(lastPanel.transform);
			transform.SetParent(activeItemMenu.transform);
			activeItem.transform.SetParent(GetComponent<DropDownMenu>().lastPanel.transform);
			activeItemMenu.SetActive(false);
		}

	}

	public void No()
	{
		discardVerification.SetActive(false);
		
	}

	public void CancelSell()
	{
		// Zeroing the counters means the next session's rows start from the top again.
		nextItem=0;
		totalSellPrice=0;
		textPanelSize=0;
		ResetPanel();
		// The queued items are handed back through the holder's disCardSlots, then the chest
		// layout is rebuilt.
		shopSellPanel.GetComponent<ShopSellHolder>().disCardSlots();
		chestScript.SetChildren();
		activeItemMenu.SetActive(false);
	}

	public void SellVerification()
	{

		if(totalSellPrice==0)
		{
			return;
		}


		SellVerificationPanel.SetActive(true);
	}
	
	public void SellItems()
	{
		// Pays out the whole queued total at once, then destroys each queued item together with
		// the row at the same index.
		WeaponDealer.instance.progressStats.SoftCash+=totalSellPrice;
		WeaponDealer.instance.UpdateCash();
		for(int i=0;i< shopSellPanel.GetComponent<ShopSellHolder>().sellItems.Count;i++)
		{
			Destroy(shopSellPanel.GetComponent<ShopSellHolder>().sellItems[i]);
			Destroy(shopSellPanel.GetComponent<ShopSellHolder>().sellTexts[i]);
		}
		shopSellPanel.GetComponent<ShopSellHolder>().sellItems.Clear();
		shopSellPanel.GetComponent<ShopSellHolder>().sellTexts.Clear();
		// The total and the row counters are reset only after the total has been credited.
		nextItem=0;
		totalSellPrice=0;
		textPanelSize=0;
		shopSellPanel.GetComponent<ShopSellHolder>().totalWorth.text=totalSellPrice.ToString();
		WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound,1);
		// Profile, progress and dealer state are saved after the cash and the lists have changed.
		Data.SavePlayerProfile (GlobalGameManager.PProfile);
		Data.SaveProgress (GlobalGameManager.PData);
		WeaponDealer.instance.Save();
		SellVerificationPanel.SetActive(false);
	}

	/// <summary>
	/// IClickSlot entry point; a slot click goes straight to OpenMenu.
	/// </summary>
	public void OnClick(GameObject thisItem)
	{

		OpenMenu(thisItem);
	}
}
