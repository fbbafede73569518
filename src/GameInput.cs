using UnityEngine;
using UnityEngine.EventSystems;

public class GameInput : ButtonBase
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

	public override void OnPointerDown (BaseEventData data)
	{
		Game.inst.DoInput();
	}

	public override void OnPointerUp (BaseEventData data)
	{
		Game.inst.StopInput();
	}
}
