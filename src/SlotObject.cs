/*
 * Drives one inventory item in the UI: it forwards clicks to a context menu and drags to a drop
 * window, consumes herb items, and equips weapons. Init must run first to find child objects and
 * wire the windows from the InventoryScript singleton; until then the drag and click handlers do
 * nothing because their targets are null. Equip keeps InventoryScript.equipedWeap pointing at the
 * one equipped item. The Draggable and EnableContextMenu flags gate which pointer events are
 * forwarded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SlotObject : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler {

    [HideInInspector]
    public IDragDrop DropWindow;
    public IClickSlot ClickContext;
    public bool Draggable = true;
    /// <summary>
    /// This field hides the inherited Object.name; the herb checks in UseItem read the GameObject's
    /// name instead.
    /// </summary>
    public string name;
    public GameObject DropInventory;
    public GameObject ClickContextWindow;
    public bool EnableContextMenu;
    /// <summary>
    /// Grid slot indices held by the item; NewItemsScript clears both lists when moving items out
    /// of the inventory.
    /// </summary>
    public List<int> slots = new List<int>();
    public List<int> lastSlotsIndex = new List<int>();
    public bool canSell = true;

    public WeaponClass myWeapon;
    public int itemID;
    RectTransform rectTransform;
    public Vector2 slotsNeeded;
    public Vector2 lastpos;
    public Vector2 position;
    public GameObject actionMenu;
    public GameObject panelScreen;
    public GameObject activeItemMenu;
    public GameObject outLine;
    ProgressStats progress;
    public bool newItem = false;
    /// <summary>
    /// Set once a new item has been counted as found in the raid.
    /// </summary>
    public bool isFound;

    public Text infoText;
    public Actor playerActor;
    public PlayerController player;

    GameObject lastPanel;

    public static event System.Action OnEquip;

    public bool isMoved;
    public bool isEquiped;

    public GameObject EquipedWeap;
    public Color outlineColor;
    

    public void Init()
    {
        outLine = transform.FindChild("Outline").gameObject;
        infoText = transform.FindChild("Text").GetComponent<Text>();
        infoText.gameObject.SetActive(false);
        DropInventory = InventoryScript.instance.inventoryPanel;
        ClickContextWindow = InventoryScript.instance.actionMenu;
        actionMenu = InventoryScript.instance.actionMenu;
        activeItemMenu = InventoryScript.instance.activeItemMenu;

        DropWindow = DropInventory.GetComponent<IDragDrop>();
        
        ClickContext = ClickContextWindow.GetComponent<IClickSlot>();
        EnableContextMenu = false;
    }

    public void UseItem(GameObject thisItem)
    {
        actionMenu.GetComponent<DropDownMenu>().ResetPanel();

        if (thisItem.gameObject.name == "Green Herb(Clone)")
        {
            Debug.Log("HEAL");
            
            // Green Herb restores half of MaxHealth, capped: with MaxHealth 100 and 70 current,
            // 120 is cut back to 100.
            playerActor.CurrentHealth = playerActor.CurrentHealth + (playerActor.MaxHealth/2);
            player.Heal();
            if (playerActor.CurrentHealth >playerActor.MaxHealth)
            {
                playerActor.CurrentHealth = playerActor.MaxHealth;
            }
            player.AudioPlayer.PlayOneShot(player.healSound);
            // Releases the item's grid position and slots and drops it from the inventory list
            // before destroying it.
            InventoryScript.instance.ResetPos(thisItem, false);
            InventoryScript.instance.DiscardSlots(thisItem);
            InventoryScript.instance.inventoryItems.Remove(thisItem);
            Destroy(thisItem);
        }
        else if (thisItem.gameObject.name == "Red Herb(Clone)")
        {
            Debug.Log("HEAL");

            // Red Herb adds a full MaxHealth, so after the cap any non-negative health ends at
            // MaxHealth.
            playerActor.CurrentHealth = playerActor.CurrentHealth + (playerActor.MaxHealth);
            player.Heal();
            if (playerActor.CurrentHealth >playerActor.MaxHealth)
            {
                playerActor.CurrentHealth = playerActor.MaxHealth;
            }
            player.AudioPlayer.PlayOneShot(player.healSound);
            InventoryScript.instance.ResetPos(thisItem, false);
            InventoryScript.instance.DiscardSlots(thisItem);
            InventoryScript.instance.inventoryItems.Remove(thisItem);
            Destroy(thisItem);

        }
    }

    public void Equip(GameObject thisItem)
    {
        // Equipping an item that is already equipped skips straight to the menu cleanup below.
        if (thisItem.GetComponent<SlotObject>().isEquiped == false)
        {
            if (InventoryScript.instance.equipedWeap != null)
            {
                Debug.Log("EquipedWeapon");
                // The previous weapon is unmarked, made draggable again, and has its outline
                // restored to outlineColor.
                InventoryScript.instance.equipedWeap.GetComponent<SlotObject>().isEquiped = false;
                InventoryScript.instance.equipedWeap.GetComponent<SlotObject>().Draggable = true;
                InventoryScript.instance.equipedWeap.GetComponent<SlotObject>().transform.FindChild("Outline").GetComponent<Image>().color = outlineColor;

            }

            // The weapon prefab is looked up by the WeaponClass value as an int plus itemID.
            GameObject weapPrefab = WeaponManager.instance.GetWeaponPrefab((int)myWeapon, itemID);
            GameObject weapon = Instantiate(weapPrefab);
            GameObject.FindGameObjectWithTag("Player").GetComponent<Actor>().EquipWeapon(weapon);
            thisItem.GetComponent<SlotObject>().isEquiped = true;
            thisItem.GetComponent<SlotObject>().Draggable = false;
            InventoryScript.instance.equipedWeap = thisItem;
            // A red outline and Draggable off mark the equipped item.
            thisItem.transform.FindChild("Outline").GetComponent<Image>().color = Color.red;
            
            if (activeItemMenu.activeSelf)
            {
                // Returns the action menu's parent to the last panel, puts the action menu back
                // under activeItemMenu, and moves the item to that panel before hiding the menu.
                actionMenu.transform.parent.transform.SetParent(actionMenu.GetComponent<DropDownMenu>().lastPanel.transform);
                actionMenu.transform.SetParent(activeItemMenu.transform);
                thisItem.transform.SetParent(actionMenu.GetComponent<DropDownMenu>().lastPanel.transform);
                activeItemMenu.SetActive(false);
            }

            if (OnEquip != null)
            {
                OnEquip();
            }
            
        }
        
            // After a fresh equip, the block above has already closed activeItemMenu, so in the
            // shown code this acts only when the item was already equipped and the menu is open.
            if (activeItemMenu.activeSelf)
            {
                actionMenu.transform.parent.transform.SetParent(actionMenu.GetComponent<DropDownMenu>().lastPanel.transform);
                actionMenu.transform.SetParent(activeItemMenu.transform);
                thisItem.transform.SetParent(actionMenu.GetComponent<DropDownMenu>().lastPanel.transform);
                activeItemMenu.SetActive(false);
            }      
        
    }



    public void OnPointerClick(PointerEventData eventData)
    {
        if (ClickContext != null && EnableContextMenu)
        {
            ClickContext.OnClick(gameObject);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (DropWindow != null && Draggable == true)
        {
            DropWindow.OnDrag(gameObject);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (DropWindow != null && Draggable == true)
        {
            // Ending a drag is reported to the drop window as a drop; Draggable false blocks both
            // drag and drop forwarding.
            DropWindow.OnDrop(gameObject);
        }
    }
}
