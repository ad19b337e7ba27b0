// Stand-in for Unity's UI (namespace UnityEngine.UI): the text, image and button members that the scripts in src/ use.
// Nothing is drawn; the host reads what a screen would show.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		/// <summary>
		/// Unity's Button.image reads its target graphic; this reads its own Image.
		/// </summary>
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}
}
