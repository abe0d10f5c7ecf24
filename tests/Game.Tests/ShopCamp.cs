/*
 * Builds the camp shop's object graph for a test in two stages. BuildPreload creates the
 * WeaponManager with hidden prefabs for four weapon categories and one item category, plus the
 * inventory canvas. Launch then loads "powergen", and the SceneLoaded handler runs BuildCamp,
 * which adds the game manager, billing, offers and a WeaponDealer wired to its screens, slots,
 * shop chest and sell components. The prefabs and cell fields carry objects from the first stage
 * into the second. After Launch, tests use Open, Fade, Give, Chest and Screens to drive the dealer
 * and read which screens and chest items exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>Builds the camp's shop as the scenes hold it: WeaponManager (with its prefabs) and the inventory
	/// kept from Preload, then the camp (GameManager, FadeManager, ads, billing, offers, WeaponDealer and its screens).</summary>
	public class ShopCamp
	{
		/// <summary>
		/// The index is the category number: Item casts it to WeaponClass and it selects the entry
		/// in Manager.weapAttributes. Category 4, named "Items", is built from Items instead.
		/// </summary>
		public static readonly string[] Categories = { "Pistol", "Rifle", "Shotgun", "Machinegun" };
		/// <summary>
		/// Items and ItemPrices are parallel: item id i in category 4 gets the name Items[i] and
		/// the sellPrice ItemPrices[i]. For example, Water sells for 15 and Junk for 0.
		/// </summary>
		public static readonly string[] Items = { "Green Herb", "Batteries", "Water", "Food", "Junk" };
		public static readonly int[] ItemPrices = { 20, 30, 15, 10, 0 };

		/// <summary>
		/// Manager and Inv are set by BuildPreload, and the remaining public fields by BuildCamp,
		/// so all are null until Launch has stepped the scene load.
		/// </summary>
		public WeaponManager Manager;
		public InventoryScript Inv;
		public WeaponDealer Dealer;
		public ProgressStats Stats;
		public DropDownMenu Menu;
		public ShopSellHolder SellHolder;
		public ResourceSell Resources;
		public ChestScript ShopChest;
		public InventoryUpgrade Upgrade;
		public ChoosePackScript Pack;
		public IAPHandler Iap;
		public PackOfferState Offers;
		public VideoRewardScript Video;
		/// <summary>
		/// prefabs is the inactive container that every template hangs under, and cell is the grid
		/// cell template that Inv and Upgrade both use.
		/// </summary>
		GameObject prefabs, cell;

		/// <summary>A start of the game: fresh (empty saves and prefs) or a restart keeping them.</summary>
		public static ShopCamp Launch(bool fresh = true)
		{
			// A fresh launch also wipes prefs and picks a new empty save folder. Engine.Reset
			// alone keeps both, which is how the restart tests see earlier saves and counters.
			if (fresh) Scene.Fresh("Preload"); else Engine.Reset("Preload");
			Unibiller.ResetForTest();
			ShopCamp s = new ShopCamp();
			s.BuildPreload();
			// Camp objects exist only after the scene load reaches this handler. It is not
			// unsubscribed here, so a later load in the same engine calls BuildCamp again on this
			// instance.
			Engine.SceneLoaded += name => s.BuildCamp();
			SceneManager.LoadScene("powergen");
			// Two 0.02 s steps let the startup callbacks of the freshly built objects run before
			// the test reads any field.
			Engine.Step(0.02f);
			Engine.Step(0.02f);
			return s;
		}

		/// <summary>
		/// Every UI object gets a RectTransform. The active flag is set after parenting, so objects
		/// meant to start hidden are built with active false.
		/// </summary>
		public static GameObject Ui(string name, GameObject parent, bool active = true)
		{
			GameObject go = Scene.Object(name, "Untagged", parent == null ? null : parent.transform);
			go.AddComponent<RectTransform>();
			go.SetActive(active);
			return go;
		}

		static T Ui<T>(string name, GameObject parent) where T : Component { return Ui(name, parent).AddComponent<T>(); }

		/// <summary>
		/// Each item takes a 2x1 slot footprint in an 80x40 rect, so a drop fills two neighbouring
		/// cells. Only category 4 gets an ItemScript, which carries its sell price.
		/// </summary>
		GameObject Item(string name, int cat, int id, string tag, int price)
		{
			GameObject go = Ui(name, prefabs);
			go.tag = tag;
			go.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 40);
			SlotObject so = go.AddComponent<SlotObject>();
			so.name = name; so.myWeapon = (WeaponClass)cat; so.itemID = id; so.slotsNeeded = new Vector2(2, 1);
			Ui<Image>("Outline", go); Ui<Text>("Text", go); Ui<Image>("Panel", go).sprite = new Sprite();
			if (cat == 4) go.AddComponent<ItemScript>().sellPrice = price;
			return go;
		}

		void BuildPreload()
		{
			Manager = Scene.Object("WeaponManager").AddComponent<WeaponManager>();
			prefabs = Scene.Object("Prefabs", "Untagged", Manager.transform);
			// The container is inactive and marked as a prefab, so its children act as templates,
			// and only Instantiate copies (named "...(Clone)") are live.
			prefabs.SetActive(false);
			Engine.MarkPrefab(prefabs);
			// Categories 0 to 3 get nine weapons each, and category 4 gets one entry per name in
			// Items.
			for (int c = 0; c < 5; c++)
			{
				WeaponCatagorie cat = new WeaponCatagorie { Name = c < 4 ? Categories[c] : "Items" };
				for (int i = 0; i < (c < 4 ? 9 : Items.Length); i++)
				{
					WeaponAttributes a = new WeaponAttributes();
					if (c == 4)
					{
						// Green Herb (id 0) and Junk (id 4) stay Untagged, and the other three
						// items are tagged Resource.
						a.spritePrefab = Item(Items[i], c, i, i == 0 || i == 4 ? "Untagged" : "Resource", ItemPrices[i]);
						a.itemScript = a.spritePrefab.GetComponent<ItemScript>();
					}
					else
					{
						string label = Categories[c] + " " + i;
						a.spritePrefab = Item(label, c, i, "Weapon", 0);
						a.weaponPrefab = Scene.Object(label, "Untagged", prefabs.transform);
						a.weaponScript = a.weaponPrefab.AddComponent<ProjectileWeapon>();
						// Stats scale with the index i. For Rifle 4 (i = 4): Damage 50,
						// softWeaponPrice 500, hardWeaponPrice 50 and sellPrice 250. Only ids 0 to
						// 2 start unlocked.
						a.weaponScript.Damage = 10 * (i + 1); a.weaponScript.WeaponRange = 40; a.weaponScript.ClipSize = 10; a.weaponScript.ReloadSpeed = 3;
						a.weaponStats = a.weaponPrefab.AddComponent<Weapon>();
						a.weaponStats.name = label; a.weaponStats.weaponID = i; a.weaponStats.Unlocked = i < 3;
						a.weaponStats.softWeaponPrice = 100 * (i + 1); a.weaponStats.hardWeaponPrice = 10 * (i + 1); a.weaponStats.sellPrice = 50 * (i + 1);
						WeaponItem model = a.weaponPrefab.AddComponent<WeaponItem>();
						// Two empty children mark the camera positions for the weapon's menu
						// model.
						model.MainSelectionCameraPosition = Scene.Object("Main", "Untagged", a.weaponPrefab.transform).transform;
						model.SlotCameraPosition = Scene.Object("Slot", "Untagged", a.weaponPrefab.transform).transform;
						a.weaponStats.MenuModel = model;
					}
					cat.weapInCat.Add(a);
				}
				Manager.weapAttributes.Add(cat);
			}
			cell = Ui("Cell", prefabs);
			cell.AddComponent<Image>();
			Ui<Image>("Image", cell);

			GameObject root = Ui("InventoryCanvas", null);
			GameObject face = Ui("Interface", root);
			face.AddComponent<CanvasGroup>();
			// The panel is created inactive and activated only at the end, so any code that runs
			// when it is enabled sees every field below already assigned.
			GameObject panel = Ui("InventoryPanel", face, false);
			Inv = panel.AddComponent<InventoryScript>();
			Inv.interfacePanel = face; Inv.inventoryPanel = panel;
			Inv.gridPanel = Ui("Grid", panel); Inv.gridPanel.AddComponent<GridLayoutGroup>();
			Inv.objectsPanel = Ui("Objects", panel);
			Inv.confirmButton = Ui("Confirm", panel);
			Inv.chestPanel = Ui("ChestPanel", face);
			Inv.chestScript = Inv.chestPanel.AddComponent<ChestScript>();
			Inv.chestScript.chestPanel = Inv.chestPanel;
			// objectChestScreen and the chest's objectsChestPanel are one object, the main chest
			// that Give and Chest use.
			Inv.objectChestScreen = Inv.chestScript.objectsChestPanel = Ui("ChestObjects", Inv.chestPanel);
			Inv.chestScript.chestSort = ChestSort.MainChest;
			Inv.activeItemMenu = Ui("ActiveItemMenu", face, false);
			Inv.actionMenu = Ui("ActionMenu", Inv.activeItemMenu);
			Inv.actionMenu.AddComponent<DropDownMenu>().activeItemMenu = Inv.activeItemMenu;
			Inv.chestScript.SellContext = Inv.actionMenu;
			Inv.HouseAd = Ui("HouseAd", face);
			Inv.audioPlayer = root.AddComponent<AudioSource>();
			Inv.CellPrefab = cell;
			// A 5x4 grid holds 20 cells (indices 0 to 19). The upgrade tests start from this size.
			Inv.InventoryWidth = 5; Inv.InventoryHeight = 4;
			panel.SetActive(true);
		}

		void BuildCamp()
		{
			GameObject gm = Scene.Object("GameManager", "GameManager");
			gm.AddComponent<GlobalGameManager>();
			Stats = gm.AddComponent<ProgressStats>();
			Scene.Object("FadeManager").AddComponent<FadeManager>();
			Scene.Object("Ads").AddComponent<VideoAdHandler>();
			Iap = Scene.Object("Billing").AddComponent<IAPHandler>();
			Iap.buyPanel = Scene.Object("BuyPanel");
			Offers = Scene.Object("Offers").AddComponent<PackOfferState>();
			Offers.OfferOne = Scene.Object("One"); Offers.OfferOneDiscount = Scene.Object("OneDiscount");
			Offers.OfferTwo = Scene.Object("Two"); Offers.OfferTwoDiscount = Scene.Object("TwoDiscount");

			// The dealer root stays inactive until every field is wired, and it is activated as
			// the last step of BuildCamp.
			GameObject root = Ui("WeaponDealer", null, false);
			WeaponDealer d = Dealer = root.AddComponent<WeaponDealer>();
			// Each screen gets a CanvasGroup. Buy, Upgrade and Resource screens start active, and
			// Menu, Offer and Chest screens start hidden.
			System.Func<string, bool, GameObject> screen = (n, on) => { GameObject g = Ui(n, root, on); g.AddComponent<CanvasGroup>(); return g; };
			d.mainScreen = root;
			d.buyScreen = screen("BuyScreen", true);
			d.menuScreen = screen("MenuScreen", false);
			d.UpgradeScreen = screen("UpgradeScreen", true);
			d.resourceScreen = screen("ResourceScreen", true);
			d.offerScreen = screen("OfferScreen", false);
			d.chestScreen = screen("ChestScreen", false);
			// Fields are set by name through reflection. GetField returns null for a name with no
			// public field, so a renamed field makes SetValue throw and the fixture fails.
			foreach (string n in new[] { "verification", "buyVerificationPanel", "NotEnoughtPanel", "boughtPanel", "newOfferScreen", "gearsButton" })
				typeof(WeaponDealer).GetField(n).SetValue(d, Ui(n, root, false));
			foreach (string n in new[] { "softCur", "hardCur", "boughtItem", "verificationPrice", "weaponName", "weaponPillsPrice", "weaponGearsPrice" })
				typeof(WeaponDealer).GetField(n).SetValue(d, Ui<Text>(n, root));
			foreach (string n in new[] { "notEnoughValuta", "currencySort", "powerImage", "rangeImage", "clipImage", "reloadImg" })
				typeof(WeaponDealer).GetField(n).SetValue(d, Ui<Image>(n, root));
			d.gearsIcon = new Sprite(); d.scrapIcon = new Sprite();
			d.storedItems = Ui("StoredItems", root);
			d.NewItemItemPanel = Ui("NewItemItems", root);
			d.MainSelectionCamera = Ui("SelectionCamera", root);
			d.MainSelectionCamera.AddComponent<RotateObjectScript>();
			d.ScrollBar = Ui<RectTransform>("Content", d.UpgradeScreen);
			d.Slot = Ui<RectTransform>("SlotSize", d.UpgradeScreen);
			d.Slot.sizeDelta = new Vector2(200, 200);
			d.audioPlayer = root.AddComponent<AudioSource>();
			d.buySound = AudioClip.Create("buy", 1f); d.backSound = AudioClip.Create("back", 1f);
			// One slot per weapon in a category: nine, matching BuildPreload.
			for (int i = 0; i < 9; i++)
			{
				WeaponSlot slot = Ui<WeaponSlot>("WeaponSlot" + i, d.UpgradeScreen);
				slot.camera = Scene.Object("Camera", "Untagged", slot.transform).transform;
				slot.RawIcon = Ui<RawImage>("Raw", slot.gameObject);
				slot.Selected = Ui<Image>("Selected", slot.gameObject);
				slot.Locked = Ui<Image>("Locked", slot.gameObject);
				slot.NewContent = Ui<Image>("New", slot.gameObject);
				d.WeaponSlots.Add(slot);
			}
			// The dealer's categories hold the very Weapon components of the prefabs, so position
			// in a list equals weaponID.
			for (int c = 0; c < 4; c++)
			{
				WeaponDealer.WeaponCatagory cat = new WeaponDealer.WeaponCatagory { name = Categories[c] };
				foreach (WeaponAttributes a in Manager.weapAttributes[c].weapInCat) cat.WeaponsInCategory.Add(a.weaponStats);
				d.weaponCategories.Add(cat);
			}

			ShopChest = d.chestScreen.AddComponent<ChestScript>();
			ShopChest.chestSort = ChestSort.ShopChest;
			ShopChest.chestPanel = d.chestScreen;
			// The shop chest's objects panel is also the dealer's objectsChestPanel, where the
			// chest screen shows items while it is open.
			ShopChest.objectsChestPanel = d.objectsChestPanel = Ui("ShopObjects", d.chestScreen);
			d.activeItemMenu = Ui("ActiveItemMenu", d.chestScreen, false);
			// actionMenu, dropDownMenu and the shop chest's SellContext are one object.
			d.actionMenu = d.dropDownMenu = ShopChest.SellContext = Ui("DropDownMenu", d.activeItemMenu);
			Menu = d.actionMenu.AddComponent<DropDownMenu>();
			Menu.activeItemMenu = d.activeItemMenu;
			Menu.chestScript = ShopChest;
			Menu.objectsChestPanel = d.objectsChestPanel;
			Menu.panelScreenChest = Ui("Scroll", d.chestScreen);
			Menu.panelScreenChest.AddComponent<ScrollRect>();
			Menu.textPanel = Ui("SellTexts", d.chestScreen);
			// The sell row template lives under the inactive prefabs object and has Name and Price
			// texts and an Image.
			Menu.sellingItemObj = Ui("SellRow", prefabs);
			foreach (string n in new[] { "Name", "Price" }) Ui<Text>(n, Menu.sellingItemObj);
			Ui<Image>("Image", Menu.sellingItemObj);
			Menu.cantSell = Ui("CantSell", d.chestScreen, false);
			Menu.needOneWeapon = Ui("NeedOneWeapon", d.chestScreen, false);
			Menu.SellVerificationPanel = Ui("SellVerification", d.chestScreen, false);
			Menu.sellPriceText = Ui<Text>("SellPrice", d.chestScreen);
			Menu.priceText = Ui<Text>("ItemPrice", d.chestScreen);
			SellHolder = Ui<ShopSellHolder>("ShopSell", d.chestScreen);
			SellHolder.cancelBut = Ui<Button>("Cancel", d.chestScreen).gameObject;
			SellHolder.sellBut = Ui<Button>("SellButton", d.chestScreen).gameObject;
			SellHolder.objectsChestPanel = d.objectsChestPanel;
			SellHolder.totalWorth = Ui<Text>("TotalWorth", d.chestScreen);
			SellHolder.progress = Stats;
			Menu.shopSellPanel = SellHolder.gameObject;
			// The resource seller and the sell holder share the game manager's ProgressStats, so
			// stock taken for sale and money shown come from one object.
			Resources = Menu.sellResources = Ui<ResourceSell>("ResourceSell", d.chestScreen);
			// The three resource templates are item ids 1, 2 and 3: Batteries, Water and Food.
			Resources.powerPref = Manager.DecideSprite(4, 1);
			Resources.waterPref = Manager.DecideSprite(4, 2);
			Resources.foodPref = Manager.DecideSprite(4, 3);
			Resources.progress = Stats;
			Resources.dropMenu = Menu;

			Upgrade = Ui<InventoryUpgrade>("InventoryUpgrade", d.resourceScreen);
			d.inventoryUpgrade = Upgrade.gameObject;
			Upgrade.CellPrefab = cell;
			Upgrade.gridPanel = Ui("Grid", Upgrade.gameObject);
			Upgrade.gridPanel.AddComponent<GridLayoutGroup>();
			// The 5x8 upgrade grid (40 cells) shows the largest inventory, against the 5x4 main
			// grid.
			Upgrade.InventoryWidth = 5; Upgrade.InventoryHeight = 8;
			Upgrade.priceText = Ui<Text>("Price", Upgrade.gameObject);
			Upgrade.verifyText = Ui<Text>("VerifyPrice", Upgrade.gameObject);
			Upgrade.textPanel = Ui("TextPanel", Upgrade.gameObject);
			Upgrade.upgradeButton = Ui("UpgradeButton", Upgrade.gameObject);
			Upgrade.verifyPanel = Ui("Verify", Upgrade.gameObject);

			Pack = Ui<ChoosePackScript>("Packs", d.offerScreen);
			Pack.popupPanel = Ui("PayWith", d.offerScreen, false);
			Video = Ui<VideoRewardScript>("VideoReward", d.buyScreen);
			root.SetActive(true);
		}

		/// <summary>The camp's shop button: shows the dealer, whose Start hid it.</summary>
		public void Open()
		{
			// One step runs the code that the dealer triggers on becoming active.
			Dealer.gameObject.SetActive(true);
			Engine.Step(0.02f);
		}

		/// <summary>Lets a screen fade run out.</summary>
		public static void Fade() { Engine.Run(1f, 0.02f); }

		/// <summary>A sprite item put in the main chest as Load and BuyItem put it.</summary>
		public GameObject Give(int cat, int id)
		{
			// Instantiating the template gives the "(Clone)" names that Chest returns. Init is
			// called after parenting, so it runs with the item already in the main chest.
			GameObject go = Object.Instantiate(Manager.DecideSprite(cat, id));
			go.transform.SetParent(Inv.objectChestScreen.transform, false);
			go.GetComponent<SlotObject>().Init();
			return go;
		}

		/// <summary>
		/// Lists only the direct children of the main chest, sorted so assertions don't depend on
		/// order. Items moved to the shop chest or the grid are not counted.
		/// </summary>
		public List<string> Chest()
		{
			List<string> names = new List<string>();
			foreach (Transform t in Inv.objectChestScreen.transform) names.Add(t.name);
			names.Sort();
			return names;
		}

		/// <summary>The active screens of the dealer, by name.</summary>
		public string Screens()
		{
			// The order is fixed. The result joins the active screens with commas and is empty
			// when none is active.
			List<string> on = new List<string>();
			foreach (GameObject g in new[] { Dealer.buyScreen, Dealer.menuScreen, Dealer.UpgradeScreen, Dealer.resourceScreen, Dealer.offerScreen, Dealer.chestScreen })
				if (g.activeSelf) on.Add(g.name);
			return string.Join(",", on);
		}
	}
}
