/*
 * Holds the items placed in a sell area together with their label objects. Discarding refunds
 * them: items tagged "Resource" and named Food, Water or Batteries add one to the matching
 * ProgressStats counter, while other items are reactivated and moved back under the chest panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopSellHolder : MonoBehaviour
{

	public List<GameObject> sellItems = new List<GameObject>();
	public List<GameObject> sellTexts = new List<GameObject>();
	public ProgressStats progress;
	public GameObject cancelBut;
	public GameObject sellBut;
	public GameObject objectsChestPanel;
	public Text totalWorth;

	// Use this for initialization
	void Start ()
	{
		totalWorth.text = 0.ToString();		
	}

	public void disCardSlots ()
	{
		totalWorth.text = 0.ToString();

		for (int t = 0; t < sellItems.Count; t++) {

			if (sellItems [t].tag == "Resource") {
				if (sellItems [t].name == "Food") {
					progress.Food++;
				} else if (sellItems [t].name == "Water") {
					progress.Water++;
				} else if (sellItems [t].name == "Batteries") {
					progress.Batteries++;
				}

			} else {
				sellItems [t].SetActive (true);
				sellItems [t].transform.SetParent (objectsChestPanel.transform);
			}

			// sellTexts is indexed by the same t, so it needs at least as many entries as
			// sellItems. Only the label is destroyed, never the item itself.
			Destroy (sellTexts [t]);
		}

		sellItems.Clear ();
		sellTexts.Clear ();
	}

}
