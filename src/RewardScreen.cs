/*
 * Builds the end-of-level results screen. On Start it decides whether every chest was opened or
 * its lock won, totals the run's experience, credits a soft-currency bonus and fills the labels.
 * The first Next press animates the HR bar, turning half the total experience into HR points in
 * steps of 100. Progress is saved when that animation chain ends, and a second press saves the
 * profile and leaves. A rewarded video can repeat the experience and cash payout.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class RewardScreen : MonoBehaviour
{
    public Text KillCountText;
    public Text BoxesOpenedText;
    public Text ItemsFoundText;
    public Text LevelClearedText;

    public Text killCountXP;
    public Text BoxesOpenedXP;
    public Text ItemsFoundXP;
    public Text LevelClearedXP;
    public Text TotalXP;
    public Text SoftCurrencyBonus;
    public Text HRPointGUI;

    public GameObject ResultsPanel;
    public GameObject HRBar;

    public GameObject NextButton;
    private bool giveReward = false;
    public Text NextText;

    public PlayerController player;


    private ProgressStats stats;

    private bool next = true;
    private ProgressContext pc;

    private int visualizeCounter;
    private float percent;
    float currentPoint, hrpoints;
    int hrCounterpoints;
    int newHR = 0;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        Set();
    }


    public void StartVideoAdd()
    {
        VideoAdHandler.instance.ShowAdvertisement(OnGiveOutReward, OnSkip, OnFail);
		Analytics.gua.sendEventHit (AnalyticsStrings.instance.DoubleRewards,"Double XP",null,-1);
    }

    void OnSkip()
    {
    }

    void OnFail()
    {
        Debug.Log("REWARDVIDEO FAIL!");
    }

    /// <summary>
    /// Grants the run's experience again and then doubles the stored total, so any HR conversion
    /// that runs afterwards uses the doubled figure. The cash bonus is credited a second time,
    /// which is why the label shows twice the single amount.
    /// </summary>
    void OnGiveOutReward()
    {
        XP.Instance.AddExp(StatsManager.Instance.TotalExperience, "xp", StatsManager.Instance.XPSprite, "white");
        StatsManager.Instance.TotalExperience *= 2;
        TotalXP.text = StatsManager.Instance.TotalExperience.ToString();

        GlobalGameManager.PProfile.Cash += StatsManager.Instance.BonusSoftCurrency;
        SoftCurrencyBonus.text = (StatsManager.Instance.BonusSoftCurrency * 2).ToString();
    }

    void CheckAmount()
    {
        // Includes XPLevelCleared, so CheckLevelCleared must run first. Example: 4 kills × 10 + 2
        // boxes × 5 + 1 item × 20 + 50 = 120, which gives a cash bonus of 180.
        StatsManager.Instance.TotalExperience = ((StatsManager.Instance.KillCount * StatsManager.Instance.XPKill) + (StatsManager.Instance.BoxesOpened * StatsManager.Instance.XPBox) + (StatsManager.Instance.ItemsFound * StatsManager.Instance.XPItem) + (StatsManager.Instance.XPLevelCleared));

        float bonus = 1.5f * StatsManager.Instance.TotalExperience;
        StatsManager.Instance.BonusSoftCurrency = (int)bonus;
        GlobalGameManager.PProfile.Cash += StatsManager.Instance.BonusSoftCurrency;

        KillCountText.text = "" + StatsManager.Instance.KillCount;
        BoxesOpenedText.text = "" + StatsManager.Instance.BoxesOpened;
        ItemsFoundText.text = "" + StatsManager.Instance.ItemsFound;

        killCountXP.text = "" + StatsManager.Instance.KillCount * StatsManager.Instance.XPKill;
        BoxesOpenedXP.text = "" + StatsManager.Instance.BoxesOpened * StatsManager.Instance.XPBox;
        ItemsFoundXP.text = "" + StatsManager.Instance.ItemsFound * StatsManager.Instance.XPItem;
        TotalXP.text = "" + StatsManager.Instance.TotalExperience;
        SoftCurrencyBonus.text = "" + StatsManager.Instance.BonusSoftCurrency;
    }

    void CheckLevelCleared()
    {
        Debug.Log("Chest Complete Count = " + ChestManager.instance.AllChests.Count);
        Debug.Log("Level Cleared = " + StatsManager.Instance.LevelCleared);
        Debug.Log("XP = " + StatsManager.Instance.XPLevelCleared);

        // With no chests, the clear flag and its XP keep whatever values they already had.
        if (ChestManager.instance.AllChests.Count != 0)
        {
            StatsManager.Instance.LevelCleared = true;

            for (int i = 0; i < ChestManager.instance.AllChests.Count; i++)
            {
                // A chest whose lock was won counts as opened too.
                ChestLockPickScript chestLock = ChestManager.instance.AllChests[i].GetComponent<ChestLockPickScript>();
                // A single chest that is neither opened nor won is enough to fail the clear.
                if (!ChestManager.instance.AllChests[i].GetComponent<ChestScript>().isOpened && (chestLock == null || !chestLock.hasWon))
                {
                    StatsManager.Instance.LevelCleared = false;
                    break;
                }
            }

            if (StatsManager.Instance.LevelCleared == false)
            {
                LevelClearedXP.text = "-";
                StatsManager.Instance.XPLevelCleared = 0;
            }
            else
            {
                StatsManager.Instance.XPLevelCleared = 50;
                XP.Instance.AddExp(StatsManager.Instance.XPLevelCleared, "xp", null, "white");
                MessageHandler.Instance.PushMessage(StatsManager.Instance.LevelClearedSprite, "Level Cleared! xp" + StatsManager.Instance.XPLevelCleared);

                LevelClearedXP.text = "" + StatsManager.Instance.XPLevelCleared;
            }
        }
    }

    public float GetCurrentHRBar()
    {
        return player.CurrentHRBar;
    }

    public void VisualizeHRbar()
    {
        newHR = 0;
        // HRProgress is stored in points, with 100 filling the bar, so dividing by 100 gives the
        // bar ratio.
        percent = GlobalGameManager.PData.HRProgress / 100f; 
        ProgressStats.pc.HrProgress = percent;
        hrpoints = StatsManager.Instance.TotalExperience / 2f;
        float bonus = hrpoints / 100;

        // Counts the full bars this gain will complete, and each OnCheckSize pass uses up one.
        // Example: 40 progress plus 120 points (from 240 XP) gives 160 and a count of 1.
        visualizeCounter = Mathf.FloorToInt((GlobalGameManager.PData.HRProgress + hrpoints) / 100);

        HRPointGUI.text = "Human resources bonus" + "\n" + (int)hrpoints;

        Debug.Log("count =" + visualizeCounter);

        currentPoint = GlobalGameManager.PData.HRProgress + hrpoints;

        Debug.Log("____"+percent);

        // Fills to the end when the bar overflows and otherwise to the new fraction. The duration
        // scales with the empty part, so a bar 40% full takes 1.2 seconds, after a one-second
        // delay.
        DOTween.To(() => ProgressStats.pc.HrProgress, x => ProgressStats.pc.HrProgress = x, currentPoint >= 100f ? 1 : percent + bonus, 2 * (1 - percent))
            .SetEase(Ease.Linear)
            .OnComplete(OnCheckSize)
            .SetDelay(1);
    }

    void OnCheckSize()
    {
        // Continuing the example, 160 points award one HR and leave 60, and the bar resets and
        // tweens to 0.6. The next pass finds the counter at 0 and saves.
        if (visualizeCounter > 0)
        {
            if (currentPoint >= 100f)
            {
                stats.HumanResources++;
                MessageHandler.Instance.PushMessage(StatsManager.Instance.HRXPSprite, "+1 HR");
                currentPoint -= 100f;
                percent = currentPoint / 100;
                newHR++;
                ProgressStats.pc.HrProgress = 0;
            }

            DOTween.To(() => ProgressStats.pc.HrProgress, x => ProgressStats.pc.HrProgress = x, currentPoint >= 100f ? 1 : percent, 2)
                .SetEase(Ease.Linear)
                .OnComplete(OnCheckSize);
            visualizeCounter--;
        }
        else
        {

            // Leftover points carry into the next run, and the number of HR gained here is stored
            // in PlayerPrefs.
            GlobalGameManager.PData.HRProgress = currentPoint;
            PlayerPrefs.SetInt("NewHRCount", newHR);
            Data.SaveProgress(GlobalGameManager.PData);

            // Leaving becomes possible only after progress has been saved.
            NextButton.SetActive(true);
        }
    }

    public void AddHRBar(int hr)
    {
        AddHR(hr);
    }

    public bool AddHR(int hr)
    {
        // Copies the player's current bar value into saved progress and saves it, returning true
        // in every case.
        GlobalGameManager.PData.HRProgress = player.CurrentHRBar;
        Data.SaveProgress(GlobalGameManager.PData);

        return true;
    }

    void Set()
    {
        pc = ProgressStats.pc;
        GetComponent<Slash.Unity.DataBind.Core.Presentation.ContextHolder>().Context = pc;
        stats = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ProgressStats>();

        CheckLevelCleared();
        CheckAmount();

        player.TeleportPlayer();
    }

    public void ShowHRBar()
    {
        // The first press reveals the bar, relabels the button and hides it until the animation
        // ends. The next press saves the profile and moves on.
        if (next)
        {
            HRBar.SetActive(true);
            NextText.text = "CAMP";
            VisualizeHRbar();
            next = false;
            NextButton.SetActive(false);
        }

        else
        {
            Data.SavePlayerProfile(GlobalGameManager.PProfile);
            ChestManager.instance.GoToPowerGen();
        }
    }
}
