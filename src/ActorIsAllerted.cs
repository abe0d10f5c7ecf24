/*
 * Behavior Designer action that caches the AIController on start and succeeds while its IsAlerted
 * flag is set.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("Actor/State")]
public class ActorIsAllerted : Action
{
  AIController actor;

  public override void OnStart ()
  {
    actor = gameObject.GetComponent<AIController> ();
  }

  public override TaskStatus OnUpdate ()
  {
    return actor.IsAlerted ? TaskStatus.Success : TaskStatus.Failure;
  }
}
