using UnityEngine;

/// <summary>
/// On each tick, an empty dependency costs one worker: first from the idle pool, then from the
/// first facility that has HR.
/// </summary>
public class HRKiller : MonoBehaviour, ITickSubscriber
{
  //stop assignig hr to hr pool and stop occupied ones from working if there is a lack in resource
  public bool UseGlobalTimeTick;
  public FacilityController HRPool;
  public FacilityController[] HRUsers;

  public ResourcePool[] Dependencies;

  //UI stuff
  public Sprite MessageIcon;

  public int Tick = 60;

  public int SecondsPerTick
  {
    get
    {
      return Tick;
    }

    set
    {
      Tick = value;
    }
  }

  public void OnTick()
  {
    //stop if no dependencies
    if (Dependencies == null)
    {
      return;
    }

    // Each empty dependency costs one worker, so two empty pools cost two per tick. The loop stops
    // early once no workers are left.
    for (int i = 0; i < Dependencies.Length; i++)
    {
      //break out once condition is met, reducing toll on the cpus
      if (Dependencies[i].IsEmpty && HRUsers != null)
      {
        if (!TraverseHRUsers())
        {
          break;
        }
      }
    }
  }

  bool TraverseHRUsers()
  {
    //first try taking from pool
    if (!HRPool.RP.IsEmpty)
    {

      Debug.Log("1");
      MessageHandler.Instance.PushMessage(MessageIcon, "<color=red> Population -1</color>");

      HRPool.RP.Out(1);
      return true;
    }

    //if there was none in the pool, look for a random person from other assigned buildings
    for (int i = 0; i < HRUsers.Length; i++)
    {
      //if has hr
      if (HRUsers[i].HasHR)
      {

        Debug.Log("2");
        MessageHandler.Instance.PushMessage(MessageIcon, "<color=red> Population -1</color>");

        // RemoveHR returns the worker to the shared pool, so the pool takes it on a later tick.
        HRUsers[i].RemoveHR();

        return true;
      }
    }

    Debug.Log("3");
    MessageHandler.Instance.PushMessage(MessageIcon, "<color=red>Population count = zero</color>");

    return false;
  }

  void OnValidate()
  {
    // Keeps the inspector value in step with the global tick when that option is set.
    SecondsPerTick = UseGlobalTimeTick ? TickSchedular.GlobalTimePerTick : Tick;
  }

  public void Subscribe()
  {
    TickSchedular.Subscribe(this, Tick);
  }

  public void UnSubscribe()
  {
    TickSchedular.UnSubScribe(this);
  }

  // Use this for initialization
  void Start()
  {
    // The tick length is fixed at subscription time; later changes to Tick need a new
    // subscription.
    Tick = UseGlobalTimeTick ? TickSchedular.GlobalTimePerTick : Tick;
    Subscribe();
  }

  void OnDestroy()
  {
    UnSubscribe();
  }
}
