/*
 * Sells weapon packs for hard currency or hands them to in-app purchase. A UI calls HardCurPrice
 * and WhichPayment first to store the price and pack number, and HardCurrency or Money then read
 * those fields. On a hard-currency sale the price comes off the global profile, the pack's prefabs
 * are cloned into the dealer's chest, and dealer and profile are saved before an analytics event
 * goes out.
 */
using UnityEngine;

public class ChoosePackScript : MonoBehaviour {

    public GameObject popupPanel;

    /// <summary>
    /// Pack id set by WhichPayment; HardCurrency maps 0 and 15 to the third-skin set, 1 and 16 to
    /// pack two and 2 to pack three, while Money forwards it unchanged.
    /// </summary>
    int packNumber;
    /// <summary>
    /// Set by HardCurPrice; it stays 0 until then.
    /// </summary>
    int hardCurPrice;

    public void HardCurPrice(int number)
    {
        hardCurPrice = number;
    }


    /// <summary>
    /// Remembers the chosen pack and opens the popup where the player picks a payment method.
    /// </summary>
    public void WhichPayment(int number)
    {
        packNumber = number;
        popupPanel.SetActive(true);
    }

    public void HardCurrency()
    {
        Debug.Log(packNumber);
        Debug.Log(hardCurPrice);

        // The check uses >=, so an exact balance buys the pack: HardCash 15 at price 15 leaves 0.
        if (GlobalGameManager.PProfile.HardCash >= hardCurPrice)
        {            
            // Cash is deducted and the dealer's label refreshed before any weapons are granted;
            // the profile is written to disk later, inside the matching pack branch.
            GlobalGameManager.PProfile.HardCash -= hardCurPrice;
            WeaponDealer.instance.hardCur.text = GlobalGameManager.PProfile.HardCash.ToString();

            if (packNumber == 0)
            {
                Debug.Log("Baught1");
                // Each prefab is cloned and parented under the chest with worldPositionStays
                // false, so it takes the chest's local layout, then initialised as a slot.
                var weaponsList = new System.Collections.Generic.List<GameObject>();
                weaponsList = WeaponManager.instance.AllThirdSkinWeapons();

                for (int i = 0; i < weaponsList.Count; i++)
                {
                    GameObject temp = Instantiate(weaponsList[i]);
                    temp.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
                    temp.GetComponent<SlotObject>().Init();
                }
                WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound);
                // Saving the dealer after adding the clones stores the new chest contents, and the
                // profile save then persists the reduced HardCash.
                WeaponDealer.instance.Save();
                Data.SavePlayerProfile(GlobalGameManager.PProfile);
                Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 1");
            }
            else if (packNumber == 15)
            {
                Debug.Log("Baught4");
                var weaponsList = new System.Collections.Generic.List<GameObject>();
                weaponsList = WeaponManager.instance.AllThirdSkinWeapons();

                for (int i = 0; i < weaponsList.Count; i++)
                {
                    GameObject temp = Instantiate(weaponsList[i]);
                    temp.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
                    temp.GetComponent<SlotObject>().Init();
                }
                WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound);
                WeaponDealer.instance.Save();
                Data.SavePlayerProfile(GlobalGameManager.PProfile);
                Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 4");
                // Packs 15 and 16 also reset the OfferState preference to 0.
                PlayerPrefs.SetInt("OfferState", 0);
            }
            else if(packNumber == 1)
            {
                var weaponsList = new System.Collections.Generic.List<GameObject>();
                weaponsList = WeaponManager.instance.WeaponPackTwo();

                for (int i = 0; i < weaponsList.Count; i++)
                {
                    GameObject temp = Instantiate(weaponsList[i]);
                    temp.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
                    temp.GetComponent<SlotObject>().Init();
                }
                WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound);
                WeaponDealer.instance.Save();
                Data.SavePlayerProfile(GlobalGameManager.PProfile);
                Debug.Log("Baught2");
                Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 2");
            }
            else if (packNumber == 16)
            {
                var weaponsList = new System.Collections.Generic.List<GameObject>();
                weaponsList = WeaponManager.instance.WeaponPackTwo();

                for (int i = 0; i < weaponsList.Count; i++)
                {
                    GameObject temp = Instantiate(weaponsList[i]);
                    temp.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
                    temp.GetComponent<SlotObject>().Init();
                }
                WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound);
                WeaponDealer.instance.Save();
                Data.SavePlayerProfile(GlobalGameManager.PProfile);
                Debug.Log("Baught5");
                Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 5");
                PlayerPrefs.SetInt("OfferState", 0);
            }
            else if(packNumber == 2)
            {
                var weaponsList = new System.Collections.Generic.List<GameObject>();
                weaponsList = WeaponManager.instance.WeaponPackThree();

                for (int i = 0; i < weaponsList.Count; i++)
                {
                    GameObject temp = Instantiate(weaponsList[i]);
                    temp.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
                    temp.GetComponent<SlotObject>().Init();
                }
                WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound);
                WeaponDealer.instance.Save();
                Data.SavePlayerProfile(GlobalGameManager.PProfile);
                Debug.Log("Baught3");
                Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 3");
            }
            // Hides this object only after a successful purchase; when cash is short the popup
            // stays open and only a log line is written.
            gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("Not enough Gears");
        }
    }

    public void Money()
    {
        // No hard currency is checked or deducted on this path.
        IAPHandler.instance.PurchaseItem(packNumber);
    }
}
