/*
 * Behavior Designer conditional that picks a random threshold between MinHealth and MaxHealth once
 * on awake, then succeeds while the actor's CurrentHealth is at or below it.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Actor/Health")]
[TaskDescription("Checks if health is below a certain value")]
public class HealthCondition : Conditional {
  Actor actor;

  public SharedFloat MinHealth;

  public SharedFloat MaxHealth;


  public SharedFloat Health;

  public override void OnAwake()
  {
    // The float Random.Range includes both ends, so equal bounds give a fixed threshold.
    Health = Random.Range (MinHealth.Value, MaxHealth.Value);
    actor = gameObject.GetComponent<Actor>();
  }

  public override TaskStatus OnUpdate()
  {
    if (actor == null) {
      Debug.LogWarning("Actor is null");
      return TaskStatus.Failure;
    }

    return actor.CurrentHealth <= Health.Value ? TaskStatus.Success : TaskStatus.Failure;
  }
}
