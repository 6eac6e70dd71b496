// Stand-in for Unity's UI, events and event system: Text, Image, Button with its onClick event, and
// the pointer events the player delivers to the touch pad.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		/// <summary>
		/// Reads the Image component on the same object; in Unity this property gives the button's
		/// target graphic as an Image instead, which need not sit on the button's object.
		/// </summary>
		public Image image { get { return GetComponent<Image>(); } }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public class PointerEventData
	{
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
	}
}
