/*
 * Runs a recall countdown each time the object is enabled and shows its progress through a
 * data-bound TimerContext. When the countdown ends, it shows the item list, stores the elapsed
 * hours, unequips the weapon and saves the profile. It then shows the reward screen if XP was
 * gained. Otherwise it deletes the scavenge save and moves to the power generator scene, through
 * ChestManager when one exists.
 */
using System;
using UnityEngine;

public class Recall : MonoBehaviour
{
    private TimerContext tc;

    public GameObject MinuteCounter;

    public float RecallTime = 5f;
    
    private bool active;

    private float timer;

    public GameObject RewardScreen;

    private void Start()
    {
        tc = new TimerContext();
        GetComponent<Slash.Unity.DataBind.Core.Presentation.ContextHolder>().Context = tc;
    }

    /// <summary>
    /// The countdown runs whenever the component is enabled; the active flag lets it end once.
    /// </summary>
    private void Update()
    {
        timer += Time.deltaTime;
        // Ratio climbs from 0 toward 1 over RecallTime and keeps rising past 1, since the timer is
        // never clamped; with RecallTime 5, it is 0.5 after 2.5 seconds.
        tc.Ratio = timer / RecallTime;
        // Once past RecallTime this block runs once, until the object is enabled again.
        if (active && timer > RecallTime)
        {
            active = false;
            InventoryScript.instance.showItemList = true;
            if (MinuteCounter != null)
            {
                PlayerPrefs.SetInt("HoursPassed", (MinuteCounter.GetComponent<Slash.Unity.DataBind.Core.Presentation.ContextHolder>().Context as TimerContext).Count);
            }
            if (InventoryScript.instance.equipedWeap != null)
            {
                // Restores the slot outline to its stored colour and clears the equipped flag and
                // the reference, so the weapon ends unequipped.
                InventoryScript.instance.equipedWeap.transform.FindChild("Outline").GetComponent<UnityEngine.UI.Image>().color = InventoryScript.instance.equipedWeap.GetComponent<SlotObject>().outlineColor;
                InventoryScript.instance.equipedWeap.GetComponent<SlotObject>().isEquiped = false;
                InventoryScript.instance.equipedWeap = null;
            }
            Data.SavePlayerProfile(GlobalGameManager.PProfile);
            if (RewardScreen != null && XP.Instance.HasGainedXP)
            {
                RewardScreen.SetActive(true);
            }
            else
            {
                Data.DeleteData("ScavangeSave");
                if (ChestManager.instance != null)
                {
                    ChestManager.instance.GoToPowerGen();
                }
                else
                {
                    LoadingScreen.Instance.Load("powergen");
                }
            }
        }
    }

    private void OnDisable()
    {
        active = false;
    }

    private void OnEnable()
    {
        active = true;
        timer = 0f;
    }
}
