/*
 * Behavior Designer action that makes the Actor reload on every update and always reports success.
 */
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory ("Actor/Weapon")]
[TaskDescription ("Reloads Weapon")]
public class ReloadAction : Action
{
  Actor actor;

  public override void OnStart ()
  {
    actor = gameObject.GetComponent<Actor> ();
  }

  public override TaskStatus OnUpdate ()
  {
    actor.Reload ();
    return TaskStatus.Success;
  }
}
