/*
 * Plays the intro comic in four voiced steps, each with a subtitle and some with their own
 * animation clip, and then opens the game loading screen. Update polls until the current step's
 * voice ends, then schedules nextStep one second later. nextStep advances currentStep and starts
 * the next step. Skip, or the end of step 4, requests the loading screen. Hide stops every voice,
 * every pending step and the animation.
 */
using UnityEngine;
using UnityEngine.UI;

using com.draritec.lib;


public class IntroComicAnimation : ScreenBase {

	public Button SkipButton;

	int currentStep;

	/// <summary>
	/// This flag is set while a nextStep is pending, so Update schedules only one per step.
	/// nextStep clears it, and so does Hide, which cancels it.
	/// </summary>
	bool changing;

	Text subtitlesText;

	public override void Show() {
		base.Show();

		// Rewinding and playing the reset clip from time 0 puts the panels back at their opening
		// frame on every Show.
		gameObject.animation.Rewind();
		gameObject.animation.Play("introComicReset");
		gameObject.animation["introComicReset"].time = 0f;

		ScreenNavigator.inst.ShowHideBackButton(false);
		currentStep = 1;
		AudioController.Play("intro1");
		
		SkipButton = gameObject.FindChild("SkipButton").GetComponent<Button>();

		ScreenNavigator.inst.ShowHideMuteButton(false);

		AutoCycle.inst.NewPage(null);
		AutoCycle.inst.AddItem(SkipButton);
		AutoCycle.inst.StartAutocycle();


		// The button is re-enabled here because SkipClicked disables it after the first press.
		SkipButton.enabled = true;
		subtitlesText = gameObject.FindChild("SubtitlesText").GetComponent<Text>();
		subtitlesText.text = "Le Dude the escargot (that’s a snail to you and me) is happily dreaming of his favourite food, a lovely juicy lettuce leaf!";
	}

	void Update () {
		if (changing) return;
		// Each step waits on its own voice: 1 waits on intro1, 2 on intro1_part2, 3 on intro2 and
		// 4 on intro3.
		if (currentStep == 1) {
			if (!AudioController.IsPlaying("intro1")) {
				Invoke("nextStep", 1f);
				changing= true;
			}
		} else if (currentStep == 2) {
			if (!AudioController.IsPlaying("intro1_part2")) {
				Invoke("nextStep", 1f);
				changing= true;
			}
		} else if (currentStep == 3) {
			if (!AudioController.IsPlaying("intro2")) {
				Invoke("nextStep", 1f);
				changing= true;
			}
		} else if (currentStep == 4) {
			if (!AudioController.IsPlaying("intro3")) {
				Invoke("nextStep", 1f);
				changing = true;
			}
		}
	}

	void nextStep() {
		Debug.Log("Next step");
		if (currentStep == 1) {
			currentStep++;
			PlayIntroFade();
		} else  if (currentStep == 2) {
			currentStep++;
			PlayS1 ();
		} else if (currentStep == 3) {
			currentStep++;
			PlayS2 ();
		} else if (currentStep == 4) {
			// Once currentStep reaches 5, no Update branch matches, so polling ends.
			currentStep++;
			GotoGame();
		}
		changing = false;
	}
	void PlayIntroFade() {
		AudioController.Play("intro1_part2");
		gameObject.animation.Play("Introfade");
		subtitlesText.text = "Ooh, but what is this? The Eiffel Tower chef wants Le Dude snail as the main ingredient in his special dish of the day!";

	}
	void PlayS1() {
		AudioController.Play("intro2");
		subtitlesText.text = "Le Dude doesn’t want to be cooked in garlic butter! Hurry, hurry, jump your way out of here, head for the lift little snail!";
		gameObject.animation.Play("s1");
	}
	void PlayS2() {
		AudioController.Play("intro3");
		gameObject.animation.Play("s2");
		subtitlesText.text = "That angry chef isn’t going to give up easily, he’ll chase him to the top of the Eiffel tower if he has to! Run, Le Dude snail, run!";
	}

	public void SkipClicked () {
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.gameLoadingScreen, false, false);
		SkipButton.enabled = false;
	}

	void GotoGame() {
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.gameLoadingScreen, false, false);
	}

	public override void Hide(bool nextScreen) {
		// A step of 0 matches no branch in Update, and cancelling the pending nextStep stops a
		// step from firing during the hide; clearing changing lets the next Show poll again.
		currentStep = 0;
		CancelInvoke("nextStep");
		changing = false;
		AudioController.Stop("intro1");
		AudioController.Stop("intro1_part2");
		AudioController.Stop("intro2");
		AudioController.Stop("intro3");
		Delays.Forget(PlayIntroFade);
		Delays.Forget(PlayS1);
		Delays.Forget(PlayS2);
		Delays.Forget(GotoGame);
		gameObject.animation.Stop();
		// base.Hide runs one second after the audio and animation have been stopped.
		Delays.Invoke(base.Hide, nextScreen, 1);
	}

	protected override void HideComplete() {
		base.HideComplete();
	}
}
