// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and its event system
// (UnityEngine.EventSystems): components that hold their state; Host.Click and Host.Point deliver
// clicks and the pointer. Written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() => listeners.ForEach(call => call());
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; internal set; }
		public GameObject currentSelectedGameObject { get; internal set; }
	}

	public class PointerEventData { }

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		string value = "";
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment;

		public string text
		{
			get => value;
			set => this.value = value ?? "";
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		/// <summary>
		/// In this stub isOn is a plain field, so setting it fires no onValueChanged and touches no
		/// toggle group, unlike Unity's Toggle, whose isOn setter does both.
		/// </summary>
		public bool isOn;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class CanvasScaler : Behaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution;
	}

	public class GraphicRaycaster : Behaviour { }
}
