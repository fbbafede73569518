/*
 * Runs the level-complete tally. Show resets the count and offers Next Level, or Endless after
 * level 3, then registers the buttons with AutoCycle. After three seconds, Update counts the
 * displayed score up toward Game.inst.score with a tick sound. The buttons lead to the start
 * screen, a replay, or the loading screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.draritec.lib;

public class LevelCompleteScreen : ScreenBase {

	Text scoreText;
	bool updateScore = false;
	float scoreDisplay;
	GameObject EndlessMode;
	GameObject NextLevelButton;

	/// <summary>
	/// This holds the last rounded value shown, so the tick plays only when the displayed integer
	/// rises.
	/// </summary>
	float prev;

	void Update() {
		if (updateScore) {

			// The check runs before stepping, so the frame that reaches the score still renders
			// before counting stops.
			if (Mathf.Round(scoreDisplay) == Game.inst.score) {
				updateScore = false;
			}
			
			// Each frame closes 5% of the gap. For a score of 1000, the display shows 50, then 98
			// (97.5 rounded), and the steps shrink as it nears the target.
			scoreDisplay += (Game.inst.score - scoreDisplay) * 0.05f;
			if (Mathf.Round(scoreDisplay) > prev) {
				AudioController.Play("scoreCount");
			}
			scoreText.text = Mathf.Round(scoreDisplay).ToString();

			prev = Mathf.Round(scoreDisplay);
			
		}
	}

	public override void Show() {
		prev = 0;
		scoreDisplay = 0;
		base.Show();
		EndlessMode = gameObject.FindChild("EndlessUnlocked");
		NextLevelButton = gameObject.FindChild("NextLevel");
		
		ScreenNavigator.inst.ShowHideBackButton(false);

		AutoCycle.inst.AddItem(gameObject.FindChild("MainMenuBtn").GetComponent<Button>());
		AutoCycle.inst.AddItem(gameObject.FindChild("ReplayBtn").GetComponent<Button>());	

		if (Game.inst.currentLevel != 3) {
			AutoCycle.inst.AddItem(gameObject.FindChild("NextLevlBtn").GetComponent<Button>());	
			EndlessMode.SetActive(false);
			NextLevelButton.SetActive(true);
		} else {
			AutoCycle.inst.AddItem(EndlessMode.GetComponent<Button>());	
			EndlessMode.SetActive(true);
			NextLevelButton.SetActive(false);
		}

		scoreText = gameObject.FindChild("ScoreText").GetComponent<Text>();
		scoreDisplay = 0;

		AutoCycle.inst.StartAutocycle();

		CanvasGroup cg = GetComponent<CanvasGroup>();
		cg.alpha = 1;
		// The dashes stand in for the score during the three-second pause before counting begins.
		scoreText.text = "----";
		updateScore = false;
		Delays.Invoke(EnableUpdateScore, 3f);
	
		AudioController.Play("levelSuccess", 1f, 2f);
		AudioController.Play("crowd_hooray");

		AudioController.StopMusic(2f);
	}

	void EnableUpdateScore() {
		updateScore = true;
	}

	public void MainMenuClicked() {
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.startScreen, true, false);
	}

	public void ReplayClicked() {
		EchoClient.ReportCustomEvent("playagain", Tracking.gamePage_level_action, new Dictionary<string, string>() {{"game_level_name", "level" + Game.inst.currentLevel}});
		Game.inst.GotoLevel(-1);
		Hide(false);
	}

	public void NextLevelClicked() {
		int nextLevel = Game.inst.currentLevel + 1;
		EchoClient.ReportCustomEvent("continue", Tracking.gamePage_level_action, new Dictionary<string, string>() {{"game_level_name", "level" + nextLevel}});
		// This must be set before ShowScreen, because the loading screen's announcement and arrow
		// read nextLevel.
		ScreenNavigator.inst.gameLoadingScreen.nextLevel = nextLevel;
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.gameLoadingScreen, true, false);
		Hide(false);
	}

	public void EndlessClicked() {
		// A value of 100 falls outside floors 1 to 3, so the loading screen plays the generic
		// going-up line.
		ScreenNavigator.inst.gameLoadingScreen.nextLevel = 100;
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.gameLoadingScreen, true, false);
		Hide(false);
	}
}
