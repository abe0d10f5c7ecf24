/*
 * Moves a chest's item objects between chest objects and shared UI panels and stacks them as a
 * vertical list. FromChestToUI reparents a chosen chest's items into the on-screen panel and
 * records that chest as usedChest. FromUIToChest later returns whatever is in the panel to
 * usedChest. MainChestToShop and ShopChestToMain move items between the inventory screen and a
 * shop chest. SetChildren rebuilds chestObjects from the panel's children, and SetObjectsPosition
 * lays them out.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class ChestScript : MonoBehaviour {

    public ChestSort chestSort;

    public GameObject chestPanel;
    public GameObject objectsChestPanel;
    public GameObject closeButton;
    public GameObject mainSceneChest;
    public GameObject SellContext;
    public GameObject shopChest;
    public GameObject dropInventory;

    public GameObject thisChest;

    public ProgressStats progress;

    /// <summary>
    /// timesTried counts attempts against this limit, and ChestLockPickScript shows maxTries minus
    /// timesTried as the tries left.
    /// </summary>
    public int maxTries = 3;
    public int timesTried;

    public float spacingHeight = 10f;

    public bool isOpened;

    public float playerLevel;

    float objectHeight;

    public List<GameObject> chestObjects = new List<GameObject>();

	// Use this for initialization
	void Start () {
	
    }

    public void MainChestToShop()
    {
       

        mainSceneChest = InventoryScript.instance.objectChestScreen;

        chestObjects.Clear();
        
        thisChest = this.gameObject;

        if (chestSort == ChestSort.ShopChest)
        {

            if (mainSceneChest.transform.childCount != 0)
            {
               
                int countOfObjects = mainSceneChest.transform.childCount;

                // Walks backwards because each SetParent removes a child from this screen and
                // shifts the indices of the children after it.
                for (int i = countOfObjects - 1; i >= 0; i--)
                {
          
                mainSceneChest.transform.GetChild(i).GetComponent<SlotObject>().Draggable = false;
                            mainSceneChest.transform.GetChild(i).GetComponent<SlotObject>().outLine.SetActive(false);

                            mainSceneChest.transform.GetChild(i).GetComponent<SlotObject>().ClickContext = SellContext.GetComponent<IClickSlot>();
                            mainSceneChest.transform.GetChild(i).GetComponent<SlotObject>().EnableContextMenu =true;

                            mainSceneChest.transform.GetChild(i).SetParent(objectsChestPanel.transform, false);

          
                }

           
            }

            // The items now belong to this shop chest, so the inventory chest's list is emptied
            // and this list is rebuilt from the shop panel.
            InventoryScript.instance.chestScript.chestObjects.Clear();

            SetChildren();
            
        }
    }

    public void ShopChestToMain()
    {
        if (shopChest != null && shopChest.GetComponent<ChestScript>().chestSort == ChestSort.ShopChest)
        {

            int countOfObjects = shopChest.GetComponent<ChestScript>().chestObjects.Count;

            // chestObjects[i] is the item just added only when this list starts out empty.
            for (int i = 0; i < countOfObjects; i++)
            {
                
                chestObjects.Add(shopChest.GetComponent<ChestScript>().chestObjects[i]);

                chestObjects[i].GetComponent<SlotObject>().Draggable = true;
                chestObjects[i].GetComponent<SlotObject>().outLine.SetActive(true);

                chestObjects[i].GetComponent<SlotObject>().ClickContext = SellContext.GetComponent<IClickSlot>();
                chestObjects[i].transform.SetParent(objectsChestPanel.transform, false);

            }

            // Rebuilds the shop chest's list from whatever children remain in its panel.
            shopChest.GetComponent<ChestScript>().SetChildren();
        }
    }

    public void NewChest(){



        // Only scavenge chests wire themselves to the inventory's shared panels; for any other
        // kind this does nothing.
        if (chestSort == ChestSort.ScavangeChest)
        {
            thisChest = this.gameObject;
            chestPanel = InventoryScript.instance.chestPanel;
            objectsChestPanel = InventoryScript.instance.objectChestScreen;
            SellContext = InventoryScript.instance.actionMenu;
            dropInventory = InventoryScript.instance.inventoryPanel;

            for (int i = 0; i < chestObjects.Count; i++)
            {
                chestObjects[i].GetComponent<SlotObject>().Init();
            }
        }
    }

    public void FromChestToUI(GameObject selectedChest)
    {
        if (thisChest == selectedChest)
        {
            print(selectedChest);
            InventoryScript.instance.usedChest = thisChest;
            // If the chest has items, they move into the shared panel, and SetChildren sorts and
            // stacks them. The chest's own list is then cleared, and FromUIToChest refills it
            // later from the panel. An empty chest instead plays the empty sound after the open
            // sound.
            if (thisChest.GetComponent<ChestScript>().chestObjects.Count > 0)
            {
                for (int i = 0; i < chestObjects.Count; i++)
                {
                    chestObjects[i].transform.SetParent(objectsChestPanel.transform, false);
                    chestPanel.GetComponent<ChestScript>().chestObjects.Add(chestObjects[i]);
                }
                SetChildren();
                selectedChest.GetComponent<ChestScript>().chestObjects.Clear();
                Debug.Log("OBJECTS TO UI");
            }
            else
            {
                Debug.Log("EMPTYSOUND");
                StartCoroutine(ChestManager.instance.PLayEmptySound());
            }
            
        }


    }

    public void FromUIToChest()
    {
        if (InventoryScript.instance.usedChest != null)
        {
            

            if(objectsChestPanel.transform.childCount != 0)
            {
                
                int count = objectsChestPanel.transform.childCount;

                // Walks backwards since each SetParent takes a child out of the panel. As a
                // result, the chest's list gets the items in reverse panel order, which
                // SetChildren re-sorts by name on the next rebuild.
                for (int i = count-1; i >= 0; i--)
                {
                    
                    var go = objectsChestPanel.transform.GetChild(i).gameObject;
                    InventoryScript.instance.usedChest.GetComponent<ChestScript>().chestObjects.Add(go);
                    go.transform.SetParent(InventoryScript.instance.usedChest.transform, false);
                }
            }

            // Clearing usedChest makes any further call do nothing until a chest is opened again.
            InventoryScript.instance.usedChest = null;
            
        }
    }

    public void SetChildren(){



        thisChest = this.gameObject;

         if (chestObjects != null)
         {
            chestObjects.Clear();

             if (thisChest.GetComponent<ChestScript>().chestSort == ChestSort.ShopChest)
             {
                 Debug.Log(thisChest.GetComponent<ChestScript>().chestObjects.Count);
             }
            foreach (Transform child in objectsChestPanel.transform)
            {
                chestObjects.Add(child.gameObject);
            }
            // Sorted by object name, so the list order does not depend on the order in which items
            // were parented.
            chestObjects.Sort(delegate (GameObject i1, GameObject i2) {
                return i1.name.CompareTo(i2.name);
            });
            SetObjectsPosition();
         }
         
    }

    public void SetObjectsPosition()
    {

            // Items stack downward from the top. For example, heights 50 and 60 with spacing 10
            // place them at y 0 and -60, and the panel ends 140 tall.
            objectHeight = 0;

            for (int i = 0; i < chestObjects.Count; i++)
            {
                chestObjects[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -objectHeight);

                objectHeight += chestObjects[i].GetComponent<RectTransform>().rect.height + spacingHeight;

                // The laid-out position is stored on the slot as lastpos.
                chestObjects[i].GetComponent<SlotObject>().lastpos = chestObjects[i].GetComponent<RectTransform>().anchoredPosition;

                objectsChestPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(objectsChestPanel.GetComponent<RectTransform>().sizeDelta.x, (objectHeight + spacingHeight));


            }

    }




}
