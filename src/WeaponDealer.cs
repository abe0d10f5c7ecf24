/*
 * Drives the weapon shop UI. It fades between the buy, menu, upgrade, resource, offer and chest
 * screens, shows a chosen weapon's stats and prices, charges soft or hard currency to place a
 * bought item in the chest, and sells two inventory-size upgrades. Screen changes go through
 * FadeManager and are guarded by inTransition; fromScreen records the screen last moved to. Chest
 * contents and inventory size persist through Save and Load in a MainCampSave stored under the
 * "WeaponsInChest" key. Other scripts reach this class through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponDealer : MonoBehaviour
{
	public GameObject buyScreen;
	public GameObject menuScreen;
	public GameObject UpgradeScreen;
	public GameObject resourceScreen;
	public GameObject verification;
	public GameObject chestScreen;
	public GameObject mainScreen;
	public GameObject mainChest;
	public GameObject MainSelectionCamera;
	public GameObject actionMenu;
	public GameObject buyVerificationPanel;
	public GameObject NotEnoughtPanel;
	public GameObject NewItemPanel;
	public GameObject NewItemItemPanel;
	public GameObject inventoryUpgrade;
	public GameObject offerScreen;
	public GameObject buyHardCur;
	public GameObject notEnoughGears;
	/// <summary>
	/// Set true before each fade; while it is true, the navigation methods return without acting.
	/// Within this class only CloseWeaponDealer sets it back to false.
	/// </summary>
	public bool	inTransition;
	public RectTransform ScrollBar;
	public RectTransform Slot;
	/// <summary>
	/// Set by SelectWeapon; BuyVerification, Buy and BuyItem read it, so a weapon must be selected
	/// before any of them runs.
	/// </summary>
	private Weapon curWeapon;
	/// <summary>
	/// 0 means soft currency with the scrap icon, 1 means hard currency with the gears icon. Buy
	/// sets it and BuyItem and NotEnough read it.
	/// </summary>
	public int wichValuta;
	public Text softCur;
	public Text hardCur;
	public Text boughtItem;
	public Image notEnoughValuta;
	public Text verificationPrice;
	public Image currencySort;
	public Image powerImage;
	public Image rangeImage;
	public Image clipImage;
	public Image reloadImg;
	public Sprite gearsIcon;
	public Sprite scrapIcon;
	public Text weaponName;
	public Text weaponPillsPrice;
	public Text weaponGearsPrice;
	public GameObject gearsButton;
	public GameObject dropDownMenu;
	public GameObject activeItemMenu;
	public GameObject objectsChestPanel;
	public GameObject inventoryPanel;
	public GameObject storedItems;
	public GameObject boughtPanel;
	/// <summary>
	/// OfferShortcut fades out from this screen.
	/// </summary>
	public GameObject fromScreen;
	public GameObject newOfferScreen;
	public AudioSource audioPlayer;
	public AudioClip buySound;
	public AudioClip backSound;
	[SerializeField]
	public MainCampSave mainCampSave;
	public TimeSpinner WaitTimer;
	public ProgressStats progressStats;
	/// <summary>
	/// Category index set by ShowWeaponUpgradeScreen; paired with a weaponID, it looks up sprites
	/// and stats in WeaponManager.
	/// </summary>
	public int itemClass;
	/// <summary>
	/// Start sets this to false, so the first OnEnable, which runs before Start, skips refreshing
	/// the currency labels.
	/// </summary>
	public bool firstTime = true;
	/// <summary>
	/// Mirrors PlayerPrefs "OfferState"; see the cycle in Awake.
	/// </summary>
	public int NewOffer;
	public static WeaponDealer instance;



	/// <summary>
	/// One shop category. Its weapons, in display order, map one-to-one onto WeaponSlots in
	/// ShowWeaponUpgradeScreen.
	/// </summary>
	[System.Serializable]
	public class WeaponCatagory
	{
		public string name;
		public List<Weapon> WeaponsInCategory = new List<Weapon> ();
		public GameObject NewContentImage;
	}

	[Header ("Weapon Catagories")]
	public List<WeaponCatagory> weaponCategories = new List<WeaponCatagory> ();
	[Header ("WeaponSlots")]
	public List<WeaponSlot> WeaponSlots = new List<WeaponSlot> ();

	private WeaponCatagory curCatagorie;

	public WeaponSlot curSlot;


	/// <summary>
	/// Runs after Awake. It finds ProgressStats on the GameManager-tagged object if one exists,
	/// takes chest references from InventoryScript and restores saved items. Then it either hides
	/// the inventory root or, on first open, shows the new-items panel.
	/// </summary>
	void Start ()
	{
		firstTime = false;

		if (GameObject.FindGameObjectWithTag ("GameManager")) {
			progressStats = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<ProgressStats> ();
		}

		inventoryPanel = InventoryScript.instance.inventoryPanel;

		chestScreen.GetComponent<ChestScript> ().mainSceneChest = InventoryScript.instance.chestPanel;
		mainChest = InventoryScript.instance.objectChestScreen;

		Load ();

		if (!InventoryScript.instance.firstOpen) {
			InventoryScript.instance.inventoryPanel.transform.root.gameObject.SetActive (false);
		} else {
			
			InventoryScript.instance.interfacePanel.SetActive (false);
			NewItemPanel.SetActive (true);
			NewItemPanel.GetComponent<NewItemsScript> ().ItemsToNewItemPanel ();
		}

		// The slots are rebuilt after Load so they use any InventoryHeight that Load restored. The
		// dealer then deactivates itself until it is opened.
		InventoryScript.instance.DestroySlots ();
		InventoryScript.instance.FillInventory ();

		gameObject.SetActive (false);
	}

	/// <summary>
	/// Sets the singleton, turns off every slot camera and the upgrade and resource screens, and
	/// advances the offer counter.
	/// </summary>
	void Awake ()
	{
		instance = this;

		for (int i = 0; i < WeaponSlots.Count; i++) {

			WeaponSlots [i].camera.gameObject.SetActive (false);
		}

		UpgradeScreen.SetActive (false);
		resourceScreen.SetActive (false);
		MainSelectionCamera.gameObject.SetActive (true);
		CheckNewContent ();

		fromScreen = buyScreen;

		NewOffer = PlayerPrefs.GetInt ("OfferState");

		// While the stored value is below 3 and firstStartOffers is set, the counter rises by one
		// per such start and is saved; reaching 2 shows newOfferScreen. For example, a stored 1
		// becomes 2 and the offer screen appears. A stored 3 resets to 0 and shows nothing.
		if (NewOffer < 3) {
			
			if (InventoryScript.instance.firstStartOffers) {
				
				NewOffer++;

				if (NewOffer == 2) {
					newOfferScreen.SetActive (true);
					PlayerPrefs.SetInt ("OfferState", NewOffer);
				}

				// Clearing the flag limits the increment to once until InventoryScript sets
				// firstStartOffers again.
				InventoryScript.instance.firstStartOffers = false;
				PlayerPrefs.SetInt ("OfferState", NewOffer);
			}

		} else if (NewOffer == 3) {
			
			NewOffer = 0;
			PlayerPrefs.SetInt ("OfferState", 0);
		}
	}

	void OnEnable ()
	{
		
		if (!firstTime) {
			softCur.text = progressStats.SoftCash.ToString ();
			hardCur.text = progressStats.HardCash.ToString ();
		}

	}

	/// <summary>
	/// Called after any change to SoftCash or HardCash, both here and from VideoRewardScript.
	/// </summary>
	public void UpdateCash ()
	{
		softCur.text = progressStats.SoftCash.ToString ();
		hardCur.text = progressStats.HardCash.ToString ();
	}

	public void PlayBuySound ()
	{
		audioPlayer.PlayOneShot (buySound);
	}

	public void PlayBackSound ()
	{		
		audioPlayer.PlayOneShot (backSound);
	}


	public void EnableInventory ()
	{
		inventoryPanel.transform.root.gameObject.SetActive (true);
		InventoryScript.instance.inventoryPanel.SetActive (true);
		InventoryScript.instance.chestPanel.SetActive (true);
		inventoryPanel.GetComponent<InventoryScript> ().confirmButton.SetActive (true);
	}

	/// <summary>
	/// Moves the main chest contents into the shop chest through ChestScript, then fades from the
	/// buy screen to the menu screen.
	/// </summary>
	public void BuyPanel ()
	{
		if (inTransition)
			return;

		inTransition = true;

		chestScreen.GetComponent<ChestScript> ().MainChestToShop ();

		fromScreen = menuScreen;

		FadeManager.instance.DoFade (buyScreen.GetComponent<CanvasGroup> (), menuScreen.GetComponent<CanvasGroup> ());
	}

	/// <summary>
	/// Does the same chest transfer as BuyPanel but lands on the chest screen, and re-enables the
	/// item action menu there.
	/// </summary>
	public void Sell ()
	{
		if (inTransition)
			return;

		inTransition = true;

		chestScreen.GetComponent<ChestScript> ().MainChestToShop ();

		actionMenu.GetComponent<DropDownMenu> ().canOpenActionMenu = true;

		fromScreen = chestScreen;

		FadeManager.instance.DoFade (buyScreen.GetComponent<CanvasGroup> (), chestScreen.GetComponent<CanvasGroup> ());
	}

	public void OfferShortcut ()

	{
		if (inTransition)
			return;

		inTransition = true;

		// Leaving the chest screen needs the same cleanup as GoBack's chest branch: the dropdown
		// returns under activeItemMenu and any pending sale is cancelled.
		if (chestScreen.activeSelf) {
			
			actionMenu.GetComponent<DropDownMenu> ().canOpenActionMenu = true;

			// When the dropdown's parent is not ActiveItemMenu, that parent object is put back
			// under objectsChestPanel before the dropdown is detached from it.
			if (dropDownMenu.transform.parent.name != "ActiveItemMenu") {
				dropDownMenu.transform.parent.transform.SetParent (objectsChestPanel.transform);

			}

			dropDownMenu.transform.SetParent (activeItemMenu.transform);
			activeItemMenu.SetActive (false);
			dropDownMenu.GetComponent<DropDownMenu> ().CancelSell ();
			CheckNewContent ();
		}

		if (fromScreen == buyScreen) {
			FadeManager.instance.DoFade (buyScreen.GetComponent<CanvasGroup> (), offerScreen.GetComponent<CanvasGroup> ());
		} else {
			FadeManager.instance.DoFade (fromScreen.GetComponent<CanvasGroup> (), offerScreen.GetComponent<CanvasGroup> ());
		}

		fromScreen = offerScreen;
	}


	//Verification + VirtualBuy
	public void BuyVerification ()
	{
		verification.SetActive (true);

		weaponGearsPrice.gameObject.SetActive (true);
		gearsButton.SetActive (true);

		weaponName.text = curWeapon.name;

		if (curWeapon.softWeaponPrice != 0) {
			weaponGearsPrice.text = curWeapon.softWeaponPrice.ToString ();
		} else {			
			weaponGearsPrice.gameObject.SetActive (false);
			gearsButton.SetActive (false);
		}

		weaponPillsPrice.text = curWeapon.hardWeaponPrice.ToString ();

	}

	/// <summary>
	/// Sets the currency the confirm panel is for and shows the matching price and icon. Any value
	/// other than 0 or 1 still opens the panel but leaves wichValuta and the display unchanged.
	/// </summary>
	public void Buy (int wichCurrency)
	{
		buyVerificationPanel.SetActive (true);

		if (wichCurrency == 0) {
			wichValuta = wichCurrency;
			verificationPrice.text = curWeapon.softWeaponPrice.ToString ();
			currencySort.sprite = scrapIcon;

		} else if (wichCurrency == 1) {
			wichValuta = wichCurrency;
			verificationPrice.text = curWeapon.hardWeaponPrice.ToString ();
			currencySort.sprite = gearsIcon;
		}
	}

	public void NotEnough ()
	{
		NotEnoughtPanel.SetActive (true);

		if (wichValuta == 0) {
			notEnoughValuta.sprite = scrapIcon;
		} else if (wichValuta == 1) {
			notEnoughValuta.sprite = gearsIcon;
		}
	}

	/// <summary>
	/// Both branches run the same steps with their own currency: check funds, instantiate the
	/// item's sprite prefab into mainChest, deduct, refresh labels, close both panels, init the
	/// slot, refresh the chest, then save. For example, SoftCash 500 with a price of 300 leaves
	/// 200; SoftCash 200 only shows the not-enough panel.
	/// </summary>
	public void BuyItem ()
	{
		if (wichValuta == 0) {

			if (progressStats.SoftCash >= curWeapon.softWeaponPrice) {

				GameObject weaponToChest = Instantiate (WeaponManager.instance.DecideSprite (itemClass, curWeapon.weaponID));
				// Passing false keeps the prefab's local layout inside the chest rather than its
				// world position.
				weaponToChest.transform.SetParent (mainChest.transform, false);

				progressStats.SoftCash -= curWeapon.softWeaponPrice;
				UpdateCash ();
				audioPlayer.PlayOneShot (buySound);

				Analytics.gua.sendEventHit (AnalyticsStrings.instance.weaponBaught, curWeapon.name);

				buyVerificationPanel.SetActive (false);
				verification.SetActive (false);

				weaponToChest.GetComponent<SlotObject> ().Init ();

				// The new item is parented to mainChest before Save, so Save's walk over
				// mainChest's children includes it.
				chestScreen.GetComponent<ChestScript> ().SetChildren ();

				print ("bought");

				Data.SavePlayerProfile (GlobalGameManager.PProfile);
				Save ();

				boughtPanel.SetActive (true);
				boughtItem.text = curWeapon.name;

			} else {
				NotEnough ();
			}

		} else if (wichValuta == 1) {

			if (progressStats.HardCash >= curWeapon.hardWeaponPrice) {

				GameObject weaponToChest = Instantiate (WeaponManager.instance.DecideSprite (itemClass, curWeapon.weaponID));
				weaponToChest.transform.SetParent (mainChest.transform, false);
                
				progressStats.HardCash -= curWeapon.hardWeaponPrice;
				UpdateCash ();
				audioPlayer.PlayOneShot (buySound);

				Analytics.gua.sendEventHit (AnalyticsStrings.instance.weaponBaught, curWeapon.name);

				buyVerificationPanel.SetActive (false);
				verification.SetActive (false);

				weaponToChest.GetComponent<SlotObject> ().Init ();

				chestScreen.GetComponent<ChestScript> ().SetChildren ();

				Data.SavePlayerProfile (GlobalGameManager.PProfile);
				Save ();

				boughtPanel.SetActive (true);
				boughtItem.text = curWeapon.name;

			} else {
				NotEnough ();
			}
		}
	}

	/// <summary>
	/// A two-step purchase tracked by upgradeBought. Going from 0 to 1 sets height 6; going from 1
	/// to 2 sets height 8 and hides the upgrade button; at 2 nothing happens. Both steps cost
	/// inventoryUpgradeScript.price in soft currency.
	/// </summary>
	public void UpgradeInventory ()
	{
		InventoryUpgrade inventoryUpgradeScript = inventoryUpgrade.GetComponent<InventoryUpgrade> ();

		if (inventoryUpgradeScript.upgradeBought == 0) {
			if (progressStats.SoftCash >= inventoryUpgradeScript.price) {


				// Before resizing, every inventory item goes back to the chest with its slot list
				// cleared, since the grid is destroyed and rebuilt below. The loop runs from the
				// end so it stays valid if BackToChest removes entries from inventoryItems.
				for (int i = InventoryScript.instance.inventoryItems.Count - 1; i >= 0; i--) {

					InventoryScript.instance.inventoryItems [i].GetComponent<SlotObject> ().slots.Clear ();
					InventoryScript.instance.BackToChest (InventoryScript.instance.inventoryItems [i], false);
				}

				InventoryScript.instance.chestScript.SetChildren ();

				progressStats.SoftCash -= inventoryUpgradeScript.price;
				UpdateCash ();

				inventoryUpgradeScript.upgradeBought = 1;

				inventoryUpgradeScript.SetColor ();

				inventoryUpgradeScript.OnEnable ();

				InventoryScript.instance.InventoryHeight = 6;

				InventoryScript.instance.DestroySlots ();
				InventoryScript.instance.FillInventory ();

				audioPlayer.PlayOneShot (buySound);
				Save ();
				Data.SavePlayerProfile (GlobalGameManager.PProfile);

				Analytics.gua.sendEventHit (AnalyticsStrings.instance.inventorySpace, "First Upgrade");

				inventoryUpgradeScript.verifyPanel.SetActive (false);


			} else {
				// Upgrades always cost soft currency, so the not-enough panel is forced to the
				// scrap icon.
				wichValuta = 0;
				NotEnough ();
			}
		} else if (inventoryUpgradeScript.upgradeBought == 1) {
			if (progressStats.SoftCash >= inventoryUpgradeScript.price) {

				for (int i = InventoryScript.instance.inventoryItems.Count - 1; i >= 0; i--) {

					InventoryScript.instance.inventoryItems [i].GetComponent<SlotObject> ().slots.Clear ();
					InventoryScript.instance.BackToChest (InventoryScript.instance.inventoryItems [i], false);
				}

				InventoryScript.instance.chestScript.SetChildren ();

				progressStats.SoftCash -= inventoryUpgradeScript.price;
				UpdateCash ();
				inventoryUpgradeScript.upgradeBought = 2;
				inventoryUpgradeScript.SetColor ();

				InventoryScript.instance.InventoryHeight = 8;

				InventoryScript.instance.DestroySlots ();
				InventoryScript.instance.FillInventory ();

				audioPlayer.PlayOneShot (buySound);
				Save ();
				Data.SavePlayerProfile (GlobalGameManager.PProfile);

				inventoryUpgradeScript.textPanel.SetActive (false);
				inventoryUpgradeScript.upgradeButton.SetActive (false);
				Analytics.gua.sendEventHit (AnalyticsStrings.instance.inventorySpace, "Second Upgrade");

				inventoryUpgradeScript.verifyPanel.SetActive (false);
			
			
			
			} else {
				wichValuta = 0;
				NotEnough ();
			}
		
		}
	
	}

	/// <summary>
	/// Opens category index. Each WeaponSlot up to the category size shows one weapon with its
	/// camera on, and the remaining slots are hidden.
	/// </summary>
	public void ShowWeaponUpgradeScreen (int index)
	{
		if (inTransition)
			return;

		inTransition = true;
		itemClass = index;

		curCatagorie = weaponCategories [index];

		int selectedWeaponSlot = 0;

		for (int i = 0; i < WeaponSlots.Count; i++) {
			if (i < curCatagorie.WeaponsInCategory.Count) {
				Weapon weapon = curCatagorie.WeaponsInCategory [i];
				WeaponSlots [i].gameObject.SetActive (true);
				WeaponSlots [i].camera.gameObject.SetActive (true);
				WeaponSlots [i].SetSlot (weapon);

				// The starting selection is the last unlocked weapon followed by a locked one, or
				// slot 0 if there is none. For example, flags T,T,F,F select 1, and T,F,T,F select
				// 2.
				if (weapon.Unlocked && i + 1 < curCatagorie.WeaponsInCategory.Count && !curCatagorie.WeaponsInCategory [i + 1].Unlocked) {
					selectedWeaponSlot = i;
				}

			} else {
				WeaponSlots [i].camera.gameObject.SetActive (false);
				WeaponSlots [i].gameObject.SetActive (false);
			}
		}

		SelectWeapon (selectedWeaponSlot);

		// The scroll content is as wide as the slot width times the weapon count; for example, 5
		// weapons at 200 units gives 1000.
		ScrollBar.sizeDelta = new Vector2 (Slot.sizeDelta.x * curCatagorie.WeaponsInCategory.Count, ScrollBar.sizeDelta.y);

		fromScreen = UpgradeScreen;

		FadeManager.instance.DoFade (menuScreen.GetComponent<CanvasGroup> (), UpgradeScreen.GetComponent<CanvasGroup> ());
    
	}

	public void InventorySpace ()
	{
		if (inTransition)
			return;

		inTransition = true;

		fromScreen = resourceScreen;

		FadeManager.instance.DoFade (menuScreen.GetComponent<CanvasGroup> (), resourceScreen.GetComponent<CanvasGroup> ());
	
	}

	public void NewOfferScreen ()
	{
		if (inTransition)
			return;

		inTransition = true;

		fromScreen = offerScreen;

		FadeManager.instance.DoFade (menuScreen.GetComponent<CanvasGroup> (), offerScreen.GetComponent<CanvasGroup> ());
	}

	


	/// <summary>
	/// Makes weapon index current: it moves the selection camera to the weapon's model, moves the
	/// slot highlight, fills four stat bars and refreshes the buy panel. The bars use
	/// WeaponManager's ProjectileWeapon for (itemClass, weaponID), not this Weapon component.
	/// </summary>
	public void SelectWeapon (int index)
	{
		curWeapon = curCatagorie.WeaponsInCategory [index];
		MainSelectionCamera.transform.position = curWeapon.MenuModel.MainSelectionCameraPosition.position;

		if (curSlot != null) {
			curSlot.SetDeselected ();
		}
		curSlot = WeaponSlots [index];
		WeaponSlots [index].SetSelected ();

		ProjectileWeapon weaponStats = WeaponManager.instance.GetWeaponStats (itemClass, curWeapon.weaponID);
		float power = weaponStats.Damage;
		float range = weaponStats.WeaponRange;
		// Clip and reload are scaled to fit the 0–100 bar range. A clip of 30 fills 60% of its
		// bar, and a reload of 4 fills 40%.
		float clip = weaponStats.ClipSize * 2;
		float reload = weaponStats.ReloadSpeed * 10;
		FillImage (powerImage, power);
		FillImage (rangeImage, range);
		FillImage (clipImage, clip);
		FillImage (reloadImg, reload);



		MainSelectionCamera.GetComponent<RotateObjectScript> ().target = curWeapon.MenuModel.MainSelectionCameraPosition;

		BuyVerification ();

	}

	/// <summary>
	/// InverseLerp clamps, so a value below 0 gives an empty bar, a value above 100 gives a full
	/// bar, and 75 gives 0.75.
	/// </summary>
	void FillImage (Image theImage, float amount)
	{
		float clampedAmount = Mathf.InverseLerp (0, 100, amount);

		theImage.fillAmount = clampedAmount;
	}

	public void CheckNewContent ()
	{
		
	}

	/// <summary>
	/// Hides the whole dealer and clears inTransition, so navigation works the next time it opens.
	/// </summary>
	public void CloseWeaponDealer ()
	{
		mainScreen.SetActive (false);
		inTransition = false;
	}

	/// <summary>
	/// Steps back one level based on the first active screen in this order. Buy closes the dealer
	/// without checking inTransition; upgrade, resource and offer return to the menu; menu returns
	/// to buy; chest returns to buy after detaching the dropdown and cancelling a pending sale.
	/// </summary>
	public void GoBack ()
	{
		if (buyScreen.activeSelf) {
			CloseWeaponDealer ();
		} else if (UpgradeScreen.activeSelf) {
			if (inTransition)
				return;
		
			inTransition = true;

			fromScreen = menuScreen;

			FadeManager.instance.DoFade (UpgradeScreen.GetComponent<CanvasGroup> (), menuScreen.GetComponent<CanvasGroup> ());

			CheckNewContent ();
		
		} else if (resourceScreen.activeSelf) {
				if (inTransition)
					return;
				inTransition = true;

				fromScreen = menuScreen;

				FadeManager.instance.DoFade (resourceScreen.GetComponent<CanvasGroup> (), menuScreen.GetComponent<CanvasGroup> ());

				CheckNewContent ();
		
		
		} else if (menuScreen.activeSelf) {
			
				if (inTransition)
					return;

				inTransition = true;

				fromScreen = buyScreen;

				FadeManager.instance.DoFade (menuScreen.GetComponent<CanvasGroup> (), buyScreen.GetComponent<CanvasGroup> ());

				CheckNewContent ();
		
			
		} else if (offerScreen.activeSelf) {
			
			if (inTransition)
				return;
			
			inTransition = true;
			
			fromScreen = menuScreen;
			
			FadeManager.instance.DoFade (offerScreen.GetComponent<CanvasGroup> (), menuScreen.GetComponent<CanvasGroup> ());
			
			CheckNewContent ();
			
			
		} else if (chestScreen.activeSelf) {
				if (inTransition)
					return;

				inTransition = true;

				actionMenu.GetComponent<DropDownMenu> ().canOpenActionMenu = true;

				if (dropDownMenu.transform.parent.name != "ActiveItemMenu") {
					dropDownMenu.transform.parent.transform.SetParent (objectsChestPanel.transform);

				}

				dropDownMenu.transform.SetParent (activeItemMenu.transform);
				activeItemMenu.SetActive (false);
				fromScreen = buyScreen;

				FadeManager.instance.DoFade (chestScreen.GetComponent<CanvasGroup> (), buyScreen.GetComponent<CanvasGroup> ());
				dropDownMenu.GetComponent<DropDownMenu> ().CancelSell ();
				CheckNewContent ();
		}

		// Runs after any branch, except when a transition in progress made the method return
		// early.
		if (verification.activeSelf) {
			verification.SetActive (false);
		}
	}

	/// <summary>
	/// Rebuilds mainCampSave from scratch: the inventory size, the upgrade level, then one
	/// (weaponClass, itemID) pair per child of storedItems, objectsChestPanel, NewItemItemPanel and
	/// mainChest, in that order. Every child of those four containers needs a SlotObject.
	/// </summary>
	public void Save ()
	{
		Data.SavePlayerProfile (GlobalGameManager.PProfile);

		if (mainCampSave == null) {
			mainCampSave = new MainCampSave ();
		}

		// The lists are cleared so that repeated saves don't pile up duplicate entries.
		mainCampSave.weaponClass.Clear ();
		mainCampSave.itemID.Clear ();

		mainCampSave.inventoryHeight = InventoryScript.instance.InventoryHeight;
		mainCampSave.inventoryWidth = InventoryScript.instance.InventoryWidth;
		mainCampSave.inventoryUpgradeNum = inventoryUpgrade.GetComponent<InventoryUpgrade> ().upgradeBought;

		for (int i = 0; i < storedItems.transform.childCount; i++) {
         
			mainCampSave.weaponClass.Add ((int)storedItems.transform.GetChild (i).GetComponent<SlotObject> ().myWeapon);
			mainCampSave.itemID.Add (storedItems.transform.GetChild (i).GetComponent<SlotObject> ().itemID);
		}

		for (int i = 0; i < objectsChestPanel.transform.childCount; i++) {
         
			mainCampSave.weaponClass.Add ((int)objectsChestPanel.transform.GetChild (i).GetComponent<SlotObject> ().myWeapon);
			mainCampSave.itemID.Add (objectsChestPanel.transform.GetChild (i).GetComponent<SlotObject> ().itemID);
		}

		for (int i = 0; i < NewItemItemPanel.transform.childCount; i++) {
         
			mainCampSave.weaponClass.Add ((int)NewItemItemPanel.transform.GetChild (i).GetComponent<SlotObject> ().myWeapon);
			mainCampSave.itemID.Add (NewItemItemPanel.transform.GetChild (i).GetComponent<SlotObject> ().itemID);
		}

		for (int i = 0; i < mainChest.transform.childCount; i++) {
         
			mainCampSave.weaponClass.Add ((int)mainChest.transform.GetChild (i).GetComponent<SlotObject> ().myWeapon);
			mainCampSave.itemID.Add (mainChest.transform.GetChild (i).GetComponent<SlotObject> ().itemID);
		}

		Data.SaveObject (mainCampSave, "WeaponsInChest");
		Data.SaveProgress (GlobalGameManager.PData);

		print ("SAVE");
	}

	/// <summary>
	/// Every saved item is re-instantiated into objectChestScreen, whichever container it was saved
	/// from. Items from the scavenging record are merged the same way, but only when a
	/// WeaponsInChest record also exists.
	/// </summary>
	public void Load ()
	{
		mainCampSave = Data.LoadObject <MainCampSave> ("WeaponsInChest");
		ScavangeSave scavangeSave = Data.LoadObject <ScavangeSave> ("ScavangeSave");

		if (mainCampSave != null) {

			// A height of 0 means no size was stored, so InventoryScript keeps its own dimensions.
			if (mainCampSave.inventoryHeight != 0) {
				InventoryScript.instance.InventoryHeight = mainCampSave.inventoryHeight;
				InventoryScript.instance.InventoryWidth = mainCampSave.inventoryWidth;
				inventoryUpgrade.GetComponent<InventoryUpgrade> ().upgradeBought = mainCampSave.inventoryUpgradeNum;

			}

			if (mainCampSave.weaponClass.Count != 0) {
				
				for (int t = 0; t < mainCampSave.weaponClass.Count; t++) {
					
					GameObject slot = Instantiate (WeaponManager.instance.DecideSprite (mainCampSave.weaponClass [t], mainCampSave.itemID [t]));

					slot.transform.SetParent (InventoryScript.instance.objectChestScreen.transform, false);

					slot.GetComponent<SlotObject> ().Init ();    
				}

				InventoryScript.instance.chestPanel.GetComponent<ChestScript> ().SetChildren ();

				print ("LOADeD");
			}


			if (scavangeSave != null && scavangeSave.weaponClass.Count != 0) {
				for (int t = 0; t < scavangeSave.weaponClass.Count; t++) {
					GameObject slot = Instantiate (WeaponManager.instance.DecideSprite (scavangeSave.weaponClass [t], scavangeSave.itemID [t]));

					slot.transform.SetParent (InventoryScript.instance.objectChestScreen.transform, false);

					slot.GetComponent<SlotObject> ().Init ();    

				}

				InventoryScript.instance.chestPanel.GetComponent<ChestScript> ().SetChildren ();

				print ("LOADeD");
				// Deleting the scavenging record ensures its items are merged only once.
				Data.DeleteData ("ScavangeSave");
			}
		}
	}
}
