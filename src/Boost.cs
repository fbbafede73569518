/*
 * A collectible that, when the player character touches it, applies a power boost, reports an
 * analytics event, plays an animation and marks itself collected.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boost : UpdateableBase
{
	// Use this for initialization
	void Start () {
		isLevelItem = true;
		Init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Only the player character triggers the pickup; any other collider is ignored.
		if (other.gameObject == Character.inst.gameObject) {
			Character.inst.PowerBoost();
			
			var eventType = "boost";
			var pageName = Tracking.gamePage_level_action;
			var data = new Dictionary<string, string>();
			// Level name is "survival" in endless mode, otherwise "level" plus the current number,
			// e.g. "level3".
			data.Add("game_level_name", Game.inst.mode == Game.GameMode.Endless ? "survival" : "level" + Game.inst.currentLevel.ToString());
			EchoClient.ReportCustomEvent(eventType, pageName, data);
			
			SteveAndHackerAnimations.inst.PlayHacker();
			Collected();
		}
	}

}
