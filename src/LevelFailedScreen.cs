/*
 * Runs the failure screen shown after a run ends, picking Levels or Endless layout from
 * Game.inst.mode. Show resets the count-up state, wires the buttons into AutoCycle, reports
 * analytics, schedules the counters and sounds, and for Endless checks for a new best distance.
 * Update then eases the shown values toward the real score and distance each frame. In Endless
 * mode the score counts first, then the distance, and the new-best badge appears only when the
 * distance finishes. The retry and menu handlers cancel the pending voice clip before changing
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using com.draritec.lib;
#pragma warning disable 162

public class LevelFailedScreen : ScreenBase {
	private Text scoreText;
	private Text distanceText;
	private bool updateScore;
	private bool updateDistance;
	private float scoreDisplay;
	private float distanceDisplay;

	/// <summary>
	/// Last rounded score that was shown, so the count sound plays only on frames where the visible
	/// number went up.
	/// </summary>
	private float prev;
	private GameObject newBestDistance;
	/// <summary>
	/// Set in Show and read in Update, so the new-best badge waits until the distance count-up
	/// ends.
	/// </summary>
	private bool gotNewBestDistance;

	void Update ()
	{
		if (Game.inst.mode == Game.GameMode.Levels)
		{
			if (updateScore)
			{
				// The stop check runs before the step, so one last step still runs on the frame
				// the rounded value matches.
				if(Mathf.Round(scoreDisplay) == Game.inst.score)
				{
					updateScore = false;
				}
				// Each frame closes 5% of the remaining gap. With a score of 1000 the display
				// reads 50, then 97.5, and so on, and stops once the gap is under 0.5.
				scoreDisplay += (Game.inst.score - scoreDisplay) * 0.05f;
				if(Mathf.Round(scoreDisplay) > prev)
				{
					AudioController.Play ("scoreCount");
				}
				scoreText.text = Mathf.Round(scoreDisplay).ToString ();
				prev = Mathf.Round(scoreDisplay);
			}
		}
		else if (Game.inst.mode == Game.GameMode.Endless)
		{
			if (updateScore || updateDistance)
			{
				if(updateScore)
				{
					scoreDisplay += (Game.inst.score - scoreDisplay) * 0.1f;
					if(Mathf.Round(scoreDisplay) > prev)
					{
						AudioController.Play ("scoreCount");
					}
					scoreText.text = Mathf.Round(scoreDisplay).ToString ();
					prev = Mathf.Round(scoreDisplay);
				}

				if(updateDistance)
				{
					distanceDisplay += (Game.inst.distanceTravelled - distanceDisplay) * 0.1f;
					distanceText.text = Mathf.FloorToInt(distanceDisplay).ToString() + " cm";	
				}
				
				// Finishing the score hands over to the distance counter, so the distance only
				// starts moving after the score is done.
				if(Mathf.Round(scoreDisplay) == Game.inst.score)
				{
					updateScore = false;
					updateDistance = true;
				}

				// Compares whole centimetres, the same flooring the label uses, so counting ends
				// when the text shows the final value.
				if(Mathf.FloorToInt(distanceDisplay) == Mathf.FloorToInt(Game.inst.distanceTravelled))
				{
					updateScore = false;
					updateDistance = false;

					if(gotNewBestDistance)
					{
						newBestDistance.SetActive(true);
					}
				}
			}
		}
	}

	public override void Show()
	{
		// Counter state is reset on every Show, so a repeat failure counts up from zero again.
		prev = 0f;
		gotNewBestDistance = false;
		scoreDisplay = 0f;
		distanceDisplay = 0f;
		base.Show ();
		// The badge is looked up once and cached, then hidden on each Show until Update reveals
		// it.
		if (!newBestDistance)
		{
			newBestDistance = gameObject.FindChild ("NewBestDistance");
		}

		newBestDistance.SetActive (false);

		ScreenNavigator.inst.ShowHideBackButton (false);
		AutoCycle.inst.AddItem (gameObject.FindChild ("TryAgainBtn").GetComponent<Button> ());
		AutoCycle.inst.AddItem (gameObject.FindChild ("MainMenuBtn").GetComponent<Button> ());

		if (Game.inst.mode == Game.GameMode.Levels)
		{
			scoreText = gameObject.FindChild ("ScoreText").GetComponent<Text> ();
		}
		else
		{
			EchoClient.ReportCustomEvent("distance", Tracking.gamePage_level_action, new Dictionary<string, string> {{"game_level_name", "survival"},
				{ "distance", Game.inst.distanceTravelled.ToString () }});
			scoreText = gameObject.FindChild ("EndlessScoreText").GetComponent<Text> ();
			distanceText = gameObject.FindChild ("EndlessDistanceText").GetComponent<Text> ();
			distanceText.text = "0 cm";
		}

		AutoCycle.inst.StartAutocycle ();

		// Both counters stay off here and are switched on later by EnableUpdateScore, which is
		// passed to Delays.Invoke with 3f.
		scoreText.text = "0";
		updateScore = false;
		updateDistance = false;
		Delays.Invoke (EnableUpdateScore, 3f);
		Invoke ("HaveAnotherGo", 4f);
		AudioController.Play ("gameOver", 1f, 2f, 0f);
		AudioController.Play ("crowd_aaah");
		AudioController.StopMusic (2f);

		#region tracking
		// The session play count is reported before it is incremented, so the first failure sends
		// the value the counter held on entry.
		EchoClient.ReportCustomEvent ("failed", Tracking.gamePage_level_action, new Dictionary<string, string> {{"game_level_name", "level" + Game.inst.currentLevel.ToString ()}});
		EchoClient.ReportCustomEvent (Tracking.playCountInSession.ToString (), Tracking.game_number_plays);
		Tracking.playCountInSession ++;
		#endregion

		if (Game.inst.mode == Game.GameMode.Endless)
		{
			gameObject.FindChild ("titleText").GetComponent<Text> ().text = "CAUGHT!";

			gameObject.FindChild ("LevelScore").SetActive (false);
			gameObject.FindChild ("EndlessScore").SetActive (true);

			if(GameSave.inst.IsNewEndlessDist(Mathf.FloorToInt(Game.inst.distanceTravelled)))
			{
				Debug.Log ("new high score yay!");
				gotNewBestDistance = true;
			}
			else
			{
				Debug.Log ("no new high score");
			}
		}
		else
		{
			gameObject.FindChild ("titleText").GetComponent<Text> ().text = "LEVEL FAILED";

			gameObject.FindChild ("LevelScore").SetActive (true);
			gameObject.FindChild ("EndlessScore").SetActive (false);
		}
	}

	void HaveAnotherGo()
	{
		AudioController.Play ("haveAnotherGo");
	}

	void EnableUpdateScore()
	{
		updateScore = true;
	}

	public void MainMenuClicked()
	{
		// Stops the delayed voice clip, which Unity's Invoke in Show would otherwise play 4
		// seconds after the screen opened, even after leaving.
		CancelInvoke ("HaveAnotherGo");
		ScreenNavigator.inst.ShowScreen (ScreenNavigator.inst.startScreen);
	}

	public void RetryClicked()
	{		
		CancelInvoke ("HaveAnotherGo");
		EchoClient.ReportCustomEvent ("playagain", Tracking.gamePage_level_action, new Dictionary<string, string> { {"game_level_name", Game.inst.mode == Game.GameMode.Endless ? "survival" : "level" + Game.inst.currentLevel.ToString () } });
		if (Game.inst.mode == Game.GameMode.Endless)
		{
			ScreenNavigator.inst.gameLoadingScreen.nextLevel = 100;
		}
		else
		{
			ScreenNavigator.inst.gameLoadingScreen.nextLevel = Game.inst.currentLevel;
		}
		ScreenNavigator.inst.ShowScreen (ScreenNavigator.inst.gameLoadingScreen, false);
	}
}
