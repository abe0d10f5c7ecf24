/*
 * Opens the lock-picking minigame for a chest. Init takes the shared labels and panel from the
 * InventoryScript singleton, so it must run before OpenLockPickMenu uses them. OpenLockPickMenu
 * spawns a fresh copy of the lockPickSystem prefab, passes it a difficulty and a stamina value,
 * fills the labels and fades the panel in. difInt, which ChestManager raises as it fills the
 * chest, chooses the difficulty name.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;


public class ChestLockPickScript : MonoBehaviour
{

    public GameObject lockPickSystem;
    public GameObject lockPickPanelUI;
    
    public VariableManager vMan;
    public LockManagerScript lMan;
    public DifficultyManagerScript difficultyMan;

    public int pickStam = 3;

    public List<int> ExecutionOrder = new List<int>() { 5, 5, 5, 5, 5 };
    public List<GameObject> lockPins = new List<GameObject>();

    public Text displayDif;
    public Text triesLeft;
    
    /// <summary>
    /// Static, so every chest shares it: opening any chest's menu destroys the copy spawned by
    /// whichever chest opened last.
    /// </summary>
    private static GameObject newSystem;

    public string[] lockPickDifficultyString;
    /// <summary>
    /// Index into lockPickDifficultyString. For example, a chest given two items has 2, which is
    /// Pioneer, and a chest given a weapon has 4, which is Master.
    /// </summary>
    public int difInt;



    public bool hasWon;

    public Tween lockPickTween;

    public bool lockDifficulty;

    public void Init()
    {
        displayDif = InventoryScript.instance.diffText;
        triesLeft = InventoryScript.instance.triesLeft;
        lockPickPanelUI = InventoryScript.instance.lockPickPanel;
        lockPickDifficultyString = new string[6];
        lockPickDifficultyString[0] = "Newbie";
        lockPickDifficultyString[1] = "Apprentice";
        lockPickDifficultyString[2] = "Pioneer";
        lockPickDifficultyString[3] = "Professional";
        lockPickDifficultyString[4] = "Master";
    }

    public void OpenLockPickMenu()
    {

        if (!hasWon)
        {
            // One lock-pick system at a time: its scripts find their state by tag, and the copy's own
            // state and pins are the ones the values below are handed to.
            if (newSystem != null) { newSystem.SetActive(false); Destroy(newSystem); }
            newSystem = Instantiate(lockPickSystem);
            vMan = newSystem.GetComponentInChildren<VariableManager>();
            lMan = newSystem.GetComponentInChildren<LockManagerScript>();
            difficultyMan = newSystem.GetComponentInChildren<DifficultyManagerScript>();

            lockPins.Clear();
            lockPins.AddRange(lMan.Pins);

            // The chosen difficulty reaches the minigame only while exactly three tries remain,
            // which with the default maxTries of 3 means before any attempt. Otherwise the
            // minigame gets "Other", though the label below still shows the chosen name.
            if(InventoryScript.instance.usedChest.GetComponent<ChestScript>().maxTries - InventoryScript.instance.usedChest.GetComponent<ChestScript>().timesTried == 3)
            {
                vMan.difficulty = lockPickDifficultyString[difInt];
            }
            else
            {
                vMan.difficulty = "Other";
            }

            vMan.lockpickStamina = pickStam;

            displayDif.text = lockPickDifficultyString[difInt];
            triesLeft.text = (InventoryScript.instance.usedChest.GetComponent<ChestScript>().maxTries - InventoryScript.instance.usedChest.GetComponent<ChestScript>().timesTried).ToString();

            lockPickPanelUI.SetActive(true);

            // The tween is built once and kept with SetAutoKill(false), so later openings restart
            // the same fade instead of creating a new tween.
            if (lockPickTween == null){
               
                lockPickTween = lockPickPanelUI.transform.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetEase(Ease.Linear).SetAutoKill(false);
  
            }

            // Clears any completion callback left on the reused tween, so restarting it only fades
            // the panel in.
            lockPickTween.OnComplete(null);

            lockPickTween.Restart();

            InventoryScript.instance.chestTweenOpen.Pause();

                InventoryScript.instance.NewLockSystem.NewSystem();

            lockDifficulty = true;

        }


    }

}
