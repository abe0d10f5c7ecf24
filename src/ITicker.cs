/// <summary>
/// Gets the camp clock's scaled delta every frame from TickSchedular.
/// </summary>
public interface ITicker {
	void OnTick(float delta);
}
