/// <summary>
/// Changes resource pools once per tick of its TickResourceSubscriber.
/// </summary>
public interface IResourcePoolModifier {
	void Apply();
}
