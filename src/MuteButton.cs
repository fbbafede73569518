/*
 * Start calls Init so that a click toggles sound mute.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MuteButton : ButtonBase
{
	// Use this for initialization
	void Start () 
	{
		Init();	
	}

	public override void OnPointerClick (BaseEventData data)
	{
		SoundManager.inst.ToggleMute();
	}
}
