/*
 * In Levels mode only, the character entering this trigger sends the text, audio name and finger
 * flag to TutorialHandler and hides the trigger, so it fires once until reset.
 */
using UnityEngine;

public class TutorialTrigger : UpdateableBase
{	
	public string text;
    public string audioName;
    public bool showFinger;
	void Start () 
	{        
        myUpdate = UpdateTypeUDB.none;
        isLevelItem = true;
        Init ();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (Game.inst.mode == Game.GameMode.Levels)
		{			
			if (other.gameObject == Character.inst.gameObject)
			{				
				TutorialHandler.inst.onReachTrigger(text, audioName, showFinger);
				Collected();
			}
		}
	}
}
