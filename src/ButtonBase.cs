/*
 * Connects the GameObject's EventTrigger component to the virtual pointer click, down and up
 * handlers, which do nothing here so a subclass overrides only the ones it needs. The base Start
 * does not call Init, so a subclass must call it to register anything. Each AddEventTrigger
 * overload wraps its handler in a new TriggerEvent and appends one entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonBase : MonoBehaviour
{
	EventTrigger eventTrigger;
	
	void Start ()
	{
	}

	/// <summary>
	/// The GameObject must already carry an EventTrigger, because Init only looks one up and does
	/// not add one.
	/// </summary>
	protected virtual void Init ()
	{
		// trigger event
		eventTrigger = gameObject.GetComponent<EventTrigger>();
		
		// The handlers take BaseEventData, so these calls resolve to the overload that passes the
		// event data through.
		AddEventTrigger(OnPointerClick, EventTriggerType.PointerClick);
		AddEventTrigger(OnPointerDown, EventTriggerType.PointerDown);
		AddEventTrigger(OnPointerUp, EventTriggerType.PointerUp);
	}
	
	// Update is called once per frame
	void Update ()
	{
			
	}

	void AddEventTrigger (UnityAction action, EventTriggerType triggerType)
	{
		EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
		trigger.AddListener((eventData) => { action(); });
		
		EventTrigger.Entry entry = new EventTrigger.Entry() { callback = trigger, eventID = triggerType };
		// Entries are appended, so calling Init twice makes each handler fire twice per event.
		eventTrigger.delegates.Add(entry);
	}
	
	void AddEventTrigger (UnityAction<BaseEventData> action, EventTriggerType triggerType)
	{
		EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
		trigger.AddListener((eventData) => { action(eventData); });
		
		EventTrigger.Entry entry = new EventTrigger.Entry() { callback = trigger, eventID = triggerType };
		eventTrigger.delegates.Add(entry);
	}

	void AddEventTrigger (UnityAction<Toggle> action, EventTriggerType triggerType, Toggle toggle)
	{
		EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
		// The toggle is captured when the entry is added, and the event data is ignored.
		trigger.AddListener((eventData) => { action(toggle); });
		
		EventTrigger.Entry entry = new EventTrigger.Entry() { callback = trigger, eventID = triggerType };
		eventTrigger.delegates.Add(entry);
	}
	
	public virtual void OnPointerClick (BaseEventData data)
	{

	}

	public virtual void OnPointerDown (BaseEventData data)
	{
		
	}

	public virtual void OnPointerUp (BaseEventData data)
	{
		
	}
}
