/*
 * Builds a fixed grid of inventory cells and their UI tiles, colours the tiles to show how much of
 * the grid is unlocked, and shows the price of the next upgrade tier. Awake creates the cell data
 * and tiles from InventoryWidth and InventoryHeight, then SetColor paints them from upgradeBought.
 * OnEnable reads the same upgradeBought to pick the price and slide the price panel into place.
 * Tier 2 and above hides the purchase controls.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InventoryUpgrade : MonoBehaviour {

    private CellExample[] cells;
    public GameObject[] cellGraphics;
    public GameObject CellPrefab;   
    public GameObject gridPanel;
    GridLayoutGroup gridGroup;
    public int InventoryWidth;
    public int InventoryHeight;
    int arrayRow = 0;
    int columnNumber = 0;
    public int upgradeBought;
    public int price;
    /// <summary>
    /// Kept alive between enables with auto-kill off, so it can be replayed with Restart instead of
    /// being rebuilt.
    /// </summary>
    Tween upgradePanelTween;
    public Text priceText;
    public Text verifyText;
    public GameObject textPanel;
    public GameObject upgradeButton;
    public GameObject verifyPanel;
    float panelYPlace = 55f;

    public void OnEnable()
    {
        if (upgradeBought == 0)
        {
            price = 5000;
            priceText.text = price.ToString();
            verifyText.text = priceText.text;
            panelYPlace = 55f;
            if (upgradePanelTween == null)
            {
                upgradePanelTween = textPanel.transform.GetComponent<RectTransform>().DOAnchorPos(new Vector2(65f, -panelYPlace), .4f).SetEase(Ease.InSine).SetAutoKill(false);
            }
            // Clears any completion callback left from earlier use before replaying from the
            // start, delay included.
            upgradePanelTween.OnComplete(null);
            upgradePanelTween.Restart(true);
        }
        else if (upgradeBought == 1)
        {
            price = 10000;
            priceText.text = price.ToString();
            verifyText.text = priceText.text;
            // Tier 1 moves the button and panel to a lower spot, so the old tween, which targets y
            // -55, is replaced by one targeting y -160.
            upgradeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(235f, -160f);
            textPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(220f, -160f);
            panelYPlace = 160f;
            // The earlier tween is killed before the new one takes its place.
            if (upgradePanelTween != null)
            {
                upgradePanelTween.Kill();
            }
            upgradePanelTween = textPanel.transform.GetComponent<RectTransform>().DOAnchorPos(new Vector2(65f, -panelYPlace), .4f).SetEase(Ease.InSine).SetAutoKill(false);
            upgradePanelTween.OnComplete(null);
            upgradePanelTween.Restart(true);
        }
        else
        {
            upgradeButton.SetActive(false);
            textPanel.SetActive(false);
        }

    }

	void Awake () {
        // Cells are laid out row by row: with width 4, cell 5 gets indexPosition (1, 1) and cell 8
        // starts row 2.
        cells = new CellExample[InventoryHeight * InventoryWidth];       
        cellGraphics = new GameObject[InventoryHeight * InventoryWidth];
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i] = new CellExample();
            cells[i].indexPosition = new Vector2(columnNumber, arrayRow);           
            cells[i].cellNumber = i;
            columnNumber++;
            if(columnNumber == InventoryWidth)
            {
                columnNumber = 0;
                arrayRow++;
            }
            cellGraphics[i] = Instantiate(CellPrefab);
            cellGraphics[i].transform.SetParent(gridPanel.transform, false);
            
        }
        gridGroup = gridPanel.GetComponent<GridLayoutGroup>();
        // Fixing the column count to InventoryWidth makes the layout wrap tiles into the same rows
        // as indexPosition.
        gridGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        gridGroup.constraintCount = InventoryWidth;

        SetColor();
	}
    public void SetColor()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            if (upgradeBought == 0)
            {
                cellGraphics[i].GetComponent<Image>().color = Color.green;
                // Tier 0 unlocks the first half: with 20 cells, indices 10 to 19 turn red.
                if (i > (cells.Length / 2 - 1))
                {
                    cellGraphics[i].GetComponent<Image>().color = Color.red;
                }
            }
            else if (upgradeBought == 1)
            {
                cellGraphics[i].GetComponent<Image>().color = Color.green;
                // Tier 1 unlocks three quarters using integer division: 20 cells leave 15 to 19
                // red, and 10 cells leave 6 to 9 red.
                if (i > ((cells.Length / 4)*3-1))
                {
                    cellGraphics[i].GetComponent<Image>().color = Color.red;
                }
            }
            else if (upgradeBought == 2)
            {
                cellGraphics[i].GetComponent<Image>().color = Color.green;
            }
        }
    }
}

[System.Serializable]
public class CellExample
{
    public int cellNumber;
    public bool IsUsed;
    public Vector2 indexPosition;
    public bool isSelected;

}
