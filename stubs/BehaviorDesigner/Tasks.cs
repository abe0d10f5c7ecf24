// Stand-in for Behavior Designer's task classes (BehaviorDesigner.Runtime.Tasks): the base Task with its
// owner's gameObject and transform, Action, Conditional, TaskStatus and the editor attributes.
using System;
using System.Collections;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus { Inactive, Failure, Success, Running }

	public abstract class Task
	{
		protected GameObject gameObject;
		protected Transform transform;

		/// <summary>The BehaviorTree running this task.</summary>
		public BehaviorTree Owner { get; private set; }

		internal void Bind(BehaviorTree owner)
		{
			Owner = owner;
			gameObject = owner.gameObject;
			transform = owner.transform;
		}

		/// <summary>Once, before the task first runs.</summary>
		public virtual void OnAwake() { }
		/// <summary>Each time the task starts running.</summary>
		public virtual void OnStart() { }
		/// <summary>Each frame while running; Running keeps the task going, Success or Failure ends it.</summary>
		public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
		/// <summary>Behavior Designer's editor calls this to reset a task's values; nothing calls it at run time.</summary>
		public virtual void OnReset() { }

		public Coroutine StartCoroutine(IEnumerator routine) { return Owner.StartCoroutine(routine); }
	}

	public abstract class Action : Task { }

	public abstract class Conditional : Task { }

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskCategoryAttribute : Attribute
	{
		public readonly string Category;
		public TaskCategoryAttribute(string category) { Category = category; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskDescriptionAttribute : Attribute
	{
		public readonly string Description;
		public TaskDescriptionAttribute(string description) { Description = description; }
	}
}
