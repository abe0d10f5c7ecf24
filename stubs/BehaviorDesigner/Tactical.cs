// Stand-in for Behavior Designer Tactical Pack's agent interfaces (BehaviorDesigner.Runtime.Tactical).
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tactical
{
	public interface IDamageable
	{
		void Damage(float amount);
		bool IsAlive();
	}

	public interface IAttackAgent
	{
		bool CanAttack();
		void Attack(Vector3 targetPosition);
	}
}
