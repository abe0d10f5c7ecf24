/*
 * Builds a whole game for the tests in memory, then loads a scene into it. Start resets to
 * Preload, seeds randomness, writes the camp chest save, and builds the prefabs, the persistent
 * weapon manager and the inventory UI. It then hooks scene loading so each loaded scene gets a
 * game manager plus either camp or level objects. The static fields are the shared state the tests
 * read, filled by Start and the scene builders. The remaining helpers act like player input:
 * entering triggers, looting, dragging with the mouse, clicking items and pushing lock pins.
 */
using System.Collections.Generic;
using System.Reflection;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// Builds the game as its scenes hold it: prefabs (kept under an inactive holder, as assets are out of the scene),
	/// the persistent objects made in Preload (inventory root, weapon manager, loading screen), then each loaded
	/// scene's objects: the camp's dealer in powergen, the player, chests and managers in a raid level.
	/// </summary>
	public static class Raid
	{
		/// <summary>
		/// Holds the prefab templates built by BuildPrefabs, the inventory root, and the level's
		/// player, reward screen and recaller.
		/// </summary>
		public static GameObject Prefabs, Root, Pistol, Rifle, Herb, RedHerb, Food, Chest, LockedChest, LockSystem, Player, Reward, Recaller;
		public static InventoryScript Inv;
		public static DropDownMenu Menu;
		public static WeaponDealer Dealer;
		public static ChestManager Chests;
		public static PlayerGUI Gui;
		public static Actor Hero;
		/// <summary>What the raid level's generator places at its spawn points.</summary>
		public static GameObject[] ChestKinds;

		/// <summary>Fresh game in Preload with the camp chest save holding these items (class, id pairs), then the given scene.</summary>
		public static void Start(string scene, params int[] chest)
		{
			Scene.Fresh("Preload");
			// A fixed seed makes level generation and loot the same on every run, which tests that
			// pick chests by their contents rely on.
			Random.InitState(7);
			ProgressStats.pc = new ProgressContext();
			// Videos finish by default; tests set Skipped to see a reward refused.
			UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
			MainCampSave save = new MainCampSave();
			// Entries come in (class, id) pairs, so (0, 0, 1, 0) saves the pistol and then the
			// rifle.
			for (int i = 0; i < chest.Length; i += 2) { save.weaponClass.Add(chest[i]); save.itemID.Add(chest[i + 1]); }
			Data.SaveObject(save, "WeaponsInChest");
			BuildPrefabs();
			GameObject keep = Scene.Object("Persistent");
			keep.AddComponent<LoadingScreen>();
			keep.AddComponent<VideoAdHandler>();
			WeaponManager wm = keep.AddComponent<WeaponManager>();
			// The order of categories fixes the class numbers used in saves: 0 is the pistol, 1
			// the rifle, 2 and 3 are empty, and 4 holds the green herb, red herb and food at ids
			// 0, 1 and 2. Each item gets a gun object under the inactive prefab holder with a
			// ProjectileWeapon, and only the rifle category's gun is of rifle type.
			foreach (GameObject[] cat in new[] { new[] { Pistol }, new[] { Rifle }, new GameObject[0], new GameObject[0], new[] { Herb, RedHerb, Food } })
			{
				WeaponCatagorie c = new WeaponCatagorie();
				foreach (GameObject sprite in cat)
				{
					GameObject gun = Scene.Object(sprite.name + " gun", "Untagged", Prefabs.transform);
					gun.AddComponent<ProjectileWeapon>().weaponType = cat[0] == Rifle ? WeaponType.Rifle : WeaponType.Pistol;
					c.weapInCat.Add(new WeaponAttributes { spritePrefab = sprite, weaponPrefab = gun });
				}
				wm.weapAttributes.Add(c);
			}
			BuildInventory();
			// Every loaded scene gets a new game manager. Powergen then gets the camp, and any
			// other scene gets a raid level.
			Engine.SceneLoaded += name => { GameManager(); if (name == "powergen") Camp(); else Level(); };
			Load(scene);
		}

		public static void Load(string scene)
		{
			LoadingScreen.Instance.Load(scene);
			// Ten 0.02 s steps give the loading screen time to switch scenes before the caller
			// goes on.
			Engine.Run(0.2f, 0.02f);
		}

		/// <summary>Sets the fields named to new objects: an inactive child for a GameObject, a child Text, a clip, the object's AudioSource.</summary>
		public static T Fill<T>(T c, params string[] names) where T : Component
		{
			// Each field is found by its public name on T. An AudioClip field gets a clip named
			// after it, and an AudioSource field gets the object's own source, added if needed.
			// Any other field gets a new child: an inactive child assigned itself for a GameObject
			// field, otherwise an active child whose Text is assigned. For example, Fill(inv,
			// "closeButton") makes closeButton an inactive child.
			foreach (string n in names)
			{
				FieldInfo f = typeof(T).GetField(n);
				object v = f.FieldType == typeof(AudioClip) ? AudioClip.Create(n, 1f) : f.FieldType == typeof(AudioSource) ? (c.GetComponent<AudioSource>() ?? c.gameObject.AddComponent<AudioSource>()) : null;
				if (v == null)
				{
					GameObject go = Ui(n, c.transform);
					go.SetActive(f.FieldType != typeof(GameObject));
					v = f.FieldType == typeof(GameObject) ? go : (object)go.AddComponent<Text>();
				}
				f.SetValue(c, v);
			}
			return c;
		}

		public static GameObject Ui(string name, Transform parent, float w = 0, float h = 0)
		{
			GameObject go = Scene.Object(name, "Untagged", parent);
			// sizeDelta sets the width and height; cells and items use 40 units per grid cell.
			go.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
			return go;
		}

		static GameObject Item(string name, string tag, WeaponClass cls, int id, int w, int h)
		{
			// Size is 40 per cell, so the 2x1 rifle is 80 by 40. Tests read the colour of the
			// Outline child's Image.
			GameObject go = Ui(name, Prefabs.transform, 40 * w, 40 * h);
			go.tag = tag;
			SlotObject s = go.AddComponent<SlotObject>();
			s.name = name; s.myWeapon = cls; s.itemID = id; s.slotsNeeded = new Vector2(w, h); s.outlineColor = Color.white;
			foreach (string part in new[] { "Outline", "Text", "Panel" })
				if (part == "Text") Ui(part, go.transform).AddComponent<Text>(); else Ui(part, go.transform).AddComponent<Image>();
			return go;
		}

		static void BuildPrefabs()
		{
			Prefabs = Scene.Object("Prefabs");
			// The holder is kept inactive so the templates take no part in the scene, and kept
			// across loads so raid levels can still instantiate them.
			Prefabs.SetActive(false);
			Object.DontDestroyOnLoad(Prefabs);
			Engine.MarkPrefab(Prefabs);
			Pistol = Item("Pistol", "Weapon", WeaponClass.Pistol, 0, 1, 1);
			Rifle = Item("Rifle", "Weapon", WeaponClass.Rifle, 0, 2, 1);
			Herb = Item("Green Herb", "Item", WeaponClass.Item, 0, 1, 1);
			RedHerb = Item("Red Herb", "Item", WeaponClass.Item, 1, 1, 1);
			Food = Item("Food", "Resource", WeaponClass.Item, 2, 1, 1);
			Chest = Scene.Object("Chest", "Untagged", Prefabs.transform);
			Chest.AddComponent<MeshFilter>();
			Chest.AddComponent<Collider>();
			// The lock-pick system: its state, the lock manager with five pins, the difficulty manager, the main collider.
			LockSystem = Scene.Object("LockPickSystem", "VariableManager", Prefabs.transform);
			LockSystem.AddComponent<VariableManager>();
			LockManagerScript lm = LockSystem.AddComponent<LockManagerScript>();
			lm.pinColor = new Color32(255, 0, 0, 255);
			lm.soundSnap = Scene.Object("Snap", "Untagged", LockSystem.transform);
			lm.soundSnap.AddComponent<AudioSource>().clip = AudioClip.Create("snap", 1f);
			lm.soundPinReset = Scene.Object("PinReset", "Untagged", LockSystem.transform);
			lm.soundPinReset.AddComponent<AudioSource>().clip = AudioClip.Create("reset", 1f);
			// The template has five pins, all tagged GoodPin. Tests find some pins of a spawned
			// system tagged BadPin1 and up.
			for (int i = 0; i < 5; i++) lm.Pins.Add(Scene.Object("Pin" + i, "GoodPin", LockSystem.transform));
			lm.Pins.ForEach(p => { p.AddComponent<SpriteRenderer>(); p.AddComponent<Collider2D>(); });
			DifficultyManagerScript dm = LockSystem.AddComponent<DifficultyManagerScript>();
			// Push sends pins to MainCollider and Snap hits Lock; both helpers find these objects
			// by these names.
			dm.LockScript = Scene.Object("MainCollider", "Untagged", LockSystem.transform).AddComponent<LockPinScript>();
			Scene.Object("Lock", "Untagged", LockSystem.transform).AddComponent<LockpickDamage>().lockMan = lm;
			LockedChest = Scene.Object("LockedChest", "Untagged", Prefabs.transform);
			LockedChest.AddComponent<MeshFilter>();
			LockedChest.AddComponent<Collider>();
			ChestLockPickScript cl = LockedChest.AddComponent<ChestLockPickScript>();
			// A locked chest is a plain chest plus a ChestLockPickScript wired to the lock system
			// template and its managers.
			cl.lockPickSystem = LockSystem; cl.vMan = LockSystem.GetComponent<VariableManager>(); cl.lMan = lm; cl.difficultyMan = dm;
			ChestKinds = new[] { Chest, LockedChest };
		}

		static void BuildInventory()
		{
			// Root stays inactive while the panels are wired and is switched on at the end. Unity
			// runs Awake for components on an inactive object only when it becomes active, so they
			// see the finished wiring.
			Root = Ui("InventoryUI", null);
			Root.SetActive(false);
			GameObject ui = Ui("Interface", Root.transform);
			ui.AddComponent<CanvasGroup>();
			GameObject panel = Ui("Inventory", ui.transform);
			Inv = Fill(panel.AddComponent<InventoryScript>(), "closeButton", "confirmButton", "cantScavange", "HouseAd", "diffText", "triesLeft", "audioPlayer", "dragItem", "dropItem");
			Inv.UIPanel = Root; Inv.interfacePanel = ui; Inv.inventoryPanel = panel;
			Inv.gridPanel = Ui("Grid", panel.transform);
			Inv.gridPanel.AddComponent<GridLayoutGroup>();
			Inv.objectsPanel = Ui("Objects", panel.transform);
			// The cell template's inactive Image child is what Used reads as a sign that the cell
			// is occupied.
			Inv.CellPrefab = Ui("Cell", Prefabs.transform, 40, 40);
			Inv.CellPrefab.AddComponent<Image>();
			Ui("Image", Inv.CellPrefab.transform).AddComponent<Image>().gameObject.SetActive(false);
			Inv.chestPanel = Ui("Chest", ui.transform);
			Inv.chestScript = Inv.chestPanel.AddComponent<ChestScript>();
			GameObject screen = Ui("ChestScreen", Inv.chestPanel.transform);
			screen.AddComponent<ScrollRect>();
			Inv.objectChestScreen = Ui("ChestObjects", screen.transform);
			Inv.chestScript.chestPanel = Inv.chestPanel;
			Inv.chestScript.objectsChestPanel = Inv.objectChestScreen;
			Inv.activeItemMenu = Ui("ActiveItemMenu", ui.transform);
			Inv.activeItemMenu.SetActive(false);
			Inv.actionMenu = Ui("ActionMenu", Inv.activeItemMenu.transform);
			Menu = Fill(Inv.actionMenu.AddComponent<DropDownMenu>(), "discardVerification", "cantDestroy");
			Menu.activeItemMenu = Inv.activeItemMenu; Menu.panelScreenChest = screen; Menu.chestScript = Inv.chestScript; Menu.canOpenActionMenu = true;
			Menu.useEquipBut = Ui("Label", Ui("UseEquip", Inv.actionMenu.transform).transform).AddComponent<Text>().gameObject;
			Inv.chestScript.SellContext = Inv.actionMenu;
			Inv.lockPickPanel = Ui("LockPick", ui.transform);
			Inv.lockPickPanel.AddComponent<CanvasGroup>();
			Inv.lockPickPanel.SetActive(false);
			Inv.NewLockSystem = Ui("VideoOpen", Inv.lockPickPanel.transform).AddComponent<LockPickVideoAdd>();
			Inv.newItemItemPanel = Ui("NewItems", Root.transform);
			Inv.newItemItemPanel.SetActive(false);
			Inv.newItemItemPanel.AddComponent<CanvasGroup>();
			Inv.newItemItemPanel.AddComponent<NewItemsScript>().itemPanel = Ui("List", Inv.newItemItemPanel.transform);
			// The grid is 6 by 4: 24 cells, indexed row * 6 + col.
			Inv.InventoryWidth = 6;
			Inv.InventoryHeight = 4;
			Root.SetActive(true);
		}

		static void GameManager()
		{
			// The object is tagged GameManager; the reward-points test finds ProgressStats through
			// this tag.
			GameObject gm = Scene.Object("GameManager", "GameManager");
			foreach (System.Type t in new[] { typeof(GlobalGameManager), typeof(ProgressStats), typeof(StatsManager), typeof(AudioSource), typeof(XP), typeof(ContextHolder), typeof(MessageHandler) })
				gm.AddComponent(t);
		}

		static void Camp()
		{
			GameObject d = Scene.Object("Dealer");
			// The dealer stays inactive while it is wired, following the same pattern as Root.
			d.SetActive(false);
			Dealer = Fill(d.AddComponent<WeaponDealer>(), "UpgradeScreen", "resourceScreen", "MainSelectionCamera", "newOfferScreen", "buyScreen", "storedItems", "inventoryUpgrade", "audioPlayer", "softCur", "hardCur");
			Dealer.inventoryUpgrade.AddComponent<InventoryUpgrade>();
			Dealer.chestScreen = Ui("ShopChest", d.transform);
			ChestScript shop = Dealer.chestScreen.AddComponent<ChestScript>();
			shop.chestSort = ChestSort.ShopChest;
			shop.objectsChestPanel = Dealer.objectsChestPanel = Ui("ShopObjects", Dealer.chestScreen.transform);
			Dealer.NewItemPanel = Inv.newItemItemPanel;
			Dealer.NewItemItemPanel = Inv.newItemItemPanel.GetComponent<NewItemsScript>().itemPanel;
			GameObject timer = Scene.Object("WaitTimer");
			timer.SetActive(false);
			Dealer.WaitTimer = Fill(timer.AddComponent<TimeSpinner>(), "OverLay", "Message", "Processor");
			Dealer.WaitTimer.OverLay.AddComponent<ContextHolder>();
			timer.GetComponent<Ticker>().TimerContainer = Dealer.WaitTimer.OverLay;
			timer.SetActive(true);
			d.SetActive(true);
		}

		static void Level()
		{
			Player = Scene.Object("Player", "Player");
			// The player stays inactive until its health, controller and GUI are wired.
			Player.SetActive(false);
			Hero = Player.AddComponent<Actor>();
			Hero.Animator = Player.AddComponent<Animator>();
			Hero.MaxHealth = Hero.CurrentHealth = 100;
			Fill(Player.AddComponent<PlayerController>(), "AudioPlayer", "healSound");
			Gui = Fill(Player.AddComponent<PlayerGUI>(), "openChestPref", "MaxTriedPanel", "GameOver");
			Gui.LootButton = Ui("Loot", Player.transform).AddComponent<Button>();
			Gui.LootButton.gameObject.SetActive(false);
			// Giving the open-chest template a mesh lets tests check that a looted chest took that
			// same mesh.
			Gui.openChestPref.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			Player.SetActive(true);
			GameObject lvl = Scene.Object("Level");
			Chests = Fill(lvl.AddComponent<ChestManager>(), "audioPlayer", "openChestSound", "emptyChestSound");
			lvl.AddComponent<SaveManager>();
			// Food has a drop chance of 100 and each herb 50; each weapon below has 90.
			foreach (GameObject i in new[] { Food, Herb, RedHerb }) Chests.spawnItems.Add(new SpawnItems { itemSprite = i, dropChange = i == Food ? 100 : 50 });
			foreach (GameObject w in new[] { Rifle, Pistol }) Chests.spawnWeapons.Add(new SpawnWeapons { weaponItem = w, dropChange = 90 });
			ObjectGenerator gen = Scene.Object("Generator", "Generator").AddComponent<ObjectGenerator>();
			gen.SecondaryPrefabs = ChestKinds;
			// Six spawn points for the two chest kinds give six chests per level.
			gen.SecondarySpawnPoints = new Transform[6];
			for (int i = 0; i < 6; i++) gen.SecondarySpawnPoints[i] = Scene.Object("Spawn" + i).transform;
			lvl.AddComponent<ScavangeManager>();
			lvl.AddComponent<BTDataManager>();
			Reward = Scene.Object("RewardScreen");
			Reward.SetActive(false);
			Reward.AddComponent<ContextHolder>();
			Fill(Reward.AddComponent<RewardScreen>(), "KillCountText", "BoxesOpenedText", "ItemsFoundText", "killCountXP", "BoxesOpenedXP", "ItemsFoundXP", "LevelClearedXP", "TotalXP", "SoftCurrencyBonus", "HRPointGUI", "HRBar", "NextButton", "NextText");
			Recaller = Scene.Object("Recaller");
			Recaller.SetActive(false);
			Recaller.AddComponent<ContextHolder>();
			Recall r = Fill(Recaller.AddComponent<Recall>(), "MinuteCounter");
			// The recall counter starts at 5, and the recall is linked to the reward screen that
			// the tests expect after it.
			r.MinuteCounter.AddComponent<ContextHolder>().Context = new TimerContext { Count = 5 };
			r.RewardScreen = Reward;
		}

		/// <summary>Walks the player into the chest's trigger, as the engine reports it.</summary>
		public static void Reach(GameObject chest) { Player.SendMessage("OnTriggerEnter", chest.GetComponent<Collider>()); }

		/// <summary>Walks to the locked chest and loots it: the lock-pick system it opens.</summary>
		public static GameObject OpenLock(GameObject chest)
		{
			// One step lets the lock system appear. The tag search then returns it, or null when
			// looting opened none, as in the max-tries case.
			Reach(chest);
			Gui.Loot();
			Engine.Step(0.02f);
			return GameObject.FindGameObjectWithTag("VariableManager");
		}

		/// <summary>The lock's pins in its picking order: the good ones first, then the bad ones from the highest down to BadPin1, the last.</summary>
		public static List<GameObject> PickingOrder(GameObject system)
		{
			// For example, with three bad pins the order is the two GoodPin pins, then BadPin3,
			// BadPin2 and BadPin1.
			List<GameObject> pins = system.GetComponent<LockManagerScript>().Pins;
			List<GameObject> order = pins.FindAll(p => p.tag == "GoodPin");
			for (int b = 5; b >= 1; b--) order.AddRange(pins.FindAll(p => p.tag == "BadPin" + b));
			return order;
		}

		public static void Push(GameObject system, params GameObject[] pins)
		{
			// Each pin enters MainCollider's trigger in the order given.
			foreach (GameObject pin in pins) system.transform.Find("MainCollider").gameObject.SendMessage("OnTriggerEnter2D", pin.GetComponent<Collider2D>());
		}

		/// <summary>An enemy as a raid level holds one: actor at 30 of 100 health, AI controller, default weapon, behaviour tree.</summary>
		public static Actor Enemy(float x, float z, params BehaviorDesigner.Runtime.Tasks.Task[] tasks)
		{
			GameObject e = Scene.Object("Enemy");
			// The enemy is built inactive so the behaviour tree has its tasks and the actor its
			// health before any component starts.
			e.SetActive(false);
			e.transform.position = new Vector3(x, 0, z);
			Actor a = e.AddComponent<Actor>();
			a.Animator = e.AddComponent<Animator>();
			a.MaxHealth = 100;
			a.CurrentHealth = 30;
			a.HealthRegen = 5;
			e.AddComponent<AIController>();
			e.AddComponent<DefaultEquip>();
			e.AddComponent<BehaviorDesigner.Runtime.BehaviorTree>().Tasks.AddRange(tasks);
			e.SetActive(true);
			return a;
		}

		/// <summary>Drags the item by the pointer so its top-left cell lands at (col, row) of the grid, and drops it unless told not to.</summary>
		public static void Drag(GameObject item, int col, int row, bool drop = true)
		{
			SlotObject s = item.GetComponent<SlotObject>();
			// The pointer goes to the centre of the target cells plus a small offset: 40 * col +
			// 20 * width across and -40 * row - 20 * height down. For example, the 1x1 pistol at
			// (1, 0) gives x 67.5 and y -15.
			Input.mousePosition = new Vector3(40 * col + 20 * s.slotsNeeded.x + 7.5f, -40 * row - 20 * s.slotsNeeded.y + 5);
			// One step runs before OnDrag so the new pointer position is read.
			Engine.Step(0.02f);
			s.OnDrag(null);
			if (drop) s.OnEndDrag(null);
		}

		/// <summary>From the camp with a pistol, a rifle, a green and a red herb carried in the grid, into a raid level.</summary>
		public static void ToRaid()
		{
			// The pistol, rifle, green herb and red herb go to cells 0, 1 and 2, 3, and 4.
			// LoadScavange then loads a raid, and half a second lets the load finish with no
			// exceptions.
			Start("powergen", 0, 0, 1, 0, 4, 0, 4, 1);
			Dealer.EnableInventory();
			Drag(InChest("Pistol"), 0, 0);
			Drag(InChest("Rifle"), 1, 0);
			Drag(InChest("Green Herb"), 3, 0);
			Drag(InChest("Red Herb"), 4, 0);
			Inv.LoadScavange();
			Engine.Run(0.5f, 0.02f);
			Xunit.Assert.Empty(Engine.Exceptions);
		}

		public static GameObject Carried(string name)
		{
			// Returns null when no carried item has that name.
			return Inv.inventoryItems.Find(o => o.GetComponent<SlotObject>().name == name);
		}

		public static void Click(GameObject item) { item.GetComponent<SlotObject>().OnPointerClick(null); }

		/// <summary>The first item in the camp chest panel with this name.</summary>
		public static GameObject InChest(string name)
		{
			return Inv.chestScript.chestObjects.Find(o => o.GetComponent<SlotObject>().name == name);
		}

		/// <summary>
		/// A cell counts as occupied when its Image child is active; the cell template keeps that
		/// child inactive.
		/// </summary>
		public static bool Used(int cell) { return Inv.cellGraphics[cell].transform.FindChild("Image").gameObject.activeSelf; }
	}
}
