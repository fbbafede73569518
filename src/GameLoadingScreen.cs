/*
 * Sequences the lift-style loading screen's ride. PlayGoingUp plays the announcement for
 * nextLevel, and 1.5 s later PlayArrowAnim moves the floor arrow and dings. Another 0.5 s after
 * that, PlayGameAndHide runs.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using com.draritec.lib;

public partial class GameLoadingScreen : ScreenBase {

	GameObject loadingBar;
	GameObject arrowIndicator;
	RectTransform loadingBarTransform;

	/// <summary>
	/// Callers set this before showing the screen. The values 1, 2 and 3 get their own floor
	/// announcement; any other value, such as 100, gets the generic "goingUp" line.
	/// </summary>
	[HideInInspector] public int nextLevel = 1;

	GameObject door1;
	GameObject door2;

	GameObject lightLeak;

	GameObject foreGroundStuff;
	CanvasGroup fgCanvas;

	GameObject backgroundImage;

	List<GameObject> onButtons;

	void PlayGoingUp () {

		if (nextLevel == 1) {
			AudioController.Play("floorFirst");
		} else if (nextLevel == 2) {
			AudioController.Play("floorSecond");
		} else if (nextLevel == 3) {
			AudioController.Play("floorThird");
		} else {
			AudioController.Play("goingUp");
		}

		Delays.Invoke(PlayArrowAnim, 1.5f);
	}

	void PlayArrowAnim () {
		arrowIndicator.animation.Play("liftHand");
		// Each floor gets one second of the clip: nextLevel 2 starts at 1.1 s, and the clip then
		// plays at double speed.
		arrowIndicator.animation["liftHand"].time = nextLevel - 1 + 0.1f;
		arrowIndicator.animation["liftHand"].speed = 2f;

		AudioController.Play("ElevatorDing");
		Delays.Invoke(PlayGameAndHide, 0.5f);
	}

	void DoHide () {
		Hide(false);
	}

}
