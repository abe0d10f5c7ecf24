/*
 * Behavior Designer action that caches the Actor on start and succeeds while its CurrentHealth is
 * above zero.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("Actor/State")]
public class ActorIsAlive : Action
{
  Actor actor;

  public override void OnStart ()
  {
    actor = gameObject.GetComponent<Actor> ();
  }

  public override TaskStatus OnUpdate ()
  {
    return actor.CurrentHealth > 0 ? TaskStatus.Success : TaskStatus.Failure;
  }
}
