// Stand-in for the engine's UnityEngine.EventSystems: the event system (current selection), pointer
// event data and EventTrigger, whose entries the player's click/press/release/drag commands fire.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
		Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
	}

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		GameObject selected;

		static EventSystem()
		{
			Engine.onReset += () => current = null;
		}

		public GameObject currentSelectedGameObject => selected;

		/// <summary>
		/// Only stores the object; Unity also sends Deselect to the old selection and Select to the
		/// new one.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

		void Awake() => current = this;
		void OnEnable() => current = this;

		void OnDisable()
		{
			if (current == this) current = null;
		}
	}

	public class BaseEventData
	{
		// The event system is not kept: nothing here reads it.
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		// The old name of the entry list.
		public List<Entry> delegates = new List<Entry>();

		public void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
		public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
		public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
		public void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
		/// <summary>
		/// Only these five event types are dispatched; Unity's EventTrigger also answers enter,
		/// exit, drag, drop, scroll, select and the rest.
		/// </summary>
		public void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);

		// Every entry with that event id, in list order.
		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in delegates.ToArray())
				if (entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
		}

		protected internal override void OnCloned()
		{
			base.OnCloned();
			List<Entry> copies = new List<Entry>();
			foreach (Entry entry in delegates)
				copies.Add(new Entry { eventID = entry.eventID, callback = (TriggerEvent)entry.callback?.Copy() });
			delegates = copies;
		}
	}
}
