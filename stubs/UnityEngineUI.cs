// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): only the members
// that src/ and example/ call. Not the real UI.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Button : Behaviour {

		public class ButtonClickedEvent : List<Action> {
			public void AddListener(Action call) => Add(call);
			public void Invoke() { foreach (var call in ToArray()) call(); }
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Image : Behaviour {
		float fill;
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
	}

	public class Text : Behaviour {
		public string text;
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem {
		public static EventSystem current = new EventSystem();
		public GameObject currentSelectedGameObject;
	}
}
