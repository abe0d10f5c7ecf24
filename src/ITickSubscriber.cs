/// <summary>
/// Fired by TickSchedular every time its subscribed interval elapses.
/// </summary>
public interface ITickSubscriber {
	void OnTick();
}
