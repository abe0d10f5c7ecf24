/// <summary>
/// Moves resources in and out of pools once per tick of its TickResourceSubscriber, after the
/// modifiers.
/// </summary>
public interface IResourceInOut {
	void Apply();
}
