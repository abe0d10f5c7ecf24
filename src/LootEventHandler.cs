using UnityEngine.EventSystems;

/// <summary>
/// Marks a receiver of loot events (PlayerGUI); nothing is called through it.
/// </summary>
public interface LootEventHandler : IEventSystemHandler {
}
