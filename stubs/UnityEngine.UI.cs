// Stand-in for Unity's UI (namespace UnityEngine.UI): plain components that hold what the scripts set; the start prints them.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Image : Component {
		public Color color = Color.white;
	}
}
