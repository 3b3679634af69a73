// Stand-in for the Unity engine: the camera, sound and rendering members that the game sets.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize;
	}

	public class AudioSource : Behaviour
	{
		public void Play() => Debug.Log("sound: " + name);
	}

	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class Material : Object
	{
	}

	public class Sprite : Object
	{
	}
}
