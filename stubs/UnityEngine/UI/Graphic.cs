// Stand-ins for Unity's UI graphics (UnityEngine.UI): Graphic with its colour, Text, Image and RawImage,
// holding what the scripts set (nothing is drawn).
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		float fill = 1f;
		public Sprite sprite;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic { }
}
