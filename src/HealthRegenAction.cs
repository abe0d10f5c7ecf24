/*
 * Behavior Designer action that starts a coroutine raising the actor's health toward MaxHealth,
 * reporting success once health is full and failure while it is still regenerating.
 */
using BehaviorDesigner.Runtime.Tasks;
using System.Collections;
using UnityEngine;

[TaskCategory ("Actor/Health")]
[TaskDescription ("Regenerates CurrentHealth to MaxHealth")]
public class HealthRegenAction : Action
{
  Actor actor;
  bool isRegenHealth;

  public override void OnStart ()
  {
    actor = gameObject.GetComponent<Actor> ();
  }

  public override TaskStatus OnUpdate ()
  {
    if (actor == null) {
      Debug.LogWarning ("Actor is null");
      return TaskStatus.Failure;
    }

    // isRegenHealth stops repeated updates from starting a second coroutine while one is running.
    if ((actor.CurrentHealth != actor.MaxHealth) && !isRegenHealth) {
        StartCoroutine (RegenHealthOverTime ());
    }

    return actor.CurrentHealth >= actor.MaxHealth ? TaskStatus.Success : TaskStatus.Failure;
  }

  IEnumerator RegenHealthOverTime ()
  {
    isRegenHealth = true;

    // Adds HealthRegen every 0.1 s, so with regen 5 going from 80 to 100 takes four steps; the
    // last step stops at MaxHealth.
    while (actor.CurrentHealth < actor.MaxHealth) {
      HealthRegeneration ();
      yield return new WaitForSeconds (0.1f);
    }

    // Clearing the flag lets a later update start a new regeneration after health drops again.
    isRegenHealth = false;
  }

  void HealthRegeneration ()
  {
    // Min caps the overshoot: 98 plus regen 5 gives 100.
    actor.CurrentHealth = Mathf.Min (actor.CurrentHealth + actor.HealthRegen, actor.MaxHealth);
  }
}
