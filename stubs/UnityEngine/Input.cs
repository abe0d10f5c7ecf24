// Stand-in for Unity's Input: the pointer position, set by the host.
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition;
	}
}
