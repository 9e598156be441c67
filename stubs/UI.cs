// Stand-in for Unity's UI (UnityEngine.UI): state-only Text, Image, Button and Toggle.
using UnityEngine;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	/// <summary>
	/// A button that is not interactable ignores clicks; the host checks it.
	/// </summary>
	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Toggle : Behaviour {
		public bool isOn;
	}
}
