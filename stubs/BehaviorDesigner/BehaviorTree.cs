// Stand-in for Behavior Designer's BehaviorTree component (BehaviorDesigner.Runtime): it owns a list of
// tasks and runs them as a sequence on the engine's frames, restarting the sequence when it ends.
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public class BehaviorTree : MonoBehaviour
	{
		/// <summary>The tasks in the order they run.</summary>
		public List<Task> Tasks = new List<Task>();

		/// <summary>Running during a pass, then Success (all tasks succeeded) or Failure (one failed).</summary>
		public TaskStatus ExecutionStatus { get; private set; }

		readonly HashSet<Task> awakeTasks = new HashSet<Task>();
		int current;
		bool taskStarted;

		/// <summary>Every task gets OnAwake once, before the first frame runs; a task added later gets it when first reached.</summary>
		void Start()
		{
			foreach (Task task in Tasks.ToArray()) Awaken(task);
		}

		/// <summary>
		/// Each frame: the current task is started if it is not running yet, then updated. Success moves on
		/// to the next task in the same frame, Running waits for the next frame, and Failure or the end of
		/// the list ends the pass; the next frame starts a new pass from the first task.
		/// </summary>
		void Update()
		{
			ExecutionStatus = TaskStatus.Running;
			while (current < Tasks.Count)
			{
				Task task = Tasks[current];
				Awaken(task);
				if (!taskStarted) { taskStarted = true; task.OnStart(); }
				TaskStatus status = task.OnUpdate();
				if (status == TaskStatus.Running) return;
				taskStarted = false;
				if (status == TaskStatus.Failure) { current = 0; ExecutionStatus = TaskStatus.Failure; return; }
				current++;
			}
			current = 0;
			ExecutionStatus = TaskStatus.Success;
		}

		void Awaken(Task task)
		{
			if (!awakeTasks.Add(task)) return;
			task.Bind(this);
			// Behavior Designer gives every shared-variable field a value of its own before the task runs.
			foreach (FieldInfo f in task.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(SharedVariable).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(task) == null)
					f.SetValue(task, System.Activator.CreateInstance(f.FieldType));
			task.OnAwake();
		}
	}
}
