// Stand-in for the Unity engine: the UI graphics and the pointer events that the scripts use. The host
// delivers a pointer event by calling the handler, as the engine's event system would.
namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		private Material _material;
		public Color color = Color.white;

		public Material material {
			get { if (_material == null) _material = new Material(); return _material; }
			set { _material = value; }
		}
	}

	public class Image : Graphic { }

	public class Text : Graphic {
		public string text = "";
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerEnterHandler {
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler {
		void OnPointerExit(PointerEventData eventData);
	}
}
