// Stand-in for the Unity engine: the UI Image and Text.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
		public Material material;

		public Transform rectTransform => transform;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
}
