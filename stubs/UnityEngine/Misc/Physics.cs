// Stand-ins for Unity's Collider and Collider2D: what the host passes to OnTriggerEnter/OnTriggerEnter2D
// through SendMessage; the scripts only read its gameObject.
namespace UnityEngine
{
	public class Collider : Component { }

	public class Collider2D : Behaviour { }
}
