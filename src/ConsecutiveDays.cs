/*
 * Runs a daily reward panel that stays visible only when the inventory reports a first start, and
 * clears that flag as it does. The day index is restored from PlayerPrefs, and the claim button is
 * enabled once 24 hours have passed since the profile timestamp. Update feeds the remaining
 * seconds to the bound TimerContext. Claiming plays a video ad. When it completes, the current
 * day's reward is granted and the day advances, wrapping past the last reward. The timestamp,
 * profile and count are then saved before InitTime refreshes the panel.
 */
using System;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;
using UnityEngine.UI;

public class ConsecutiveDays : MonoBehaviour
{
  private TimerContext tc;
  private DateTime NextStamp;
  private TimeSpan timeDiff;

  public Color isActive;
  public Color notActive;

  public GameObject claimButt;
  public Transform Panel;

  public int dayCounter;
  public bool firstTry;

  public RewardCouple[] videoRewards;

  public GameObject weaponReward;

  private RewardCouple currentReward;

  private void Start()
  {
    if (InventoryScript.instance.firstStart)
    {
      InventoryScript.instance.firstStart = false;
    }
    else
    {
      gameObject.SetActive(false);
    }

    dayCounter = PlayerPrefs.GetInt("DayCount");

    // Only a player with no stored count makes the first claim, enabled without a timestamp; a
    // count wrapped back to zero waits for its timestamp.
    if (!PlayerPrefs.HasKey("DayCount"))
    {
      firstTry = true;
    }
    //if we are opening this app for the first time
    tc = new TimerContext();
    GetComponent<ContextHolder>().Context = tc;
    dayCounter = PlayerPrefs.GetInt("DayCount", 0);

    InitTime();
  }

  void InitTime()
  {
    // When firstTry is set NextStamp is not assigned here, and the button is enabled by firstTry
    // alone.
    if (!firstTry)
    {
      NextStamp = GlobalGameManager.PProfile.TimeStamp.AddHours(24);
    }

    // Seconds until the next claim: a timestamp 20 h ago puts NextStamp 4 h ahead, giving 14400
    // and a disabled button.
    int seconds = (int)NextStamp.Subtract(DateTime.Now).TotalSeconds;

    claimButt.GetComponent<Button>().interactable = (seconds <= 0 || firstTry);

    // dayCounter also indexes Panel's children, so it must stay below the number of day slots.
    Panel.GetChild(dayCounter).GetComponent<Outline>().effectColor = isActive;

    // Writes each amount into the third child of its slot; the loop stops one short of
    // videoRewards.Length, so the last slot's text is not written here.
    for (int i = 0; i < videoRewards.Length - 1; i++)
    {
      Panel.GetChild(i).GetChild(2).GetComponent<Text>().text = videoRewards[i].Amount.ToString();
    }
  }

  private void Update()
  {
    int seconds = (int)NextStamp.Subtract(DateTime.Now).TotalSeconds;

    // The condition reduces to seconds >= 0, so the timer only receives non-negative values and
    // keeps its last count once the wait has passed.
    if (seconds >= 0 || (seconds >= 0 && !firstTry))
    {
      tc.TotalSeconds = seconds;
    }
  }

  //called via button
  public void StartVideoAdd()
  {
    // The reward is captured before the ad so the completion callback grants the day that was
    // active when the button was pressed.
    currentReward = videoRewards[dayCounter];

    VideoAdHandler.instance.ShowAdvertisement(OnGiveOutReward, OnSkip, OnFail);
    Analytics.gua.sendEventHit(AnalyticsStrings.instance.consecutiveDays, dayCounter.ToString());
  }

  private void OnSkip()
  {
  }

  private void OnFail()
  {
  }

  private void OnGiveOutReward()
  {
    switch (currentReward.CashType)
    {
      case Currency.Hard:
        WeaponDealer.instance.progressStats.HardCash += currentReward.Amount;
        WeaponDealer.instance.UpdateCash();
        break;
      case Currency.Soft:
        WeaponDealer.instance.progressStats.SoftCash += currentReward.Amount;
        WeaponDealer.instance.UpdateCash();
        break;
      case Currency.Weapon:
        GameObject WeapToIns = Instantiate(weaponReward);
        WeapToIns.transform.SetParent(InventoryScript.instance.objectChestScreen.transform, false);

        WeapToIns.GetComponent<SlotObject>().Init();
        WeaponDealer.instance.Save();

        break;
    }
    Panel.GetChild(dayCounter).GetComponent<Outline>().effectColor = notActive;

    WeaponDealer.instance.softCur.text = GlobalGameManager.PProfile.Cash.ToString();
    WeaponDealer.instance.hardCur.text = GlobalGameManager.PProfile.HardCash.ToString();

    // With 7 rewards, claiming at index 6 wraps dayCounter back to 0.
    dayCounter++;
    dayCounter %= videoRewards.Length;

    firstTry = false;

    // The new stamp is stored before InitTime, so the recomputed NextStamp lies 24 hours after
    // this claim and the button becomes disabled.
    GlobalGameManager.PProfile.TimeStamp = DateTime.Now;
    Data.SavePlayerProfile(GlobalGameManager.PProfile);
    PlayerPrefs.SetInt("DayCount", dayCounter);

    InitTime();
  }
}

/// <summary>
/// Pairs a currency type with an amount, one entry per day slot.
/// </summary>
[Serializable]
public class RewardCouple
{
  public Currency CashType;
  public int Amount;
}
