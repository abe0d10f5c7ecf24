/*
 * Data-binding context for one facility's panel. Each Property backs a public accessor that bound
 * UI reads, and the action methods work on the FacilityController given to the constructor.
 * AddInput moves one unit of water, food or batteries from ProgressStats into the facility's
 * ResourcePool. Which of the three it uses depends on which user name equals the facility's name.
 * UpgradeSoft and UpgradeHard charge the cost for the current level from ProgressStats and call
 * Upgrade, which upgrades the facility and saves. When a WeaponDealer exists, Upgrade also awards
 * XP and plays sounds.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

public class ResourceGeneratorContext : Context {
    #region Non Inspector Variables

    /// <summary>
    /// Set by the constructor; every action method dereferences it without a check.
    /// </summary>
    public FacilityController Facility;

    #endregion

    #region Variables

    /// <summary>
    /// Each Property holds a value that the binding observes, and writing through the matching
    /// public setter is what updates the bound UI.
    /// </summary>
    private readonly Property<string> nameProperty = new Property<string>();

    private readonly Property<bool> enableProperty = new Property<bool>();
    private readonly Property<Sprite> iconProperty = new Property<Sprite>();
    private readonly Property<string> powerProperty = new Property<string>();
    private readonly Property<string> inputProperty = new Property<string>();

    private readonly Property<string> levelProperty = new Property<string>();
    private readonly Property<float> levelProgresBarProperty = new Property<float>();

    private readonly Property<string> capacityProperty = new Property<string>();
    private readonly Property<string> storageProperty = new Property<string>();

    private readonly Property<string> hrContentProperty = new Property<string>();
    private readonly Property<string> hrCapacityProperty = new Property<string>();
    private readonly Property<string> hrTimeProperty = new Property<string>();

    private readonly Property<string> nextCapacityProperty = new Property<string>();
    private readonly Property<string> nextFoodProperty = new Property<string>();
    private readonly Property<string> nextWaterProperty = new Property<string>();
    private readonly Property<string> nextPowerProperty = new Property<string>();

    private readonly Property<string> foodProductionLossProperty = new Property<string>();
    private readonly Property<string> waterProductionLossProperty = new Property<string>();
    private readonly Property<string> powerProductionLossProperty = new Property<string>();

    private readonly Property<bool> powerInActiveProperty = new Property<bool>();
    private readonly Property<bool> hrInActiveProperty = new Property<bool>();

    private readonly Property<string> upgradePriceProperty = new Property<string>();

    private readonly Property<string> upgradeHardPriceProperty = new Property<string>();

    #endregion


    #region Getter - Setter

    /// <summary>
    /// Every accessor below only forwards to its Property's Value. Most of them are strings, so
    /// callers format numbers before assigning them.
    /// </summary>
    public float LevelProgresBar {
        get { return this.levelProgresBarProperty.Value; }
        set { this.levelProgresBarProperty.Value = value; }
    }

    public string NextCapacity {
        get { return this.nextCapacityProperty.Value; }
        set { this.nextCapacityProperty.Value = value; }
    }

    public string NextFood {
        get { return this.nextFoodProperty.Value; }
        set { this.nextFoodProperty.Value = value; }
    }

    public string NextWater {
        get { return this.nextWaterProperty.Value; }
        set { this.nextWaterProperty.Value = value; }
    }

    public string NextPower {
        get { return this.nextPowerProperty.Value; }
        set { this.nextPowerProperty.Value = value; }
    }

    public string Name {
        get { return this.nameProperty.Value; }
        set { this.nameProperty.Value = value; }
    }

    public bool Enable {
        get { return this.enableProperty.Value; }
        set { this.enableProperty.Value = value; }
    }

    public Sprite Icon {
        get { return this.iconProperty.Value; }
        set { this.iconProperty.Value = value; }
    }

    public string HrTime {
        get { return this.hrTimeProperty.Value; }
        set { this.hrTimeProperty.Value = value; }
    }

    public string Power {
        get { return this.powerProperty.Value; }
        set { this.powerProperty.Value = value; }
    }

    public string Input {
        get { return this.inputProperty.Value; }
        set { this.inputProperty.Value = value; }
    }

    public string Level {
        get { return this.levelProperty.Value; }
        set { this.levelProperty.Value = value; }
    }

    public string Storage {
        get { return this.storageProperty.Value; }
        set { this.storageProperty.Value = value; }
    }

    public string Capacity {
        get { return this.capacityProperty.Value; }
        set { this.capacityProperty.Value = value; }
    }

    public string HrContent {
        get { return this.hrContentProperty.Value; }
        set { this.hrContentProperty.Value = value; }
    }

    public string HrCapacity {
        get { return this.hrCapacityProperty.Value; }
        set { this.hrCapacityProperty.Value = value; }
    }

    public string FoodProductionLoss {
        get { return this.foodProductionLossProperty.Value; }
        set { this.foodProductionLossProperty.Value = value; }
    }

    public string WaterProductionLoss {
        get { return this.waterProductionLossProperty.Value; }
        set { this.waterProductionLossProperty.Value = value; }
    }

    public string PowerProductionLoss {
        get { return this.powerProductionLossProperty.Value; }
        set { this.powerProductionLossProperty.Value = value; }
    }

    public bool PowerInActive {
        get { return this.powerInActiveProperty.Value; }
        set { this.powerInActiveProperty.Value = value; }
    }

    public bool HrInActive {
        get { return this.hrInActiveProperty.Value; }
        set { this.hrInActiveProperty.Value = value; }
    }

    public string UpgradePrice {
        get { return this.upgradePriceProperty.Value; }
        set { this.upgradePriceProperty.Value = value; }
    }

    public string UpgradeHardPrice {
        get { return this.upgradeHardPriceProperty.Value; }
        set { this.upgradeHardPriceProperty.Value = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Cached once at construction and left null if no GameManager-tagged object exists then.
    /// UpgradeHard and UpgradeSoft read it without a null check, so it must be set before they run.
    /// </summary>
    private ProgressStats progressStats;

    public ResourceGeneratorContext(FacilityController fc) {
        this.Facility = fc;

        // Looks the tagged object up first and only then fetches its ProgressStats component.
        if (GameObject.FindGameObjectWithTag("GameManager")) {
            this.progressStats = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ProgressStats>();
        }
    }


    public void AddInput() {
        var flagHasResource = false;
        var pool = this.Facility.GetComponent<ResourcePool>();

        // A full pool takes no unit, so the player's stock stays as it was.
        if (pool.IsFull) {
            return;
        }

        // Fetched fresh on each call rather than using the cached field, so a GameManager-tagged
        // object must exist at call time.
        var refProgressStats = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ProgressStats>();

        // The facility's name picks which stock it draws on. The checks run in the order water,
        // food, batteries, so only the first match counts, and a facility that matches none never
        // gains a unit. For example, with Water at 3 and WaterUser equal to the facility's name,
        // Water drops to 2 and the pool's Content rises by one.
        if (refProgressStats.WaterUser == this.Facility.name) {
            if (refProgressStats.Water > 0) {
                refProgressStats.Water--;
                flagHasResource = true;
            }
        }
        else if (refProgressStats.FoodUser == this.Facility.name) {
            if (refProgressStats.Food > 0) {
                refProgressStats.Food--;
                flagHasResource = true;
            }
        }
        else if (refProgressStats.BatteriesUser == this.Facility.name) {
            if (refProgressStats.Batteries > 0) {
                refProgressStats.Batteries--;
                flagHasResource = true;
            }
        }

        if (flagHasResource) {
            this.Facility.GetComponent<ResourcePool>().Content++;
            // Stats are refreshed after Content changes so that they reflect the new amount.
            this.Facility.UpdateStats();
        }

        if (!flagHasResource) {
            // The message uses a rich-text color tag to show in red.
            MessageHandler.Instance.PushMessage(this.Facility.Icon, "<color=red>Out of input resources!</color>");
        }

        // Saved on every call below a full pool, even when no unit was taken.
        Data.SavePlayerProfile(GlobalGameManager.PProfile);
        Data.SaveProgress(GlobalGameManager.PData);
    }

    public void ShowHelp() {
    }

    /// <summary>
    /// Each change to HR is followed by UpdateStats so that derived values refresh.
    /// </summary>
    public void AddHR() {
        this.Facility.AddHR();
        this.Facility.UpdateStats();
    }

    public void RemoveHR() {
        this.Facility.RemoveHR();
        this.Facility.UpdateStats();
    }

    /// <summary>
    /// Runs only after a cost has been deducted. It saves straight after UpgradeFacility, before
    /// any XP or sound, and the save happens whether or not a WeaponDealer exists.
    /// </summary>
    private void Upgrade() {
        this.Facility.UpgradeFacility();

        var reachedMilestone = false;

        Debug.Log(GlobalGameManager.PProfile.Cash);
        Debug.Log(GlobalGameManager.PProfile.HardCash);

        Data.SavePlayerProfile(GlobalGameManager.PProfile);
        Data.SaveProgress(GlobalGameManager.PData);

        if (WeaponDealer.instance != null) {
            // A milestone is any level listed in UpgradeIndices. For example, if Level is 5 and
            // the list holds 5, the clip at index 5 plays and XP is 100 × 5 = 500. Any other level
            // gets a flat 100.
            for (var i = 0; i < this.Facility.UpgradeIndices.Length; i++) {
                if (this.Facility.Level == this.Facility.UpgradeIndices[i]) {
                    reachedMilestone = true;
                    WeaponDealer.instance.audioPlayer.PlayOneShot(WeaponDealer.instance.audioPlayer.GetComponent<SoundClips>().sounds[5]);
                    break;
                }
            }

            if (reachedMilestone) {
                XP.Instance.AddExp(100 * this.Facility.Level, "Facility milestone", this.Facility.Icon, "green");
            }
            else {
                XP.Instance.AddExp(100, "Facility upgrade", this.Facility.Icon, "green");
            }


            WeaponDealer.instance.PlayBuySound();
        }
    }

    /// <summary>
    /// At MaxUpgrade it returns without charging anything.
    /// </summary>
    public void UpgradeHard() {
        if (this.Facility.Level == this.Facility.MaxUpgrade) return;

        // Costs are indexed by Level − 1, so a level-1 facility pays table entry 0.
        if (this.progressStats.HardCash >= this.Facility.UpgradeCostTableHardCash[this.Facility.Level - 1]) {
            this.progressStats.HardCash -= this.Facility.UpgradeCostTableHardCash[this.Facility.Level - 1];
            this.Upgrade();
        }
        else if (WeaponDealer.instance != null) {
            // A shortage of either currency opens the same notEnoughGears panel.
            WeaponDealer.instance.notEnoughGears.SetActive(true);
        }
    }

    /// <summary>
    /// Mirrors UpgradeHard, using SoftCash and UpgradeCostTable instead.
    /// </summary>
    public void UpgradeSoft() {
        if (this.Facility.Level == this.Facility.MaxUpgrade) return;

        if (this.progressStats.SoftCash >= this.Facility.UpgradeCostTable[this.Facility.Level - 1]) {
            this.progressStats.SoftCash -= this.Facility.UpgradeCostTable[this.Facility.Level - 1];
            this.Upgrade();
        }
        else if (WeaponDealer.instance != null) {
            WeaponDealer.instance.notEnoughGears.SetActive(true);
        }
    }

    #endregion
}
