// Stand-ins for Unity's UnityEngine.EventSystems: the pointer and drag handler interfaces the host calls on a
// component when it clicks or drags it, and the PointerEventData it passes.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData { }
}
