// Stand-in for the engine's UnityEngine.UI (selectables, buttons, toggles, sliders, images, texts,
// scroll rects) and its CanvasGroup and Canvas. Nothing is drawn; the components keep their state
// and fire their events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;

		public virtual void Select()
		{
			EventSystem.current?.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		protected internal override void OnCloned()
		{
			base.OnCloned();
			onClick = (ButtonClickedEvent)onClick.Copy();
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;

		// Setting a different value fires onValueChanged.
		public bool isOn
		{
			get => on;
			set
			{
				if (value == on) return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}

		protected internal override void OnCloned()
		{
			base.OnCloned();
			onValueChanged = (ToggleEvent)onValueChanged.Copy();
		}
	}

	public class Slider : Selectable
	{
		/// <summary>
		/// A plain field in this stub, so setting it neither clamps nor fires an event, unlike
		/// Unity's Slider, which clamps to its range and invokes onValueChanged.
		/// </summary>
		public float value;
	}

	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
		public Material material { get; set; } = new Material();
	}

	public class Image : Graphic
	{
		float fill = 1;

		public Sprite sprite { get; set; }
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class ScrollRect : MonoBehaviour
	{
	}
}
