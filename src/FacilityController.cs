/*
 * Drives one building whose Level, clamped to 1..MaxUpgrade, selects storage capacity, upgrade
 * prices, the visible model prefab and the consumption table for its ResourceBurner. Assigned HR
 * sets the production tick time. Setting HasPower or HasHR recomputes whether the facility can
 * operate and pushes that to its resource pools and ExternalFacility add-ons. Changes go through
 * UpdateStats, which sets the ticker, model and pool capacity before rebuilding the
 * ResourceGeneratorContext that the QuickUI or selection UI binds to. Start creates that context
 * before LevelInit, since every update step writes into it.
 */
using UnityEngine;
using System;
using Slash.Unity.DataBind.Core.Presentation;
using DG.Tweening;

public class FacilityController : MonoBehaviour, IUpgradeFX
{

  [Header("Basic")]
  public string DataBlock = "PowerGenerator";

  public int Level = 1;

  public int MaxUpgrade = 20;

  [Header("UI")]
  public GameObject QuickUI;

  public Sprite Icon;

  [Header("Resource Pool")]
  public ResourcePool RP;

  [Header("Resource burner")]
  public ResourceBurner RB;

  [Header("Human resources")]

  public HumanResources HR;

  public HRResourceBurner HRB;

  [Header("AUX")]
  public ResourceBurner ARB;

  public ExternalFacility[] ExternalFacilties;

  [Header("Upgrade tables")]
  public GameObject[] UpgradePrefabs;

  public int[] StorageUpgrade;

  public int[] UpgradeCostTable;

  public int[] UpgradeCostTableHardCash;

  public int[] UpgradeIndices;

  public ResourceBurnerUpgradeTable[] ProductionRB;

  [Header("Production Time")]
  public TickResourceSubscriber Ticker;

  public int[] TimeTable;

  public ResourceGeneratorContext UIContext;

  public event Action OnVisualUpgrade;

  public event Action OnUpgrade;

  public bool HasPower
  {
    get
    {
      return hasPower;
    }
    set
    {
      hasPower = value;
      EnablePool(CanOperate());
      EnableExternal();
      UpdateUIContext();
    }
  }

  /// <summary>
  /// The getter recomputes hasHR from HR.Assigned, so HR must be set; assigning a value only
  /// triggers the refresh.
  /// </summary>
  public bool HasHR
  {
    get
    {
      hasHR = HR.Assigned > 0;
      return hasHR;
    }
    set
    {
      hasHR = value;
      EnablePool(CanOperate());
      EnableExternal();
      UpdateUIContext();
    }
  }

  /// <summary>
  /// Without HR only power is needed; with HR at least one assigned worker is needed as well.
  /// </summary>
  private bool CanOperate()
  {
    if (HR == null && HasPower)
    {
      return true;
    }
    if (HR != null && HasHR && HasPower)
    {
      return true;
    }

    return false;
  }

  void EnableExternal()
  {
    if (ExternalFacilties != null)
    {
      for (int i = 0; i < ExternalFacilties.Length; i++)
      {
        ExternalFacilties[i].SetFacilityActivity(CanOperate());
      }
    }
  }

  void EnablePool(bool v)
  {
    if (RP != null)
    {
      RP.IsActive = v;
    }

    // resourcePool is the ResourcePool on this GameObject, found in Start.
    if (resourcePool != null)
    {
      resourcePool.IsActive = v;
    }
  }

  private ResourcePool resourcePool;

  private bool hasPower = true;

  private bool hasHR = true;

  public void AddHR() //from canvas
  {
    if (HR == null)
    {
      Debug.LogWarning("No Human resources attached");
      return;
    }

    // The validation already moves one person out of the shared pool, so Assigned is raised only
    // after it succeeds.
    if (!ValidateHRChange(1, true))
    {
      return;
    }


    HR.Assigned++;
    HasHR = HR.Count > 0;
    UpdateStats();
  }

  /// <summary>
  /// Checks the limits and, when they pass, moves changeCount people between the ResourcePool of
  /// the object tagged HRPool and this facility: adding takes from that pool, removing returns to
  /// it. With no tagged object the change is allowed and no pool is touched.
  /// </summary>
  private bool ValidateHRChange(int changeCount, bool add)
  {
    if (!add && HR.Count == 0)
    {
      return false;
    }

    if (add && HR.Count == HR.Max)
    {
      return false;
    }

    //as long as it doesnt exceed the max pop, it should proceed
    var main = GameObject.FindGameObjectWithTag("HRPool");

    if (main == null)
    {
      Debug.LogWarning("No HR Pool found, returning true anyway");
      return true;
    }

    ResourcePool rp = main.GetComponent<ResourcePool>();

    if (!add)
    {
      // Removing is refused when the shared pool is already at capacity.
      if (rp.Content == rp.Capacity)
      {
        return false;
      }

      rp.In(changeCount);
    }
    else
    {
      if (rp.Content == 0)
      {
        return false;
      }

      rp.Out(changeCount);
    }
    return true;
  }

  public void RemoveHR()
  {
    if (HR == null)
    {
      Debug.LogWarning("No Human resources attached");
      return;
    }

    if (!ValidateHRChange(1, false))
    {
      return;
    }

    HR.Assigned--;
    HasHR = HR.Count > 0;
    UpdateStats();
  }

  public void LevelInit()
  {
    // Clamps a saved or inspector Level into range before applying it, so Level 0 becomes 1.
    Level = Mathf.Clamp(Level, 1, MaxUpgrade);
    UpdateStats();
    UpgradeExternal();
  }

  public void UpgradeFacility()
  {
    // At the cap the level stays at MaxUpgrade, but UpdateStats still runs and each external
    // facility's Upgrade is still called.
    Level++;
    Level = Mathf.Clamp(Level, 1, MaxUpgrade);

    UpdateStats();
    UpgradeExternal();
  }

  private void UpgradeExternal()
  {
    if (ExternalFacilties != null)
    {
      for (int i = 0; i < ExternalFacilties.Length; i++)
      {
        ExternalFacilties[i].Upgrade();
      }
    }
  }

  private void DowngradeExternal()
  {
    if (ExternalFacilties != null)
    {
      for (int i = 0; i < ExternalFacilties.Length; i++)
      {
        ExternalFacilties[i].Downgrade();
      }
    }
  }

  public void DownGradeFacility()
  {
    Level--;
    Level = Mathf.Clamp(Level, 1, MaxUpgrade);

    UpdateStats();
    DowngradeExternal();
  }

  void Start()
  {
    // The context must exist before any subscription fires or LevelInit writes into it.
    UIContext = new ResourceGeneratorContext(this);
    if (QuickUI != null)
      QuickUI.GetComponent<ContextHolder>().Context = UIContext;

    if (RP != null)
      RP.OnResourceChange += UpdateUIContext;

    resourcePool = GetComponent<ResourcePool>();
    if (resourcePool != null && resourcePool != RB)
      resourcePool.OnResourceChange += UpdateUIContext;

    LevelInit();
  }

  void UpdateUIContext()
  {
    UIContext.Icon = Icon;
    UIContext.Level = Level.ToString() + "/" + MaxUpgrade;
    // Tweens the bar to Level/MaxUpgrade over 0.2 s; level 5 of 20 gives 0.25.
    DOTween.To(() => UIContext.LevelProgresBar, x => UIContext.LevelProgresBar = x, Level / (float)MaxUpgrade, 0.2f);

    if (resourcePool != null)
    {
      UIContext.Input = resourcePool.Content.ToString();
    }

    if (TimeTable != null && HR != null && HR.Assigned != 0)
    {
      // TimeTable is indexed by assigned workers minus one, clamped to the HR limit: 3 workers of
      // 5 read TimeTable[2].
      int index = Mathf.Clamp(HR.Assigned - 1, 0, HR.Max - 1);

      UIContext.HrTime = "1" + "/" + TimeTable[index] + "s";
      UIContext.HrContent = HR.Assigned + "/" + HR.Max;
    }
    else
    {
      UIContext.HrTime = "-";
      UIContext.HrContent = "-";
    }

    //no upgrade table, then so 
    if (UpgradeCostTable.Length == 0 || Level == MaxUpgrade)
    {
      UIContext.UpgradePrice = "-";
    }
    else
    {
      // Cost tables are indexed by Level - 1, so level 1 shows entry 0.
      UIContext.UpgradePrice = UpgradeCostTable[Level - 1].ToString();
    }

    if (UpgradeCostTableHardCash.Length == 0 || Level == MaxUpgrade)
    {
      UIContext.UpgradeHardPrice = "-";
    }
    else
    {
      UIContext.UpgradeHardPrice = UpgradeCostTableHardCash[Level - 1].ToString();
    }

    if (HR != null)
    {
      UIContext.HrInActive = HR.Count == 0;
    }

    UpdateNext();
    UpdateStorageUIContext();
    UpdateAux();
    UpdateWarningsUIContext();
    UpdateResourceBurner();
  }

  void UpdateAux()
  {
    if (ARB == null)
    {
      return;
    }

    foreach (var burnerCons in ARB.Resources)
    {
      string burnerName = burnerCons.ResourceHolder.name;
      string consumpAmount = burnerCons.Consumption.ToString();

      UpdateLoss(burnerName, consumpAmount);
    }
  }

  void UpdateNext()
  {
    //at max level, everything set to - 
    UIContext.NextCapacity = "-";
    UIContext.NextFood = "-";
    UIContext.NextPower = "-";
    UIContext.NextWater = "-";
    if (Level == MaxUpgrade)
      return;

    // StorageUpgrade is indexed by Level here, one past UpdatePoolCapacity's Level - 1, which
    // gives the next level's capacity.
    if (StorageUpgrade.Length != 0)
      UIContext.NextCapacity = StorageUpgrade[Level].ToString();


    //get the upgrades
    //if an upgrade exists
    if (ProductionRB != null && ProductionRB.Length > 1 && CurrentRUT + 1 < ProductionRB.Length && ProductionRB[CurrentRUT + 1].level == Level + 1)
    {
      // Next values show only when the following table starts exactly at Level + 1: with tables at
      // levels 1 and 5, only level 4 shows them.
      var list = ProductionRB[CurrentRUT + 1].RBC;

      foreach (var item in list)
      {
        string nm = item.Name;

        if (nm == "PowerStorage")
        {
          UIContext.NextPower = item.Consumption.ToString();
        }
        else if (nm == "WaterStorage")
        {
          UIContext.NextWater = item.Consumption.ToString();
        }
        else if (nm == "FoodStorage")
        {
          UIContext.NextFood = item.Consumption.ToString();
        }
      }
    }
  }

  void UpdateStorageUIContext()
  {
    if (RP == null)
    {
      UIContext.Storage = "-";
    }
    else
    {
      // Content shows at most two decimals, e.g. 12.5/100.
      UIContext.Storage = RP.Content.ToString("0.##") + "/" + RP.Capacity;
    }

    if (resourcePool != null)
    {
      UIContext.Input = resourcePool.Content.ToString();
    }
  }

  //this is called by hotspot script on raycast.
  public void OnSelected()
  {
    // Binds this facility's context to the object tagged UIContext, when one exists.
    var go = GameObject.FindGameObjectWithTag("UIContext");

    if (go != null)
    {
      go.GetComponent<ContextHolder>().Context = UIContext;
    }
  }

  void OnDeselect()
  {
  }

  /// <summary>
  /// Pool capacity is set before UpdateUIContext formats the storage text.
  /// </summary>
  public void UpdateStats()
  {
    UpdateProductionTime();
    UpdateModels();
    UpdatePoolCapacity();
    UpdateUIContext();
  }

  void UpdateWarningsUIContext()
  {
    UIContext.PowerInActive = !hasPower;
  }

  void UpdatePoolCapacity()
  {
    if (RP != null)
    {
      // Level 1 reads entry 0, so StorageUpgrade needs an entry for each level reached while RP is
      // set.
      RP.Capacity = StorageUpgrade[Level - 1];
    }
  }

  GameObject currentModel;

  void UpdateModels()
  {
    // Picks the prefab for the level from the UpgradeIndices thresholds, raises OnVisualUpgrade
    // when it differs from the shown one, and leaves only that prefab active.
    if (UpgradePrefabs == null || UpgradePrefabs.Length == 0)
    {
      return;
    }

    //if is just init
    if (currentModel == null)
    {
      // On the first call the first prefab counts as current, so starting above the first
      // threshold still raises OnVisualUpgrade.
      currentModel = UpgradePrefabs[0];
    }

    int length = UpgradePrefabs.Length;

    int finalIndex = 0;
    int conditionLength = UpgradeIndices.Length;
    int next = 0;

    for (int i = 0; i < conditionLength; i++)
    {
      // Pairs each threshold with the next one, capped at the last. With indices {1,5,10}, level 7
      // falls in [5,10) and picks model 1, and level 10 or more picks model 2.
      next = Mathf.Clamp(i + 1, 0, conditionLength - 1);

      if (Level >= UpgradeIndices[i] && (Level < UpgradeIndices[next] || next == i))
      {
        finalIndex = i;
        break;
      }
      else
      {
        if (Level == UpgradeIndices[next])
        {
          finalIndex = next;
          break;
        }
      }

    }

    // Clamping to the prefab count makes thresholds beyond the last prefab reuse it.
    finalIndex = Mathf.Clamp(finalIndex, 0, length - 1);

    if (currentModel != UpgradePrefabs[finalIndex])
    {
      if (OnVisualUpgrade != null)
      {
        OnVisualUpgrade();
      }
    }

    // The old model is deactivated before the new one is activated, so when both are the same it
    // ends active.
    currentModel.SetActive(false);
    currentModel = UpgradePrefabs[finalIndex];
    currentModel.SetActive(true);
  }

  void UpdateProductionTime()
  {
    if (Ticker == null || HR == null)
    {
      return;
    }

    // Zero assigned workers clamps to index 0, the same entry as one worker.
    int index = Mathf.Clamp(HR.Assigned - 1, 0, HR.Max - 1);

    Ticker.SecondsPerTick = TimeTable[index];
  }

  /// <summary>
  /// Index of the ProductionRB table in use, kept between calls; UpdateNext reads it before
  /// UpdateResourceBurner moves it in the same refresh.
  /// </summary>
  int CurrentRUT = 0;

  void UpdateResourceBurner()
  {
    if (ProductionRB == null || RB == null || ProductionRB.Length == 0)
    {
      return;
    }


    ResourceBurnerUpgradeTable currentUpgrade = null;
    int nextIndex = 0;
    // Steps back to the table the level still reaches, e.g. after a downgrade.
    while (CurrentRUT > 0 && Level < ProductionRB[CurrentRUT].level)
    {
      CurrentRUT--;
    }

    // Moves forward through every table whose level the facility has reached, so a saved level
    // loads with its own table.
    nextIndex = Mathf.Clamp(CurrentRUT + 1, 0, ProductionRB.Length - 1);

    // Stops at the last table, where nextIndex clamps to CurrentRUT. With tables at levels 1, 5
    // and 10 and Level 7, it steps from 0 to 1 and stops since 7 < 10.
    while (nextIndex != CurrentRUT && Level >= ProductionRB[nextIndex].level)
    {
      CurrentRUT = nextIndex;
      currentUpgrade = ProductionRB[nextIndex];
      nextIndex = Mathf.Clamp(CurrentRUT + 1, 0, ProductionRB.Length - 1);
    }

    //if is null
    if (currentUpgrade == null)
    {
      // With no forward step the current table is applied again, e.g. after stepping back.
      currentUpgrade = ProductionRB[CurrentRUT];
    }



    //reset values
    ResetLossUI();

    //set the values
    for (int i = 0; i < currentUpgrade.RBC.Length; i++)
    {
      // Entries match burner resources by the holder's object name; names with no match are
      // ignored.
      for (int j = 0; j < RB.Resources.Length; j++)
      {
        if (currentUpgrade.RBC[i].Name == RB.Resources[j].ResourceHolder.name)
        {
          RB.Resources[j].Consumption = currentUpgrade.RBC[i].Consumption;

          UpdateLoss(currentUpgrade.RBC[i].Name, currentUpgrade.RBC[i].Consumption.ToString());
        }
      }
    }
  }

  void ResetLossUI()
  {
    UIContext.PowerProductionLoss = "-";
    UIContext.WaterProductionLoss = "-";
    UIContext.FoodProductionLoss = "-";
  }

  /// <summary>
  /// Only the three storage names map to UI fields; any other name changes nothing.
  /// </summary>
  void UpdateLoss(string n, string consumption)
  {

    if (n == "PowerStorage")
    {
      UIContext.PowerProductionLoss = consumption;
    }
    else if (n == "WaterStorage")
    {
      UIContext.WaterProductionLoss = consumption;
    }
    else if (n == "FoodStorage")
    {
      UIContext.FoodProductionLoss = consumption;
    }
  }

}

/// <summary>
/// Consumption rate for the burner resource whose holder carries this Name.
/// </summary>
[Serializable]
public class ResourceBurnerController
{
  public string Name;
  public float Consumption;
}

/// <summary>
/// Consumption set used from this level on; the stepping in UpdateResourceBurner relies on tables
/// being in ascending level order.
/// </summary>
[Serializable]
public class ResourceBurnerUpgradeTable
{
  public int level;
  public ResourceBurnerController[] RBC;
}
