/*
 * Copies a pack's price, its reward and its GameObject name into three UI Text fields once, at
 * Start. Later changes to the values don't reach the texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyPackScript : MonoBehaviour {
    #region Variables

    public float price;
    public int reward;

    public Text priceText;
    public Text rewardText;
    public Text packName;

    #endregion

    private void Start() {
        this.priceText.text = this.price.ToString();
        this.rewardText.text = this.reward.ToString();
        this.packName.text = this.name;
    }
}
