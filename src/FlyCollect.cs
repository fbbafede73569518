/*
 * Trigger pickup that sets whether the character can fly, from startFly, and is collected on
 * contact with the character. When startFly is set, it also starts flight, plays an animation and
 * reports a fly tracking event. myUpdate is none, so it needs no per-frame update.
 */
using UnityEngine;
using System.Collections.Generic;
using com.draritec.lib;

public class FlyCollect : UpdateableBase {

	public bool startFly;
	
	// Use this for initialization
	void Start () {
		myUpdate = UpdateableBase.UpdateTypeUDB.none;
		isLevelItem = true;
		Init();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject == Character.inst.gameObject){

			Character.inst.CanFly(startFly);

			if(startFly)
			{
				Character.inst.FlyInit();

				SteveAndHackerAnimations.inst.PlaySteve();

				//Event for Fly Collect
				string action = "fly";
				string page = Tracking.gamePage_level_action;
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				// The level name is "survival" in endless mode, otherwise "level" plus the number;
				// level 3 gives "level3".
				parameters.Add("game_level_name", Game.inst.mode == Game.GameMode.Endless ? "survival" : "level" + Game.inst.currentLevel);
				EchoClient.ReportCustomEvent(action, page, parameters);
			}

			Collected();
		}
	}

}
