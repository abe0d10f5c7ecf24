using BehaviorDesigner.Runtime.Tasks;

[TaskCategory ("Actor/Weapon")]
[TaskDescription ("Reloads Weapon")]
public class ReloadAction : Action
{
  public override void OnStart ()
  {
  }

  public override TaskStatus OnUpdate ()
  {
    // Always fails, so a branch that needs this task never passes it.
    return TaskStatus.Failure;
  }
}
