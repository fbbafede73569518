using UnityEngine;
using UnityEngine.EventSystems;

public class PauseButton : ButtonBase
{
	// Use this for initialization
	void Start () 
	{
		Init();	
	}

	// Update is called once per frame
	void Update () 
	{
			
	}

	public override void OnPointerClick (BaseEventData data)
	{
		Game.inst.UserPause();
	}
}
