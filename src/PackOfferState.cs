/*
 * Picks which offer panels show at Start, using an OfferState stored in PlayerPrefs. Empty and
 * NoDiscount hide the discount panels, Discount hides the regular ones, and Reset hides the
 * discount panels and stores 0 under the key.
 */
using UnityEngine;

public class PackOfferState : MonoBehaviour {
    private OfferState mystate;

    public GameObject OfferOne;
    public GameObject OfferOneDiscount;

    public GameObject OfferTwo;
    public GameObject OfferTwoDiscount;

    private bool firstStart;


    // Use this for initialization
    private void Start() {
        if (PlayerPrefs.HasKey("OfferState")) {
            Debug.Log("GET INT");
            // Without the saved key, mystate keeps the enum's zero value. When the key exists, the
            // fallback argument is never used.
            this.mystate = (OfferState) PlayerPrefs.GetInt("OfferState", (int) this.mystate);
        }


        switch (this.mystate) {
            case OfferState.Empty:
                this.NoNewOffers();
                break;
            case OfferState.NoDiscount:
                this.NoNewOffers();
                break;
            case OfferState.Discount:
                this.SetDiscount();
                break;
            case OfferState.Reset:
                this.Reset();
                break;
            default:
                break;
        }
    }

    private void NoNewOffers() {
        this.OfferOneDiscount.SetActive(false);
        this.OfferTwoDiscount.SetActive(false);
    }

    private void SetDiscount() {
        this.OfferOne.SetActive(false);
        this.OfferTwo.SetActive(false);
    }

    private void Reset() {
        this.OfferOneDiscount.SetActive(false);
        this.OfferTwoDiscount.SetActive(false);
        // The next Start casts this stored 0 back to an OfferState.
        PlayerPrefs.SetInt("OfferState", 0);
    }
}
