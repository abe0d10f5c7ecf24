/*
 * Runs a per-level cycle whose length TimeTable gives in minutes, and adds one unit to the HR pool
 * each time a cycle elapses. Start binds the timer UI, and it registers with the tick scheduler
 * only when TimeTable is set. Upgrade and Downgrade stage the new level's length in
 * nextCycleSeconds.
 */
using UnityEngine;

public class RadioTower : ExternalFacility, ITicker
{
    public int[] TimeTable;
    private int cycleSeconds;
    private int nextCycleSeconds;
    private float timer;
    public GameObject TimerGui;
    public TimerContext UITimerContext;
    private bool isActive = true;
    public FacilityController fc;
    public ResourcePool HR;
    void Start()
    {
        if (fc == null)
        {
            fc = GetComponent<FacilityController>();
        }

        UITimerContext = new TimerContext();
        if (TimerGui != null)
        {
            TimerGui.GetComponent<Slash.Unity.DataBind.Core.Presentation.ContextHolder>().Context = UITimerContext;
        }

        if (TimeTable == null)
        {
            return;
        }

        // Entries are minutes, so a level-1 entry of 2 gives a 120-second cycle.
        cycleSeconds = nextCycleSeconds = TimeTable[fc.Level - 1] * 60;

        Invoke("UpdateNext", 0.2f);
        TickSchedular.AddUpdatable(this);
    }

    public override void Upgrade()
    {
        nextCycleSeconds = TimeTable[fc.Level - 1] * 60;
        UpdateNext();
    }

    void UpdateNext()
    {
        int idx = Mathf.Clamp(fc.Level - 1, 0, TimeTable.Length - 1);
        fc.UIContext.Input = TimeTable[idx] + "m";

        idx = Mathf.Clamp(fc.Level, 0, TimeTable.Length - 1);
        fc.UIContext.NextCapacity = TimeTable[idx] + "m";

        // A shorter new cycle applies at once. A longer one waits until OnTick finishes the
        // current cycle.
        if (cycleSeconds > nextCycleSeconds)
        {
            cycleSeconds = nextCycleSeconds;
        }
    }

    public override void Downgrade()
    {
        nextCycleSeconds = TimeTable[fc.Level - 1] * 60;
        UpdateNext();
    }

    public override void SetFacilityActivity(bool active)
    {
        isActive = active;
    }

    public void OnTick(float delta)
    {
        if (!isActive || TimeTable == null)
        {
            return;
        }

        timer += delta;
        if (timer > cycleSeconds)
        {
            // Subtracting instead of zeroing keeps the overshoot: 121 seconds against a 120-second
            // cycle leaves 1.
            timer -= cycleSeconds;
            HR.In(1);
            cycleSeconds = nextCycleSeconds;
        }
        UITimerContext.Ratio = timer / cycleSeconds;
        fc.UIContext.Capacity = (cycleSeconds - (int)timer) + "";
    }
}
