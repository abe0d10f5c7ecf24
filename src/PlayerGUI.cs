/*
 * Connects on-screen buttons to the player's PlayerController and Actor, and runs chest opening.
 * Start finds the player and inventory, registers itself as the controller's gui and, shortly
 * after, equips the starting weapons. Loot copies usedChest into InventoryScript, so usedChest
 * must be set before it runs; it then decides from the chest's try count and lock-pick state
 * whether to start the lock-pick menu, show the loot panel or show the max-tries panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerGUI : MonoBehaviour, IEventSystemHandler, LootEventHandler {
	public Button LootButton;
	public GameObject usedChest;
	public GameObject openChestPref;
	public GameObject RecallGui;
	public GameObject BloodVision;
	public GameObject GameOver;
	public GameObject MaxTriedPanel;

	private GameObject InventoryPanel;
	private GameObject LootPanel;

	public PlayerController Controller;

	public bool ShowLootButton=false;
	/// <summary>
	/// Loot opens a chest while showLootPanel is false and closes the loot panel while it is true.
	/// </summary>
	bool showShootButton=true, showInventoryButton=true, showCrouchButton=true, showLootPanel=false;
	public bool shot = false;

	/// <summary>
	/// Raised when Loot begins showing a chest's contents, for ordinary and tutorial chests; it is
	/// null with no subscribers, hence the checks before raising.
	/// </summary>
	public static event System.Action ChestOpened;

	public AudioSource gunShot;

	ProjectileWeapon projectileWeapon;

	// Use this for initialization
	void Start () {
		projectileWeapon = GetComponent<ProjectileWeapon>();
		Controller = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		InventoryPanel = InventoryScript.instance.inventoryPanel;

		Controller.gui = this;

		LootPanel = InventoryScript.instance.transform.root.gameObject;

		// Invoke calls SetStartingWeapon by name after 0.1 seconds, so renaming the method breaks
		// the call.
		Invoke("SetStartingWeapon", 0.1f);
	}

	void SetStartingWeapon() {
		// Equips each inventory item tagged Weapon, in list order, through its own SlotObject.
		for(int i = 0; i < InventoryScript.instance.inventoryItems.Count; i++) {
			if(InventoryScript.instance.inventoryItems[i].tag == "Weapon") {
				InventoryScript.instance.inventoryItems[i].GetComponent<SlotObject>().Equip(InventoryScript.instance.inventoryItems[i]);
			}
		}
	}

	public void NewLockPickSystem(){
		// Invoke looks Loot up by name and runs it 0.3 seconds later.
		Invoke("Loot", 0.3f);
	}

	// Event fired when getting close to loot.
	public void Loot() {
		Debug.Log("OPEN CHEST");
		if(!showLootPanel) {
			InventoryScript.instance.usedChest = usedChest;
			// A chest with no ChestScript skips the ordinary and max-tries branches but can still
			// open through the tutorial branch below.
			ChestScript chestScript=InventoryScript.instance.usedChest.GetComponent<ChestScript>();
			// Below the try limit: raise ChestOpened, show the loot panel and copy the chest's
			// items into the UI, then either start the lock-pick menu while the lock is not yet
			// won, or swap in the open-chest mesh and play the open sound.
			if(chestScript!=null && chestScript.timesTried<chestScript.maxTries){

				if(ChestOpened != null){
					ChestOpened();
				}
			LootPanel.SetActive(true);
			if(usedChest != null) {
				chestScript.FromChestToUI(usedChest);
				if(usedChest.GetComponent<ChestLockPickScript>()!=null){
					if(chestScript!=null&&!usedChest.GetComponent<ChestLockPickScript>().hasWon){
						InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript>().Init();
						InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript>().OpenLockPickMenu();
						
					}
					else{
						InventoryScript.instance.usedChest.GetComponent<MeshFilter>().mesh = openChestPref.GetComponent<MeshFilter>().sharedMesh;
						ChestManager.instance.PlayOpenSound();
					}

				}
				else { //FOR NON-LOCKED CHEST.
					InventoryScript.instance.usedChest.GetComponent<ChestScript>().isOpened = true;
					InventoryScript.instance.usedChest.GetComponent<MeshFilter>().mesh = openChestPref.GetComponent<MeshFilter>().sharedMesh;
					ChestManager.instance.PlayOpenSound();
				}
			}
			}//end if-not reached max tries.
			// Exactly at the limit, an unwon lock shows MaxTriedPanel instead of the loot, while a
			// won one still shows the items.
			if(chestScript!=null&&chestScript.timesTried==chestScript.maxTries){
				if(!usedChest.GetComponent<ChestLockPickScript>().hasWon){
					MaxTriedPanel.SetActive(true);
				}
				else{
					chestScript.FromChestToUI(usedChest);
					LootPanel.SetActive(true);
					ChestManager.instance.PlayOpenSound();
				}
			}

			// The tutorial pass also hides the inventory's close button.
			TutorialChestScript tutorialChestScript = InventoryScript.instance.usedChest.GetComponent<TutorialChestScript>();
			if(tutorialChestScript!=null){

				if(ChestOpened != null){
					ChestOpened();
				}
				LootPanel.SetActive(true);
				InventoryScript.instance.closeButton.SetActive(false);
				if(usedChest != null) {
					tutorialChestScript.FromChestToUI(usedChest);
					if(chestScript!=null&&!usedChest.GetComponent<ChestLockPickScript>().hasWon){
						InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript>().Init();
						InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript>().OpenLockPickMenu();
						
					}
					else{
						
						InventoryScript.instance.usedChest.GetComponent<MeshFilter>().mesh = openChestPref.GetComponent<MeshFilter>().sharedMesh;
						if(ChestManager.instance!=null)
							ChestManager.instance.PlayOpenSound();
						
						// In this path, XP, the box counter and the message are granted only when
						// isOpened flips to true, so a reopened chest gives nothing; with the
						// default XPBox of 5 the message reads 5XP.
						if(InventoryScript.instance.usedChest.GetComponent<ChestScript>()!=null&&
						   InventoryScript.instance.usedChest.GetComponent<ChestScript>().isOpened==false){
							InventoryScript.instance.usedChest.GetComponent<ChestScript>().isOpened = true;
							XP.Instance.AddExp(StatsManager.Instance.XPBox,"xp",null,"white");
							StatsManager.Instance.BoxesOpened++;
							MessageHandler.Instance.PushMessage(StatsManager.Instance.ChestXPSprite,StatsManager.Instance.XPBox+"XP");
						}
					}
				}
			}

		} else if(showLootPanel) {
			Controller.actor.canMove = true;
			showLootPanel = false;
			LootPanel.SetActive(showLootPanel);
		}
	}
		
	/// <summary>
	/// Opens the chest stored in InventoryScript, which Loot sets from usedChest: fills the UI,
	/// starts the lock-pick menu, shows the loot panel, then calls the lock script's
	/// VideoRewardOpen.
	/// </summary>
	public void VideoAdOpenChest(){
		
		InventoryScript.instance.usedChest.GetComponent<ChestScript>().FromChestToUI(usedChest);
		InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript>().Init();
		InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript>().OpenLockPickMenu();
		LootPanel.SetActive(true);
		InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript>().difficultyMan.LockScript.VideoRewardOpen();
	}

	/// <summary>
	/// Button handlers forward straight to the player's controller or actor.
	/// </summary>
	public void Shoot() {
		Controller.Shoot();
	}

	public void StopShoot() {
		Controller.StopShooting();
	}

	/// <summary>
	/// Shows the loot panel with the inventory's showItemList turned off.
	/// </summary>
	public void Inventory() {
		InventoryPanel.GetComponent<InventoryScript>().showItemList = false;
		LootPanel.SetActive(true);
	}

	public void Crouch() {
		Controller.actor.Crouch();
	}
	public void Reload() {
		Controller.actor.Reload();
	}

	public void ShowAmmo() {
		
	}
	public void ShowLootContext() {
		LootButton.gameObject.SetActive(true);
	}
	public void HideLootContext() {
		LootButton.gameObject.SetActive(false);	
	}
}
