/*
 * Behavior Designer action that sets IsAlerted on this object's AIController and succeeds, or logs
 * a warning and fails when there is none.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Actor/Modifiers")]
public class SetAlertState : Action
{
    AIController actor;

    public override void OnStart()
    {
        actor = gameObject.GetComponent<AIController>();
    }

    public override TaskStatus OnUpdate()
    {
        if (actor == null)
        {
          Debug.LogWarning("AIController is null");
          return TaskStatus.Failure;
        }

        actor.IsAlerted = true;
        return TaskStatus.Success;
    }

    public override void OnReset()
    {
        // Clears the cached controller; OnStart fetches it again.
        actor = null;
    }
}
