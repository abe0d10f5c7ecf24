/*
 * Behavior Designer action that finds the object tagged TargetTag when it starts, then on each
 * update attacks that position through the IAttackAgent when it can attack, failing otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tactical;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskDescription("Shoots with Weapon")]
[TaskCategory("Actor/Weapon")]
public class ShootAction : Action
{
    IAttackAgent agent;

    public SharedString TargetTag;
    Transform target;

    public override void OnStart()
    {
        agent = gameObject.GetComponent<IAttackAgent>();
        // The target is resolved once per start, so a different tagged object is not used until
        // the task starts again.
        target = GameObject.FindGameObjectWithTag(TargetTag.Value).transform;
    }

    public override TaskStatus OnUpdate()
    {
        if (agent.CanAttack())
        {
            agent.Attack(target.position);
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
