/*
 * Hands off inventory items after they are collected: items flagged as new are listed in a fading
 * panel, the rest go straight back to the chest, and progress is saved. ItemsToNewItemPanel sorts
 * the InventoryScript items into those two paths, and SetObjectsPosition stacks the new ones in
 * itemPanel. BackToChest later empties that panel, turning food, batteries and water into
 * ProgressStats counts. Both ending paths fade the panel out and finish in OnClose, which hides
 * the UI and saves again.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class NewItemsScript : MonoBehaviour {

    public List<GameObject> newItems = new List<GameObject>(); 
    public GameObject itemPanel;
    float spacingHeight = 60f;   
    /// <summary>
    /// Built once with auto-kill off, so the same fade-in can be replayed on every enable and
    /// played backwards to close.
    /// </summary>
    Tween panelTween;
    public GameObject UI;

    float objectHeight;

    void Start()
    {
        UI = InventoryScript.instance.transform.root.gameObject;
    }
    void OnEnable()
    {
        // Alpha starts at 0 so the replayed tween fades the panel in from invisible.
        GetComponent<CanvasGroup>().alpha = 0;

        if (panelTween == null)
        {
            panelTween = GetComponent<CanvasGroup>().DOFade(1, .3f).SetEase(Ease.Linear).SetAutoKill(false);
        }
             panelTween.OnComplete(null);
             panelTween.Restart(true);
    }
        
    public void ItemsToNewItemPanel()
    {
        if (InventoryScript.instance.inventoryItems.Count > 0)
        {
            // Walks the list from the end; the list is cleared as a whole afterwards rather than
            // item by item.
            for (int i = InventoryScript.instance.inventoryItems.Count - 1; i >= 0; i--)
            {
                SlotObject slotObject = InventoryScript.instance.inventoryItems[i].GetComponent<SlotObject>();
                
                if (InventoryScript.instance.inventoryItems[i].GetComponent<SlotObject>().newItem)
                {
                    Debug.Log("ITEMS TO NEWITEMPANEL");
                    newItems.Add(InventoryScript.instance.inventoryItems[i]);
                    slotObject.lastSlotsIndex.Clear();
                    slotObject.slots.Clear();
                    slotObject.outLine.SetActive(false);
                    slotObject.newItem = false;

                }
                else
                {
                    Debug.Log("ITEMTOCHESTNOTNEW");
                    slotObject.lastSlotsIndex.Clear();
                    slotObject.slots.Clear();
                    slotObject.outLine.SetActive(true);
                    slotObject.Draggable = true;
                    // Non-new items get their outline back and become draggable before returning
                    // to the chest.
                    InventoryScript.instance.ResetPos(InventoryScript.instance.inventoryItems[i], false);
                    InventoryScript.instance.BackToChest(InventoryScript.instance.inventoryItems[i], false); 
                }              
            }

            if (newItems.Count > 0)
            {
                Debug.Log("NEW ITEMS");              
                InventoryScript.instance.inventoryItems.Clear();
                SetObjectsPosition();
                WeaponDealer.instance.Save();
                Data.SaveProgress(GlobalGameManager.PData);
            }
            else if (newItems.Count == 0)
            {
                Debug.Log("NO NEW ITEMS");
                InventoryScript.instance.inventoryItems.Clear();
                WeaponDealer.instance.Save();
                Data.SaveProgress(GlobalGameManager.PData);
                // CloseNoObjects is called by name after 0.4 s, so renaming it breaks this call
                // without a compile error.
                Invoke("CloseNoObjects", .4f);
            }                   
        }
        else
        {
            WeaponDealer.instance.Save();
            Data.SaveProgress(GlobalGameManager.PData);
            Invoke("CloseNoObjects", .4f);
        }      
        
        
    }

    public void SetObjectsPosition()
    {
        objectHeight = 10f;

        // Orders entries by their newItem flag, true before false.
        newItems.Sort((a, b) =>{return b.GetComponent<SlotObject>().newItem.CompareTo(a.GetComponent<SlotObject>().newItem);});

        for (int i = 0; i < newItems.Count; i++)
        {
            newItems[i].transform.SetParent(itemPanel.transform);
            newItems[i].GetComponent<SlotObject>().Draggable = false;
            newItems[i].GetComponent<SlotObject>().EnableContextMenu = false;
            // Items stack downward from y -10: with heights of 100 and spacing of 60, the second
            // item sits at -170 and the panel grows to 390 tall.
            newItems[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(10, -objectHeight);
            objectHeight = objectHeight + newItems[i].GetComponent<RectTransform>().rect.height + spacingHeight;
            newItems[i].GetComponent<SlotObject>().lastpos = newItems[i].GetComponent<RectTransform>().anchoredPosition;
            itemPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(itemPanel.GetComponent<RectTransform>().sizeDelta.x, objectHeight + spacingHeight);
        }
    }
	
    public void BackToChest()
    {
        // Sorting by tag first and then walking backwards lets RemoveAt and Remove drop the
        // current entry without shifting any entry not yet visited.
        newItems.Sort((a, b) => { return a.tag.CompareTo(b.tag); });
        for (int i = newItems.Count-1; i >= 0; i--)
        {           
            // A resource whose name is Food, Batteries or Water is added to ProgressStats and
            // destroyed instead of being kept, so it never reaches the chest.
            if (newItems[i].tag == "Resource")
            {
                ProgressStats ps = GameObject.FindWithTag("GameManager").GetComponent<ProgressStats>();
                // Only these three clone names are counted; any other Resource-tagged item falls
                // through and goes back to the chest like the rest.
                if (newItems[i].name == "Food(Clone)")
                {
                    Debug.Log(i + "Food");
                    ps.Food++;
                    Destroy(newItems[i]);
                    newItems.RemoveAt(i);
                    continue;
                }
                else if (newItems[i].name == "Batteries(Clone)")
                {
                    Debug.Log(i + "Batteries");
                    ps.Batteries++;
                    Destroy(newItems[i]);
                    newItems.RemoveAt(i);
                    continue;
                }
                else if (newItems[i].name == "Water(Clone)")
                {
                    Debug.Log(i + "Water");
                    ps.Water++;
                    Destroy(newItems[i]);
                    newItems.RemoveAt(i);
                    continue;
                }
            }
            newItems[i].transform.SetParent(InventoryScript.instance.objectChestScreen.transform);
            newItems[i].GetComponent<SlotObject>().Draggable = true;
            InventoryScript.instance.ResetPos(newItems[i], false);
            InventoryScript.instance.BackToChest(newItems[i], false);
            newItems.Remove(newItems[i]);

            
        }
        panelTween.PlayBackwards();
        // OnClose runs once the reversed fade reaches its start.
        panelTween.OnRewind(OnClose);
    }

    void CloseNoObjects()
    {
        panelTween.PlayBackwards();
        panelTween.OnRewind(OnClose);
    }

    void OnClose()
    {
        gameObject.SetActive(false);
        Data.SaveProgress(GlobalGameManager.PData);
        InventoryScript.instance.interfacePanel.SetActive(true);
        InventoryScript.instance.DisablePanel();
        WeaponDealer.instance.Save();
        PlayerPrefs.SetInt("FirstOpenInventory", 0);
        // UI is the root object of InventoryScript's hierarchy, taken in Start, so this hides the
        // whole inventory interface.
        UI.SetActive(false);
        WeaponDealer.instance.WaitTimer.DelayedSpin();
    }
}
