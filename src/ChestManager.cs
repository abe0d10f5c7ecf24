/*
 * Fills the scene's chests with random loot. Init turns every listed chest into a scavenge chest
 * and sets item budgets by scene name. It then places items and, after them, at most one weapon.
 * The per-chest difInt raised along the way later sets the lock-pick difficulty. In the tutorial,
 * Start calls Init, but Init then only stores the scene name and UI panel. The static instance set
 * in Awake lets chests reach PLayEmptySound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;

[System.Serializable]
public class SpawnWeapons
{
    public string Name;
    public GameObject weaponItem;
    /// <summary>
    /// Percent chance per roll. An entry is placed when Random.value * 100 is below this value, so
    /// 25 gives about a one-in-four chance and 0 never places it.
    /// </summary>
    public int dropChange;
    public AnimationCurve dropCurve;
}

[System.Serializable]
public class SpawnItems
{
    public string Name;
    public GameObject itemSprite;
    public int dropChange;
    public AnimationCurve dropCurve;
}

public class ChestManager : MonoBehaviour {

    public static ChestManager instance;


    public List<SpawnWeapons> spawnWeapons = new List<SpawnWeapons>();
    public List<SpawnItems> spawnItems = new List<SpawnItems>();

    public List<GameObject> AllChests = new List<GameObject>();

    public ChestScript chestScript;

    /// <summary>
    /// Item budget for the whole level, lowered by every placed item. maxOpenChestItems caps how
    /// many of those go to chests without a lock.
    /// </summary>
    public int maxItems = 5;
    public int maxOpenChestItems = 5;



    public AudioSource audioPlayer;

    public AudioClip openChestSound;
    public AudioClip emptyChestSound;

    public GameObject UI;

    string levelName;

    /// <summary>
    /// Drops this many entries from the end of spawnWeapons before the weapon rolls.
    /// </summary>
    public int randomMaker;

    public bool Tutorial;

    private int nextChest;

	// Use this for initialization
	void Start () {
        if(Tutorial){
            Init();
        }
    }

    public void GoToPowerGen()
    {

        InventoryScript.instance.transform.root.gameObject.SetActive(true); 
        InventoryScript.instance.firstOpen = true;
        InventoryScript.instance.chestPanel.SetActive(false);
        InventoryScript.instance.inventoryPanel.SetActive(false);

        InventoryScript.instance.LoadBase();
    }

    public void PlayOpenSound()
    {
        if (!Tutorial)
        {
            audioPlayer.PlayOneShot(openChestSound);
        }
    }

    /// <summary>
    /// Runs as a coroutine. It waits the length of the open sound so the empty sound follows it
    /// instead of playing over it.
    /// </summary>
    public IEnumerator PLayEmptySound()
    {
        yield return new WaitForSeconds(openChestSound.length);
        audioPlayer.PlayOneShot(emptyChestSound);
    }
	
	void Awake () {
        instance = this;
	}

    public void Init()
    {
        levelName = Application.loadedLevelName;
        UI = InventoryScript.instance.UIPanel;

        if (!Tutorial)
        {

            SaveManager.instance.Save();

            for (int x = 0; x < AllChests.Count; x++)
            {
                // Each chest gets a ChestScript marked as a scavenge chest, so NewChest wires it
                // to the shared inventory panels.
                AllChests[x].AddComponent<ChestScript>();
                AllChests[x].GetComponent<ChestScript>().chestSort = ChestSort.ScavangeChest;
                AllChests[x].GetComponent<ChestScript>().NewChest();

            }

            switch (levelName)
            {
                case "Bridge_Level":
                    // Random.Range with ints excludes its upper bound, so this gives 5 to 9 items.
                    // Scenes not named here keep the inspector values.
                    maxItems = Random.Range(5, 10);
                    maxOpenChestItems = 0;
                print(levelName);

                    break;
                case "CityHood":
                    maxItems = Random.Range(15, 20);
                    maxOpenChestItems = 4;
                print(levelName);
                    break;
                case "FarmHouse":
                    maxItems = Random.Range(10, 15);
                    maxOpenChestItems = 2;
                print(levelName);
                    break;
                default:
                   
                    break;
            }

           

            print(levelName);
            SpawnItemsInChest();
            SpawnWeaponsInChest();
        }
    }

    void SpawnItemsInChest()
    {

        // Each chest rolls every item entry in order. A chest with ChestLockPickScript takes up to
        // three winning items, each one raising difInt. Any other chest takes only its first
        // winner, and only while both budgets are above zero.
        for (int x = 0; x < AllChests.Count; x++)
        {
            int itemsPlaced = 0;

            for (int i = 0; i < spawnItems.Count; i++)
            {



                if (Random.value * 100 < spawnItems[i].dropChange)
                {



                   if (AllChests[x].GetComponent<ChestLockPickScript>() != null)
                    {

                        // itemsPlaced counts items already placed, so the check stops at the fourth
                        // winning roll; difInt can reach 3 from items.
                        if (itemsPlaced > 2)
                        {
                            
                            break;
                        }
                        else
                        {
                            // Spawned at the manager's position, then parented with
                            // worldPositionStays false, so those world values become its local
                            // values under the chest.
                            GameObject tempO = (GameObject)Instantiate(spawnItems[i].itemSprite, gameObject.transform.position, gameObject.transform.rotation);
                            maxItems--;

                            AllChests[x].GetComponent<ChestLockPickScript>().difInt++;

                            AllChests[x].GetComponent<ChestScript>().chestObjects.Add(tempO);
                            tempO.transform.SetParent(AllChests[x].transform, false);

                            tempO.GetComponent<SlotObject>().newItem = true;
       
                        // NewChest runs after each added item, so every object in the chest,
                        // including earlier ones, gets SlotObject.Init again.
                        AllChests[x].GetComponent<ChestScript>().NewChest();

                        itemsPlaced++;





                        }
                    }
                    else if (maxItems > 0 && maxOpenChestItems > 0)
                    {
                        GameObject tempO = (GameObject)Instantiate(spawnItems[i].itemSprite, gameObject.transform.position, gameObject.transform.rotation);
                        maxItems--;
                        maxOpenChestItems--;

                      AllChests[x].GetComponent<ChestScript>().chestObjects.Add(tempO);
                        tempO.transform.SetParent(AllChests[x].transform, false);

                        tempO.GetComponent<SlotObject>().newItem = true;

                        AllChests[x].GetComponent<ChestScript>().NewChest();

                        break;
                    }


                }
            }

        }
    }

    void SpawnWeaponsInChest()
    {



        // The first winning roll that lands on a lock-pick chest whose difInt is below 4 places
        // that weapon and ends the loop, so at most one weapon is placed per call. A winning roll
        // that lands on any other chest is lost.
        for (int i = 0; i < spawnWeapons.Count-randomMaker; i++)
        {
            if (Random.value * 100 < spawnWeapons[i].dropChange)
            {



                int rand = Random.Range(0, AllChests.Count);

                    if (AllChests[rand].GetComponent<ChestLockPickScript>())
                    {
                        if (AllChests[rand].GetComponent<ChestLockPickScript>().difInt < 4)
                        {

                            GameObject tempW = (GameObject)Instantiate(spawnWeapons[i].weaponItem, gameObject.transform.position, gameObject.transform.rotation);

                            tempW.transform.SetParent(AllChests[rand].transform, false);
                            AllChests[rand].GetComponent<ChestScript>().chestObjects.Add(tempW);

                        // Setting difInt to 4 gives this chest the Master difficulty name.
                        AllChests[rand].GetComponent<ChestLockPickScript>().difInt = 4;

                        tempW.GetComponent<SlotObject>().newItem = true;

                        AllChests[rand].GetComponent<ChestScript>().NewChest();

                        break;

                        }
                    }
                
            }
        }

        // Hides the UI panel fetched in Init once the loot is placed.
        UI.SetActive(false);
    }
}
