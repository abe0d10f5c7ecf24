/*
 * Connects in-app purchasing to the game. On start it subscribes handlers to the Unibill events,
 * initialises the biller, caches the purchasable items and builds a table from money-pack product
 * ids to cash amounts. PurchaseItem starts a purchase by index into that cached array, and when
 * the store reports completion, onPurchased grants the matching weapon pack or cash. Weapon packs
 * are instantiated into WeaponDealer's main chest and saved with the player profile, while cash
 * packs add to the profile's HardCash and refresh the displayed total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Unibill;

public class IAPHandler : MonoBehaviour {

	/// <summary>
	/// Set in Awake; if several handlers exist, the one that awoke last holds it.
	/// </summary>
	public static IAPHandler instance;
	/// <summary>
	/// Filled in Start right after Initialise; PurchaseItem indexes into it, so purchases must come
	/// after Start and use an index inside the array.
	/// </summary>
	PurchasableItem[] items;
	int PurchasedItem;
	public GameObject buyPanel;
	/// <summary>
	/// Maps a money-pack product id to the HardCash amount that onPurchased adds for it.
	/// </summary>
	Dictionary<string, int> moneypacks = new Dictionary<string, int>();
	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start () {
		// Handlers are attached before Initialise is called, so they are in place for any event it
		// raises.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.Initialise (null);
		items = Unibiller.AllPurchasableItems;

		// Add throws on a duplicate key, so each id may appear only once here; a purchased id not
		// in this table grants no cash.
		moneypacks.Add("com.vg.moneypack1", 100);
		moneypacks.Add("com.vg.moneypack2", 120);
		moneypacks.Add("com.vg.moneypack3", 200);
		moneypacks.Add("com.vg.moneypack4", 240);
		moneypacks.Add("com.vg.moneypack5", 480);
		moneypacks.Add("com.vg.moneypack6", 530);
		moneypacks.Add("com.vg.moneypack7", 750);
		moneypacks.Add("com.vg.moneypack8", 850);
		moneypacks.Add("com.vg.moneypack9", 1325);
		moneypacks.Add("com.vg.moneypack10", 1600);
		moneypacks.Add("com.vg.moneypack11", 2800);
		moneypacks.Add("com.vg.moneypack12", 10000);
	}

	void onDeferred(PurchasableItem item)
	{
		
	}
	
	/// <summary>
	/// Each product check is a separate if rather than else-if, so every block runs its own
	/// comparison against the purchased id.
	/// </summary>
	void onPurchased(PurchaseEvent e)
	{

		// Packs 1 and 4 grant the same weapons from AllThirdSkinWeapons; pack 4 also resets the
		// OfferState preference to 0.
		if(Unibiller.GetPurchasableItemById("com.vg.talspack1").Id == e.PurchasedItem.Id)
		{
			Debug.Log("Baught1");
			List<GameObject> newWeapons = new List<GameObject>();
			newWeapons = WeaponManager.instance.AllThirdSkinWeapons();
			for(int i = 0; i < newWeapons.Count; i++)
			{
				// Each prefab is copied and parented to the chest with worldPositionStays false,
				// so it takes the chest's local layout, and its SlotObject is initialised before
				// the dealer saves.
				GameObject op = Instantiate(newWeapons[i]);
				op.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
				op.GetComponent<SlotObject>().Init();
			}
			
			WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound, 1);
			WeaponDealer.instance.Save();
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 1", null, -1);
			buyPanel.SetActive(false);
		}
		if(Unibiller.GetPurchasableItemById("com.vg.talspack4").Id == e.PurchasedItem.Id)
		{
			Debug.Log("Baught4");
			List<GameObject> newWeapons = new List<GameObject>();
			newWeapons = WeaponManager.instance.AllThirdSkinWeapons();
			for(int i = 0; i < newWeapons.Count; i++)
			{
				GameObject op = Instantiate(newWeapons[i]);
				op.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
				op.GetComponent<SlotObject>().Init();
			}
			
			WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound, 1);
			WeaponDealer.instance.Save();
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 4", null, -1);
			PlayerPrefs.SetInt("OfferState", 0);
			buyPanel.SetActive(false);
		}
		// Packs 2 and 5 both grant WeaponPackTwo; only pack 5 resets OfferState.
		if(Unibiller.GetPurchasableItemById("com.vg.talspack2").Id == e.PurchasedItem.Id)
		{
			List<GameObject> newWeapons = new List<GameObject>();
			newWeapons = WeaponManager.instance.WeaponPackTwo();
			for(int i = 0; i < newWeapons.Count; i++)
			{
				GameObject op = Instantiate(newWeapons[i]);
				op.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
				op.GetComponent<SlotObject>().Init();
			}
			
			WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound, 1);
			WeaponDealer.instance.Save();
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			Debug.Log("Baught2");
			Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 2", null, -1);
			buyPanel.SetActive(false);
		}
		if(Unibiller.GetPurchasableItemById("com.vg.talspack5").Id == e.PurchasedItem.Id)
		{
			List<GameObject> newWeapons = new List<GameObject>();
			newWeapons = WeaponManager.instance.WeaponPackTwo();
			for(int i = 0; i < newWeapons.Count; i++)
			{
				GameObject op = Instantiate(newWeapons[i]);
				op.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
				op.GetComponent<SlotObject>().Init();
			}
			
			WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound, 1);
			WeaponDealer.instance.Save();
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			Debug.Log("Baught5");
			Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 5", null, -1);
			PlayerPrefs.SetInt("OfferState", 0);
			buyPanel.SetActive(false);
		}
		if(Unibiller.GetPurchasableItemById("com.vg.talspack3").Id == e.PurchasedItem.Id)
		{
			List<GameObject> newWeapons = new List<GameObject>();
			newWeapons = WeaponManager.instance.WeaponPackThree();
			for(int i = 0; i < newWeapons.Count; i++)
			{
				GameObject op = Instantiate(newWeapons[i]);
				op.transform.SetParent(WeaponDealer.instance.mainChest.transform, false);
				op.GetComponent<SlotObject>().Init();
			}
			
			WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound, 1);
			WeaponDealer.instance.Save();
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			Debug.Log("Baught3");
			Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtWeaponPack, "Pack 3", null, -1);
			buyPanel.SetActive(false);
		}


		// TryGetValue sets cashOwn to 0 when the id is not a money pack, so weapon-pack purchases
		// skip the cash block. Example: buying the third money pack adds 200, so a HardCash of 50
		// becomes 250, the label shows 250 and the profile is saved.
		int cashOwn = 0;
		moneypacks.TryGetValue(e.PurchasedItem.Id, out cashOwn);
		if(cashOwn > 0)
		{
			Debug.Log(cashOwn);
			GlobalGameManager.PProfile.HardCash = GlobalGameManager.PProfile.HardCash + cashOwn;
			WeaponDealer.instance.hardCur.text = GlobalGameManager.PProfile.HardCash.ToString();
			WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.buySound, 1);
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			Debug.Log("Added cash");
			Analytics.gua.sendEventHit(AnalyticsStrings.instance.baughtMoneyPack, e.PurchasedItem.Id, null, -1);
		}
	}

	/// <summary>
	/// Only starts the purchase of items[id]; the reward is granted later in onPurchased. An id
	/// outside the array throws.
	/// </summary>
	public void PurchaseItem(int id)
	{

		Unibiller.initiatePurchase(items[id], "");
		PurchasedItem = id;
	}

	void onFailed(PurchaseFailedEvent e)
	{
		
	}
	
	void onTransactionsRestored(bool restored)
	{
		
	}
	
	void onBillerReady(UnibillState state)
	{

	}

}
