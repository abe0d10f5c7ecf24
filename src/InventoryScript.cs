/*
 * Runs a grid inventory on a Unity UI. It builds a row-major array of Cell records with one
 * instantiated cell graphic per slot, and highlights an item's footprint in green or red while the
 * item is dragged. On drop the item either snaps into free cells, returns to its last spot, or
 * goes back to the chest. The drag handlers share widthHeight and prefIndex: OnDrag calls
 * SetColor, which clears the previous highlight through DeleteGraphics and paints the new one, and
 * OnDrop ends by calling DeleteGraphics again to clear or commit that footprint. Each item's
 * SlotObject records its cells in slots and lastSlotsIndex, which DeleteSlots, ResetPos and
 * BackToChest release or restore. The same component fades the panel and slides the chest in on
 * enable, reverses both tweens to close, and loads either the base scene or a random raid level.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryScript : MonoBehaviour, IDragDrop
{
    /// <summary>
    /// Cell records in row-major order. Entry i matches cellGraphics[i] and has cellNumber i, so a
    /// footprint walk can index both arrays with the same number.
    /// </summary>
    private Cell[] cells;

    /// <summary>
    /// FillInventory fills this at runtime, and Cell.Selected reads it through the static instance
    /// to tint a cell's child Image.
    /// </summary>
    [System.NonSerialized]
    public GameObject[] cellGraphics;

    /// <summary>
    /// Items currently placed in the grid. OnDrag removes an item, and CheckItems adds it back
    /// while its Contains test keeps each item in the list once.
    /// </summary>
    public List<GameObject> inventoryItems = new List<GameObject>();

    public GameObject UIPanel;
    public GameObject inventoryPanel;
    public GameObject gridPanel;
    public GameObject objectsPanel;
    public GameObject panelScreen;
    public GameObject objectChestScreen;
    public GameObject closeButton;
    public GameObject CellPrefab;
    /// <summary>
    /// Set by the first Awake. Cell.Selected reaches the cell graphics through it.
    /// </summary>
    public static InventoryScript instance;

    public ChestScript chestScript;
    public GameObject chestPanel;
    public GameObject storedItems;
    public GameObject confirmButton;
    public GameObject usedChest;
    public GameObject interfacePanel;
    public GameObject lockPickPanel;

    public GameObject lockPickCloseBut;
    public GameObject cantScavange;
    public GameObject HouseAd;

    public Text diffText;
    public Text triesLeft;

    public AudioSource audioPlayer;
    public AudioClip dragItem;
    public AudioClip dropItem;

    public LockPickVideoAdd NewLockSystem;

    private UnityEngine.UI.GridLayoutGroup gridGroup;
    private Vector3 mousePos;
    public int InventoryWidth;
    public int InventoryHeight;
    private int lastLevel;
    private int NextLevel;
    /// <summary>
    /// Index of the top-left cell of the footprint SetColor last painted. DeleteGraphics starts its
    /// walk here to clear or commit that footprint.
    /// </summary>
    private int prefIndex;
    /// <summary>
    /// Side of one grid cell in canvas units. GetIndexPosition divides by it to turn a position
    /// into a column and row, and OnDrop multiplies by it to place an item, so cell (2, 1) sits at
    /// anchored (80, -40).
    /// </summary>
    private float cellWidth = 40;
    /// <summary>
    /// Offsets applied before the division in GetIndexPosition, so an item slightly left of or
    /// above a cell boundary still maps to that cell.
    /// </summary>
    private float margingX = 12.5f;
    private float margingY = -25;
    /// <summary>
    /// Columns (x) and rows (y) of the item being dragged or dropped, shared by SetColor,
    /// DeleteGraphics and OnDrop. OnDrop zeroes it at the end, so a later walk covers no cells.
    /// </summary>
    private Vector2 widthHeight;

    public GameObject actionMenu;
    public GameObject activeItemMenu;
    public GameObject lastSelected;
    public GameObject newItemItemPanel;
    public GameObject equipedWeap;

    /// <summary>
    /// When set, the next OnClose clears it and does nothing else.
    /// </summary>
    public bool firstOpen;
    public bool firstStart = true;
    public bool firstStartOffers = true;
    /// <summary>
    /// Limits the pick-up sound to one play per drag. OnDrop clears it.
    /// </summary>
    private bool pickedUp;

    private int number = 1;

    /// <summary>
    /// Built with auto-kill off, played forward to open and backwards to close.
    /// </summary>
    public Tween chestTweenOpen;
    public Tween inventoryTween;

    /// <summary>
    /// When false, the chest panel does not slide in and HouseAd shows instead. DisablePanel sets
    /// it back to true.
    /// </summary>
    [HideInInspector]public bool showItemList = true;
    /// <summary>
    /// DisablePanel checks and clears this to choose which tween carries the close callback.
    /// </summary>
    public bool tweenPaused;

    /// <summary>
    /// Row and column counters for FillInventory's row-major numbering.
    /// </summary>
    private int arrayRow;
    private int columnNumber;

    /// <summary>
    /// Set by Dead and consumed by LoadBase, which then clears it.
    /// </summary>
    private bool isDead;

    /// <summary>
    /// Raised by OnClose just before the UI root is deactivated.
    /// </summary>
    public static event System.Action OnInventoryClosed;

    private void OnEnable()
    {
        // In the base scene the chest is pointed at the weapon dealer's storage and shop screen
        // before the panel opens.
        if (Application.loadedLevelName == "powergen")
        {
            if (storedItems == null)
            {
                storedItems = WeaponDealer.instance.storedItems;
                chestPanel.GetComponent<ChestScript>().chestSort = ChestSort.MainChest;
            }

            chestScript.shopChest = WeaponDealer.instance.chestScreen;
            chestScript.ShopChestToMain();
            chestScript.SetChildren();
        }

        // The tweens are built once, so they outlive completion and can be restarted or reversed
        // on later opens. The chest slide target is 220 units left of the panel's local position
        // at the moment the tween is first made.
        if (inventoryTween == null)
        {
            inventoryTween = interfacePanel.transform.GetComponent<CanvasGroup>().DOFade(1, .2f).SetEase(Ease.Linear).SetAutoKill(false);
        }

        if (chestTweenOpen == null)
        {
            chestTweenOpen = chestPanel.transform.GetComponent<RectTransform>().DOLocalMove(chestPanel.transform.GetComponent<RectTransform>().localPosition - new Vector3(220, 0), .2f).SetEase(Ease.Linear).SetAutoKill(false);
        }

        // Clear any completion or rewind callback from an earlier use before replaying, so a close
        // calls OnClose once.
        inventoryTween.OnComplete(null);
        inventoryTween.OnRewind(null);
        inventoryTween.Restart(true);

        chestTweenOpen.OnComplete(null);
        chestTweenOpen.OnRewind(null);

        // With the list hidden, the chest tween is not replayed, so DisablePanel closes through a
        // direct OnClose call instead.
        if (showItemList)
        {
            HouseAd.SetActive(false);
            chestTweenOpen.Restart(true);
        }
        else
        {
            HouseAd.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the close by reversing the open tweens and arranging for OnClose to run when a
    /// reversal ends.
    /// </summary>
    public void DisablePanel()
    {
        actionMenu.GetComponent<DropDownMenu>().Reset();

        // When paused, the chest snaps back at once and the fade's rewind triggers OnClose.
        // Otherwise both tweens play backwards and the chest's rewind triggers it.
        if (tweenPaused)
        {
            chestTweenOpen.Rewind(true);
            inventoryTween.PlayBackwards();
            inventoryTween.OnRewind(OnClose);
            tweenPaused = false;
        }
        else
        {
            inventoryTween.PlayBackwards();
            chestTweenOpen.PlayBackwards();
            chestTweenOpen.OnRewind(OnClose);
        }

        // No chest slide was played in this case, so OnClose is called here directly.
        if (!showItemList)
        {
            OnClose();
        }

        showItemList = true;
    }

    /// <summary>
    /// The first call after firstOpen is set is consumed. Later calls notify listeners and hide the
    /// whole UI root.
    /// </summary>
    private void OnClose()
    {
        if (firstOpen)
        {
            firstOpen = false;
        }
        else
        {
            if (OnInventoryClosed != null)
            {
                OnInventoryClosed();
            }

            transform.root.gameObject.SetActive(false);
        }
    }

    public void Dead()
    {
        isDead = true;
    }

    /// <summary>
    /// Returns to the base scene. After a death every carried item is destroyed and the list
    /// emptied; otherwise the stored raid save is deleted. The root is activated first, and isDead
    /// is cleared before the load.
    /// </summary>
    public void LoadBase()
    {
        actionMenu.GetComponent<DropDownMenu>().Reset();

        inventoryPanel.transform.root.gameObject.SetActive(true);

        if (isDead)
        {
            foreach (GameObject item in inventoryItems)
            {
                Destroy(item);
            }

            inventoryItems.Clear();
        }
        else
        {
            Data.DeleteData("ScavangeSave");
        }

        isDead = false;
        LoadingScreen.Instance.Load("powergen");
    }

    /// <summary>
    /// The first instance becomes the static instance and keeps its root alive across scene loads.
    /// The interface starts fully transparent, so the fade in OnEnable brings it in.
    /// </summary>
    public void Awake()
    {
        print("Awake");

        if (instance == null)
        {
            DontDestroyOnLoad(transform.root.gameObject);
            instance = this;
        }
        
        interfacePanel.GetComponent<CanvasGroup>().alpha = 0;
    }

    /// <summary>
    /// Destroys every cell graphic and leaves both arrays empty, so FillInventory can rebuild the
    /// grid at a new size. Both arrays stay untouched while cellGraphics is null.
    /// </summary>
    public void DestroySlots()
    {
        if (cellGraphics != null)
        {
            for (int i = cellGraphics.Length - 1; i >= 0; i--)
            {
                Destroy(cellGraphics[i]);
            }

            cells = new Cell[0];
            cellGraphics = new GameObject[0];
        }
    }

    /// <summary>
    /// Builds InventoryWidth × InventoryHeight cells in row-major order; with width 3, cell 4 gets
    /// indexPosition (1, 1). columnNumber wraps to 0 at each row end, so after a full fill it is
    /// back at 0 for the next rebuild.
    /// </summary>
    public void FillInventory()
    {
        cells = new Cell[InventoryHeight * InventoryWidth];
        cellGraphics = new GameObject[InventoryHeight * InventoryWidth];
        // A rebuilt grid numbers its rows from the top again.
        arrayRow = 0;

        for (int i = 0; i < cells.Length; i++)
        {
            cells[i] = new Cell();
            cells[i].indexPosition = new Vector2(columnNumber, arrayRow);

            cells[i].cellNumber = i;
            columnNumber++;

            if (columnNumber == InventoryWidth)
            {
                columnNumber = 0;
                arrayRow++;
            }

            // Parented without keeping world position. The grid layout, set below to
            // InventoryWidth fixed columns, then lays the graphics out in the same row-major order
            // as the cells.
            cellGraphics[i] = Instantiate(CellPrefab);
            cellGraphics[i].transform.SetParent(gridPanel.transform, false);
        }

        gridGroup = gridPanel.GetComponent<GridLayoutGroup>();
        gridGroup.constraint = UnityEngine.UI.GridLayoutGroup.Constraint.FixedColumnCount;
        gridGroup.constraintCount = InventoryWidth;
    }

    /// <summary>
    /// Caches the pointer position each physics step so OnDrag can place the dragged item. The z
    /// value stays 0.
    /// </summary>
    void FixedUpdate()
    {
        mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
    }

    /// <summary>
    /// Runs while an item is dragged. It takes the item out of the carried list, frees the cells it
    /// held, moves it under objectsPanel at the pointer, and repaints the footprint highlight
    /// beneath it.
    /// </summary>
    public void OnDrag(GameObject thisItem)
    {
        if (inventoryItems.Contains(thisItem))
        {
            inventoryItems.Remove(thisItem);
        }

        actionMenu.GetComponent<DropDownMenu>().canOpenActionMenu = false;
        thisItem.GetComponent<SlotObject>().EnableContextMenu = false;
        thisItem.GetComponent<SlotObject>().outLine.SetActive(false);

        if (!pickedUp)
        {
            audioPlayer.PlayOneShot(dragItem);
            pickedUp = true;
        }

        // If the item's action menu is open, the menu and the item are put back under the menu's
        // last panel before the menu is hidden.
        if (activeItemMenu.activeSelf)
        {
            actionMenu.transform.parent.transform.SetParent(actionMenu.GetComponent<DropDownMenu>().lastPanel.transform);
            actionMenu.transform.SetParent(activeItemMenu.transform);
            thisItem.transform.SetParent(actionMenu.GetComponent<DropDownMenu>().lastPanel.transform);
            activeItemMenu.SetActive(false);
        }

        // Frees the held cells but keeps lastSlotsIndex, which a refused drop uses to restore the
        // old place.
        DeleteSlots(thisItem);

        thisItem.transform.SetParent(objectsPanel.transform);
        thisItem.transform.position = mousePos;
        // Shifts the item left by half its width and up by half its height from the pointer.
        thisItem.transform.position += new Vector3(-thisItem.GetComponent<RectTransform>().rect.width / 2, thisItem.GetComponent<RectTransform>().rect.height / 2);

        GridLayoutGroup glo = gridPanel.GetComponent<GridLayoutGroup>();
        widthHeight = thisItem.transform.GetComponent<SlotObject>().slotsNeeded;
        Vector2 position = GetIndexPosition(thisItem, glo);
        SetColor(position, thisItem);
    }

    /// <summary>
    /// Clears the previous highlight, then marks each cell of the footprint whose top-left is at
    /// position as selected. Cell.Selected shows it green if free and red if used. A negative
    /// coordinate, or one beyond the width or height, paints nothing and leaves prefIndex
    /// unchanged.
    /// </summary>
    private void SetColor(Vector2 position, GameObject thisItem)
    {
        DeleteGraphics(0, thisItem);

        if (position.y < 0 || position.x < 0 || position.x > InventoryWidth || position.y > InventoryHeight)
        {
            return;
        }

        int startIndex = Mathf.FloorToInt(InventoryWidth * position.y + position.x);
        int row = 0;
        int times = 1;

        // The walk visits w*h cells, and after each footprint row it jumps by InventoryWidth - w
        // to the next grid row. With width 6, a 2×3 item at 8 covers cells 8, 9, 14, 15, 20 and
        // 21.
        for (int i = 0; i < widthHeight.x * widthHeight.y; i++)
        {
            if (startIndex + i + row < cells.Length)
            {
                cells[startIndex + i + row].isSelected = true;
                cells[startIndex + i + row].Selected(cellGraphics[startIndex + i + row]);

                if (i == (widthHeight.x * times) - 1)
                {
                    row += InventoryWidth - (int)widthHeight.x;
                    times++;
                }

                // startIndex minus y*InventoryWidth is the column. If the footprint would pass the
                // right edge (width 6 and w 2 means column 5 or more), only its first cell is
                // marked.
                if (startIndex - (position.y * InventoryWidth) >= InventoryWidth - widthHeight.x + 1)
                {
                    break;
                }
            }
        }
        prefIndex = startIndex;
    }

    /// <summary>
    /// Releases each cell listed in the item's slots, hides its overlay Image and empties slots. A
    /// null list leaves everything as is.
    /// </summary>
    private void DeleteSlots(GameObject thisItem)
    {
        if (thisItem.GetComponent<SlotObject>().slots != null)
        {
            for (int i = 0; i < thisItem.transform.GetComponent<SlotObject>().slots.Count; i++)
            {
                cells[thisItem.GetComponent<SlotObject>().slots[i]].IsUsed = false;
                cellGraphics[thisItem.GetComponent<SlotObject>().slots[i]].transform.FindChild("Image").gameObject.SetActive(false);
            }
            thisItem.GetComponent<SlotObject>().slots.Clear();
        }
    }

    /// <summary>
    /// Walks the footprint SetColor last painted, from prefIndex with widthHeight and the same
    /// stepping, and unselects each cell. With slotUsed 1 it also claims the cells: it marks them
    /// used, shows their overlay and records each cell number in both lastSlotsIndex and slots.
    /// </summary>
    private void DeleteGraphics(int slotUsed, GameObject thisItem)
    {
        int row = 0;
        int times = 1;
        for (int i = 0; i < widthHeight.x * widthHeight.y; i++)
        {
            if (prefIndex + i + row < cells.Length)
            {
                cells[prefIndex + i + row].isSelected = false;
                cells[prefIndex + i + row].Selected(cellGraphics[prefIndex + i + row]);

                if (slotUsed == 1)
                {
                    cells[prefIndex + i + row].IsUsed = true;
                    cellGraphics[prefIndex + i + row].transform.FindChild("Image").gameObject.SetActive(true);
                    thisItem.GetComponent<SlotObject>().lastSlotsIndex.Add(cells[prefIndex + i + row].cellNumber);
                    thisItem.GetComponent<SlotObject>().slots.Add(cells[prefIndex + i + row].cellNumber);
                }

                if (i == (widthHeight.x * times) - 1)
                {
                    row += InventoryWidth - (int)widthHeight.x;
                    times++;
                }
            }
        }
    }

    /// <summary>
    /// With used true, copies lastSlotsIndex back into slots and marks those cells used again,
    /// undoing DeleteSlots. With used false, frees the cells in lastSlotsIndex and leaves slots
    /// alone.
    /// </summary>
    public void ResetPos(GameObject thisItem, bool used)
    {
        if (used)
        {
            for (int i = 0; i < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; i++)
            {
                thisItem.GetComponent<SlotObject>().slots.Add(thisItem.GetComponent<SlotObject>().lastSlotsIndex[i]);
            }
        }

        for (int i = 0; i < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; i++)
        {
            cells[thisItem.GetComponent<SlotObject>().lastSlotsIndex[i]].IsUsed = used;
        }
    }

    public static event System.Action OnDropToIventory;

    /// <summary>
    /// Ends a drag and does nothing unless the inventory panel is active. The position is checked
    /// in order: footprint past the bottom, index before the first cell, outside the columns or
    /// rows, left of the grid, then cell by cell for used cells and right-edge overflow. A refusal
    /// snaps the item back and restores its old cells, or sends an item that came from the chest
    /// back there.
    /// </summary>
    public void OnDrop(GameObject thisItem)
    {
        if (!inventoryPanel.activeSelf) { return; }

        audioPlayer.PlayOneShot(dropItem);
        pickedUp = false;
        GridLayoutGroup glo = gridPanel.GetComponent<GridLayoutGroup>();

        Vector2 position = GetIndexPosition(thisItem, glo);
        widthHeight = thisItem.transform.GetComponent<SlotObject>().slotsNeeded;

        actionMenu.GetComponent<DropDownMenu>().canOpenActionMenu = true;
        thisItem.GetComponent<SlotObject>().outLine.SetActive(true);

        // Row-major index of the top-left cell; position (2, 1) on width 6 gives 8.
        int startIndex = (int)(InventoryWidth * position.y + position.x);
        int startRow = (int)position.y;
        int slotUsed = 0;
        int row = 0;
        int times = 1;

        DeleteGraphics(slotUsed, thisItem);

        // The last cell of the footprint is startIndex + (h - 1) * InventoryWidth + w - 1. With a width
        // of 6 and a 2x3 item at index 30, that is 30 + 12 + 2 = 44. Anything above cells.Length
        // would run past the grid.
        if (((startIndex + ((widthHeight.y - 1) * InventoryWidth)) + widthHeight.x) > cells.Length)
        {
            // Items already moved into the inventory, or any item when there is no chest, snap
            // back to lastpos with their old cells shown again. Items from the chest return to it
            // while the list is shown.
            if (thisItem.GetComponent<SlotObject>().isMoved || chestScript == null)
            {
                thisItem.GetComponent<RectTransform>().anchoredPosition = thisItem.GetComponent<SlotObject>().lastpos;
                CheckItems(thisItem);
                for (int i = 0; i < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; i++)
                {
                    cellGraphics[thisItem.GetComponent<SlotObject>().lastSlotsIndex[i]].transform.FindChild("Image").gameObject.SetActive(true);
                    thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                    thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                }
            }
            else
            {
                if (showItemList)
                {
                    BackToChest(thisItem);
                }
                else
                {
                    thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                }
            }
            ResetPos(thisItem, true);
            return;
        }
        else if (startIndex < 0)
        {
            if (thisItem.GetComponent<SlotObject>().isMoved || chestScript == null)
            {
                thisItem.GetComponent<RectTransform>().anchoredPosition = thisItem.GetComponent<SlotObject>().lastpos;

                CheckItems(thisItem);
                for (int i = 0; i < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; i++)
                {
                    cellGraphics[thisItem.GetComponent<SlotObject>().lastSlotsIndex[i]].transform.FindChild("Image").gameObject.SetActive(true);
                    thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                    thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                }
            }
            else
            {
                if (showItemList)
                {
                    BackToChest(thisItem);
                }
                else
                {
                    thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                }
            }
            ResetPos(thisItem, true);
            return;
        }
        else if (position.x > InventoryWidth - 1 || position.y < 0 || position.y > InventoryHeight - 1)
        {
            if (thisItem.GetComponent<SlotObject>().isMoved || chestScript == null)
            {
                thisItem.GetComponent<RectTransform>().anchoredPosition = thisItem.GetComponent<SlotObject>().lastpos;
                CheckItems(thisItem);
                for (int i = 0; i < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; i++)
                {
                    cellGraphics[thisItem.GetComponent<SlotObject>().lastSlotsIndex[i]].transform.FindChild("Image").gameObject.SetActive(true);
                    thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                    thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                }
            }
            else
            {
                if (showItemList)
                {
                    BackToChest(thisItem);
                }
                else
                {
                    thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                }
            }
            ResetPos(thisItem, true);
            return;
        }
        else if (position.x < 0)
        {
            if (chestScript != null && chestScript.chestPanel.activeSelf && showItemList)
            {
                BackToChest(thisItem);
            }
            else
            {
                thisItem.GetComponent<RectTransform>().anchoredPosition = thisItem.GetComponent<SlotObject>().lastpos;
                thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                CheckItems(thisItem);
                for (int i = 0; i < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; i++)
                {
                    cellGraphics[thisItem.GetComponent<SlotObject>().lastSlotsIndex[i]].transform.FindChild("Image").gameObject.SetActive(true);
                    thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                }
            }
            ResetPos(thisItem, true);

            if (!showItemList)
            {
                thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
            }
            return;
        }
        else
        {
            // Walks the footprint with the same stepping as SetColor. Each free cell snaps the
            // item to the grid position and sets slotUsed, and the first used cell undoes that.
            for (int i = 0; i < widthHeight.x * widthHeight.y; i++)
            {
                if (startIndex + i + row < cells.Length)
                {
                    if (cells[startIndex + i + row].IsUsed)
                    {
                        if (thisItem.GetComponent<SlotObject>().isMoved || chestScript == null)
                        {
                            thisItem.GetComponent<RectTransform>().anchoredPosition = thisItem.GetComponent<SlotObject>().lastpos;
                            thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                            CheckItems(thisItem);
                            for (int j = 0; j < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; j++)
                            {
                                cellGraphics[thisItem.GetComponent<SlotObject>().lastSlotsIndex[j]].transform.FindChild("Image").gameObject.SetActive(true);
                                thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                                thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                            }
                        }
                        else
                        {
                            if (showItemList)
                            {
                                BackToChest(thisItem);
                            }
                            else
                            {
                                thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                            }
                            chestScript.SetObjectsPosition();

                        }
                        slotUsed = 0;
                        if (thisItem.GetComponent<SlotObject>().lastSlotsIndex != null)
                        {
                            ResetPos(thisItem, true);
                        }
                        break;
                    }
                    else if (startIndex + widthHeight.x > InventoryWidth * (startRow + 1))
                    {
                        if (thisItem.GetComponent<SlotObject>().isMoved || chestScript == null)
                        {
                            thisItem.GetComponent<RectTransform>().anchoredPosition = thisItem.GetComponent<SlotObject>().lastpos;
                            thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                            CheckItems(thisItem);
                            for (int j = 0; j < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; j++)
                            {
                                thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
                                cellGraphics[thisItem.GetComponent<SlotObject>().lastSlotsIndex[j]].transform.FindChild("Image").gameObject.SetActive(true);
                                thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                            }
                        }
                        else
                        {
                            if (showItemList)
                            {
                                BackToChest(thisItem);
                            }
                            else
                            {
                                thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
                            }
                        }
                        ResetPos(thisItem, true);
                        break;
                    }
                    else
                    {
                        // Snaps to the top-left cell, so position (2, 1) gives anchored (80, -40).
                        // CheckItems runs for each cell, but its Contains test adds the item once.
                        thisItem.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x * cellWidth, -(position.y) * cellWidth);
                        CheckItems(thisItem);
                        thisItem.GetComponent<SlotObject>().EnableContextMenu = true;

                        slotUsed = 1;

                        if (i == (widthHeight.x * times) - 1)
                        {
                            row += InventoryWidth - (int)widthHeight.x;
                            times++;
                        }
                    }
                }
            }
            if (slotUsed == 1)
            {
                // Raised once per accepted drop.
                if (OnDropToIventory != null)
                {
                    OnDropToIventory();
                }
                // Frees the old cells and empties lastSlotsIndex before DeleteGraphics(1) below
                // claims the new ones, so cells shared by the old and new places end up used and
                // the list holds only the new cells.
                ResetPos(thisItem, false);

                thisItem.GetComponent<SlotObject>().lastSlotsIndex.Clear();
                if (chestScript != null)
                {
                    chestScript.SetChildren();
                }
                thisItem.GetComponent<SlotObject>().isMoved = true;
            }
            // Records where the item now rests, so the next refused drop returns it here.
            thisItem.GetComponent<SlotObject>().lastpos = thisItem.transform.GetComponent<RectTransform>().anchoredPosition;
            thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
        }

        // Clears the last highlight, or commits it when slotUsed is 1. It walks from prefIndex,
        // the footprint last painted during the drag.
        DeleteGraphics(slotUsed, thisItem);

        widthHeight = new Vector2();
    }

    public static event System.Action OnDropToChest;

    /// <summary>
    /// Returns an item from the grid to the chest screen: it hides the overlay of the item's
    /// recorded cells, reparents it, marks it not moved and drops it from the carried list. Remove
    /// before Add keeps the chest list free of duplicates and puts the item last. With setPos false
    /// the chest objects are not re-laid, and OnDropToChest is raised at the end.
    /// </summary>
    public void BackToChest(GameObject thisItem, bool setPos = true)
    {
        for (int i = 0; i < thisItem.GetComponent<SlotObject>().lastSlotsIndex.Count; i++)
        {
            cellGraphics[thisItem.GetComponent<SlotObject>().lastSlotsIndex[i]].transform.FindChild("Image").gameObject.SetActive(false);
            thisItem.GetComponent<SlotObject>().EnableContextMenu = true;
        }

        thisItem.transform.SetParent(objectChestScreen.transform);
        thisItem.GetComponent<SlotObject>().EnableContextMenu = false;
        thisItem.GetComponent<SlotObject>().isMoved = false;
        chestScript.chestObjects.Remove(thisItem);
        chestScript.chestObjects.Add(thisItem);
        inventoryItems.Remove(thisItem);
        thisItem.GetComponent<SlotObject>().outLine.SetActive(true);
        thisItem.GetComponent<SlotObject>().lastSlotsIndex.Clear();
        if (setPos)
        {
            chestScript.SetObjectsPosition();
        }
        ResetPos(thisItem, false);

        if (OnDropToChest != null)
        {
            OnDropToChest();
        }
    }

    /// <summary>
    /// Converts the anchored position to a grid column and row as x = floor((ax + 12.5) / 40) and y
    /// = floor((-ay + 25) / 40). Anchored (70, -50) gives column 2, row 1, and points left of or
    /// above the grid give negative values.
    /// </summary>
    private Vector2 GetIndexPosition(GameObject thisItem, GridLayoutGroup glo)
    {
        int x = Mathf.FloorToInt(((thisItem.transform as RectTransform).anchoredPosition.x + margingX) / cellWidth);
        int y = Mathf.FloorToInt((-(thisItem.transform as RectTransform).anchoredPosition.y - margingY) / cellWidth);

        return new Vector2(x, y);
    }

    /// <summary>
    /// Frees and hides every cell in the item's lastSlotsIndex, keeping the list itself.
    /// </summary>
    public void DiscardSlots(GameObject activeItem)
    {
        for (int i = 0; i < activeItem.GetComponent<SlotObject>().lastSlotsIndex.Count; i++)
        {
            cells[activeItem.GetComponent<SlotObject>().lastSlotsIndex[i]].IsUsed = false;
            cellGraphics[activeItem.GetComponent<SlotObject>().lastSlotsIndex[i]].transform.FindChild("Image").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds the item to the carried list unless it is already there.
    /// </summary>
    public void CheckItems(GameObject thisItem)
    {
        if (!inventoryItems.Contains(thisItem))
        {
            inventoryItems.Add(thisItem);
            // An item found in the raid counts, with its XP, the first time it is carried.
            SlotObject slot = thisItem.GetComponent<SlotObject>();
            if (slot.newItem && !slot.isFound)
            {
                slot.isFound = true;
                StatsManager.Instance.ItemsFound++;
                XP.Instance.AddExp(StatsManager.Instance.XPItem);
            }
        }
    }

    /// <summary>
    /// Starts a raid when at least one carried item is tagged Weapon. The chest contents move under
    /// storedItems, the dealer saves, both panels reverse, and NewLevel runs once the chest slide
    /// has rewound. With no carried items, or no Weapon tag up to the last entry, the cantScavange
    /// notice shows.
    /// </summary>
    public void LoadScavange()
    {
        if (inventoryItems.Count != 0)
        {
            for (int i = 0; i < inventoryItems.Count; i++)
            {
                if (inventoryItems[i].tag == "Weapon")
                {
                    for (int y = 0; y < chestScript.chestObjects.Count; y++)
                    {
                        chestScript.chestObjects[y].transform.SetParent(storedItems.transform);
                    }

                    WeaponDealer.instance.Save();
                    chestScript.SetChildren();

                    confirmButton.SetActive(false);
                    chestTweenOpen.PlayBackwards();
                    inventoryTween.PlayBackwards();
                    chestTweenOpen.OnRewind(NewLevel);
                    break;
                }
                else
                {
                    if (i == inventoryItems.Count - 1 && inventoryItems[i].tag != "Weapon")
                    {
                        cantScavange.SetActive(true);
                    }
                }
            }
        }
        else
        {
            cantScavange.SetActive(true);
        }
    }

    public void PlayCloseSound()
    {
        WeaponDealer.instance.PlayBackSound();
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so the pick lies from 2 to levelCount - 2;
    /// with 6 levels it is 2, 3 or 4. A repeat of the previous level draws again, and since
    /// lastLevel starts at 0 the first pick is accepted.
    /// </summary>
    void NewLevel()
    {
        NextLevel = UnityEngine.Random.Range(2,  UnityEngine.Application.levelCount - 1);

        if (NextLevel == lastLevel)
        {
            NewLevel();
        }
        else
        {
            lastLevel = NextLevel;
            LoadingScreen.Instance.Load(NextLevel);
            chestScript.chestSort = ChestSort.ScavangeChest;
        }
    }

}

/// <summary>
/// One grid slot: its row-major number, its (column, row) position, whether an item holds it and
/// whether the current drag footprint covers it.
/// </summary>
[Serializable]
public class Cell
{
    public int cellNumber;
    public bool IsUsed;
    public Vector2 indexPosition;
    public bool isSelected;

    /// <summary>
    /// Tints the slot graphic and its child Image: green for a covered free cell, red for a covered
    /// used cell and white when not covered. The child is found through the static instance by
    /// cellNumber, which matches the passed graphic when InventoryScript makes the call.
    /// </summary>
    public void Selected(GameObject cellObject)
    {
        if (isSelected)
        {
            if (IsUsed)
            {
                cellObject.GetComponent<Image>().color = UnityEngine.Color.red;
                InventoryScript.instance.cellGraphics[cellNumber].transform.FindChild("Image").GetComponent<Image>().color = UnityEngine.Color.red;
            }
            else
            {
                cellObject.GetComponent<Image>().color = UnityEngine.Color.green;
                InventoryScript.instance.cellGraphics[cellNumber].transform.FindChild("Image").GetComponent<Image>().color = UnityEngine.Color.green;
            }
        }
        else
        {
            cellObject.GetComponent<Image>().color = UnityEngine.Color.white;
            InventoryScript.instance.cellGraphics[cellNumber].transform.FindChild("Image").GetComponent<Image>().color = UnityEngine.Color.white;
        }
    }
}
