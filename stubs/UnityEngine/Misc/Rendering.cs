// Stand-ins for Unity's rendering parts, holding the data the scripts set and read (nothing is drawn):
// Camera, Light, Mesh, MeshFilter, Sprite, SpriteRenderer, ParticleSystem and TrailRenderer.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The camera on the active object tagged "MainCamera", as in Unity.
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		Mesh shared;
		// Unity's mesh hands out an instance of the shared mesh; here both name the same mesh.
		public Mesh mesh { get { return shared; } set { shared = value; } }
		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class TrailRenderer : Component
	{
		// Seconds a trail point lives; a negative time clears the trail.
		public float time = 5f;
	}
}
