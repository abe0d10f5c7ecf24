// Stand-in for Unity's CanvasGroup: the alpha and input switches of a UI panel, held as data.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
