/*
 * Drives the game's menus through Play, which starts a fresh app, feeds it commands such as waits,
 * clicks, mic levels, touches and drags, and records every log line. Each test checks which screen
 * is shown, which button holds focus, the static Settings flags, and how often certain log lines
 * appear, such as sound, music, microphone, analytics and URL events. Counts match substrings over
 * all lines since the Play was made, so they add up across a test.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartScreenHoldsPlayForTenSecondsThenYes()
	{
		// Auto-cycle starts on with focus on PlayBtn, and the focus holds there for about ten
		// seconds: still PlayBtn after 8.9 s, Yes after 10.1 s.
		Play play = Play.AtStart();
		Assert.True(Settings.autoCycle);
		Assert.Equal("PlayBtn", play.Selected);
		play.Do("wait 8.9");
		Assert.Equal("PlayBtn", play.Selected);
		play.Do("wait 1.2");
		Assert.Equal("Yes", play.Selected);
		// Clicking the auto-cycle panel presses the focused button, here Yes, which opens the
		// accessibility screen.
		play.Do("click AutocyclePanel", "wait 1");
		Assert.True(play.Shown("AccessibilityScreen"));
	}

	[Fact]
	public void PlayAndNoOpenTheLevelSelect()
	{
		Play play = Play.AtStart().Do("click PlayBtn", "wait 1");
		Assert.True(play.Shown("LevelSelect") && Settings.autoCycle && play.Shown("AutocyclePanel"));
		// Going back and choosing No turns auto-cycle off and hides its panel, yet still leads to
		// the level select.
		play.Do("click BackBtn", "wait 1", "click No", "wait 1");
		Assert.True(play.Shown("LevelSelect"));
		Assert.False(Settings.autoCycle || play.Shown("AutocyclePanel"));
	}

	[Fact]
	public void ChefStaysQuietOnTheStartScreenOnly()
	{
		Play play = Play.AtStart();
		// A shake on the start screen logs no ChefHit at all; on the level select, one shake logs
		// exactly one hit sound and one laugh.
		Fist.inst.ShakeTheWorld();
		Assert.Equal(0, play.Count("ChefHit"));
		play.Do("click PlayBtn", "wait 1");
		Fist.inst.ShakeTheWorld();
		Assert.Equal(1, play.Count("[sound] play ChefHit"));
		Assert.Equal(1, play.Count("[sound] play chefLaugh"));
	}

	[Fact]
	public void AccessibilityTogglesSetAndReportTheSettings()
	{
		// Voice control sets audioTrigger and sends its analytics event at once, but the
		// microphone starts only after half a second.
		Play play = Play.AtStart().Do("click Yes", "wait 1", "click VoiceControlBtn");
		Assert.True(Settings.audioTrigger);
		Assert.Equal(1, play.Count("[android] sendCustomEvent(voice_control, on,"));
		play.Do("wait 0.5");
		Assert.Equal(1, play.Count("[mic] start"));
		// Turning auto-cycle off also turns voice control off and hides its button and text, with
		// one auto-cycle off event, at least one voice-control off event and one mic stop.
		play.Do("click AutoCycleBtn");
		Assert.False(Settings.autoCycle || Settings.audioTrigger || play.Shown("VoiceControlBtn") || play.Shown("VoiceControlText"));
		Assert.Equal(1, play.Count("[android] sendCustomEvent(auto_cycle, off,"));
		Assert.True(play.Count("[android] sendCustomEvent(voice_control, off,") > 0);
		Assert.Equal(1, play.Count("[mic] stop"));
		play.Do("click AutoCycleBtn");
		Assert.True(Settings.autoCycle && play.Shown("VoiceControlBtn"));
		play.Do("click BackBtn", "wait 1");
		Assert.True(play.Shown("AccessibilityStart"));
	}

	[Fact]
	public void AutoCycleMovesThroughShownButtonsAndPressesTheFocusedOne()
	{
		// Focus steps about every 1.4 seconds; the list ends where it began, which shows that the
		// cycle wraps.
		Play play = Play.AtStart().Do("click PlayBtn", "wait 0.5");
		// Level1Btn, HowToPlayBtn, ContactUsBtn, then the back and mute buttons; locked levels are left out.
		string[] order = { "Level1Btn", "HowToPlayBtn", "ContactUsBtn", "BackBtn", "MuteBtn", "Level1Btn" };
		foreach (string name in order)
		{
			Assert.Equal(name, play.Selected);
			Assert.True(play.Shown("AutocyclePanel/FocusRect"));
			play.Do("wait 1.4");
		}
		// The loop's last wait already moved focus to HowToPlayBtn; 2.8 more seconds is two steps,
		// ContactUsBtn then BackBtn, so the panel click presses Back.
		play.Do("wait 2.8");
		Assert.Equal("BackBtn", play.Selected);
		play.Do("click AutocyclePanel", "wait 1");
		Assert.True(play.Shown("AccessibilityStart"));
		play.Do("click No", "wait 1");
		// No on the start screen removes the panel and its focus rectangle.
		Assert.False(play.Shown("AutocyclePanel") || play.Shown("FocusRect"));
	}

	[Fact]
	public void AutoCycleSkipsHiddenButtonsAndMutesThroughTheSoundManager()
	{
		Play play = Play.AtStart().Do("wait 10.5");
		Assert.Equal("Yes", play.Selected);
		// From Yes the next stop is MuteBtn; pressing it through the panel sets Settings.mute and
		// does not open the accessibility screen.
		play.Do("wait 1.4");
		Assert.Equal("MuteBtn", play.Selected);
		play.Do("click AutocyclePanel");
		Assert.True(Settings.mute);
		Assert.False(play.Shown("AccessibilityScreen"));
		// With Yes deactivated, focus alternates between PlayBtn and MuteBtn, so the inactive
		// button is skipped.
		play.Find("Yes").SetActive(false);
		play.Do("wait 1.4");
		Assert.Equal("PlayBtn", play.Selected);
		play.Do("wait 1.4");
		Assert.Equal("MuteBtn", play.Selected);
	}

	[Fact]
	public void VoicePressesTheFocusedButtonAtMostOnceInAFifthOfASecond()
	{
		// A mic level of 0 followed by a second of waiting gives a quiet start on the start
		// screen; a level of 90 for 0.15 s then presses the focused button and opens the level
		// select.
		Play play = Play.AtStart().Do("click Yes", "wait 1", "click VoiceControlBtn", "click BackBtn", "mic 0", "wait 1");
		Assert.Same(ScreenNavigator.inst.startScreen, ScreenNavigator.inst.currentScreen);
		play.Do("mic 90", "wait 0.15");
		Assert.Same(ScreenNavigator.inst.levelSelect, ScreenNavigator.inst.currentScreen);
		// While the level stays at 0 the screen does not change, even as focus cycles to
		// HowToPlayBtn; a new loud reading then presses that button within 0.1 s.
		play.Do("mic 0").FocusOn("HowToPlayBtn");
		Assert.Same(ScreenNavigator.inst.levelSelect, ScreenNavigator.inst.currentScreen);
		play.Do("mic 90", "wait 0.1");
		Assert.Same(ScreenNavigator.inst.howToPlay, ScreenNavigator.inst.currentScreen);
	}

	[Fact]
	public void VoiceMakesTheSnailJumpInPlay()
	{
		Play play = Play.AtStart();
		// Setting audioTrigger directly skips the menus; in a level, a loud 0.1 s makes the
		// character jump, with one Squelch and an upward velocity.
		Settings.audioTrigger = true;
		play.Level(1).Do("wait 1");
		play.Do("mic 90", "wait 0.1", "mic 0");
		Assert.Equal(1, play.Count("[sound] play Squelch"));
		Assert.True(Character.inst.rigidbody2D.velocity.y > 0);
	}

	[Fact]
	public void MuteButtonPausesAndResumesTheMusic()
	{
		// Three seconds into level 1 the music has started once; ToggleMute pauses it, and the
		// pause menu's MuteBtn unmutes, sets volume 1 and unpauses.
		Play play = Play.AtStart().Level(1).Do("wait 3");
		Assert.Equal(1, play.Count("[music] play"));
		SoundManager.inst.ToggleMute();
		Assert.True(Settings.mute);
		Assert.Equal(1, play.Count("[music] pause"));
		play.Do("click PauseBtn", "wait 1", "click MuteBtn");
		Assert.False(Settings.mute);
		Assert.Equal(1, play.Count("[sound] volume 1"));
		Assert.Equal(1, play.Count("[music] unpause"));
	}

	[Fact]
	public void HowToPlayTurnsItsSixPages()
	{
		// The first page has no previous arrow; five next clicks reach the sixth and last page,
		// which hides the next arrow.
		Play play = Play.AtStart().Do("click No", "wait 1", "click HowToPlayBtn", "wait 1");
		Assert.False(play.Shown("prev_arrow"));
		Assert.True(play.Shown("Indicator0/active") && play.Shown("Indicator1/unactive"));
		for (int i = 0; i < 5; i++) play.Do("click next_arrow");
		Assert.False(play.Shown("next_arrow"));
		Assert.True(play.Shown("Indicator5/active") && play.Shown("prev_arrow"));
		Assert.StartsWith("The lift at the end", play.Get<UnityEngine.UI.Text>("instructionText").text);
		// A drag of 200 leaves the last page in place, while 300 goes back one page, so a positive
		// drag past some distance turns back.
		play.Do("wait 3", "drag ImageHolder 200", "wait 3");
		Assert.True(play.Shown("Indicator5/active"));
		play.Do("drag ImageHolder 300");
		Assert.True(play.Shown("Indicator4/active") && play.Shown("next_arrow"));
		// From page 4, a drag of -300 goes forward to page 5, and two previous clicks land on page
		// 3.
		play.Do("wait 3", "drag ImageHolder -300", "click prev_arrow", "click prev_arrow");
		Assert.True(play.Shown("Indicator3/active"));
		Assert.StartsWith("Collect Steve", play.Get<UnityEngine.UI.Text>("instructionText").text);
		play.Do("click ContinueButton", "wait 1");
		Assert.True(play.Shown("LevelSelect"));
	}

	[Fact]
	public void ParentalGateOpensTheContactUrlAfterATwoFingerSwipe()
	{
		// The contact screen's button opens the parental gate instead of the link.
		Play play = Play.AtStart().Do("click No", "wait 1", "click ContactUsBtn", "wait 1", "click GoToSyralinBtn", "wait 0.5");
		Assert.True(play.Shown("ParentalGate"));
		// Lifting the fingers between the 100 and 300 positions breaks the swipe, so nothing
		// completes yet; the two-finger swipe that then carries on to 500 completes the gate and
		// opens the contact link once.
		play.Do("touches 2 100 100", "wait 0.1", "touches 0 0 0", "wait 0.1", "touches 2 100 300", "wait 0.1");
		Assert.Equal(0, play.Count("[android] sendCustomEvent(app_parental_gate, complete"));
		play.Do("touches 2 100 500", "wait 1.5", "touches 0 0 0");
		Assert.Equal(1, play.Count("[url] https://contact.example/contact-us"));
		Assert.False(play.Shown("ParentalGate"));
	}

	[Fact]
	public void ClosingTheParentalGateOpensNothingAndTheMicrophoneListensAgain()
	{
		// With voice control on, opening the gate stops the microphone; closing it sends a close
		// event, opens no URL and starts the mic a second time.
		Play play = Play.AtStart().Do("click Yes", "wait 1", "click VoiceControlBtn", "click BackBtn", "wait 1", "click PlayBtn", "wait 1");
		play.Do("click ContactUsBtn", "wait 1", "click GoToSyralinBtn", "wait 0.5");
		Assert.Equal(1, play.Count("[mic] stop"));
		play.Do("click CloseBtn", "wait 1.5");
		Assert.Equal(2, play.Count("[mic] start"));
		Assert.Equal(1, play.Count("[android] sendCustomEvent(app_parental_gate, close"));
		Assert.Equal(0, play.Count("[url]"));
		Assert.False(play.Shown("ParentalGate"));
	}

	[Fact]
	public void LevelSelectLocksLevelsNotYetReachedAndStartsTheOthers()
	{
		Play play = Play.AtStart().Do("click No", "wait 1");
		// Level 2 starts locked: clicking it does nothing, while Level1Btn opens the intro comic.
		Assert.False(play.Get<UnityEngine.UI.Button>("Level2Btn").interactable);
		play.Do("click Level2Btn", "click Level1Btn", "wait 0.5");
		Assert.True(play.Shown("IntroComic"));
		// The unlock is stored in the prefs file from the first Play, so a new Play on the same
		// file finds level 3 open; it goes to the loading screen with the third floor's
		// announcement.
		GameSave.inst.UnlockLevel(3);
		play = Play.AtStart(System.Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")).Do("click No", "wait 1", "click Level3Btn", "wait 0.5");
		Assert.True(play.Shown("GameLoadingScreen"));
		Assert.Equal(1, play.Count("[sound] play floorThird"));
	}

	[Fact]
	public void IntroComicStepsThroughItsVoicesToTheLoadingScreen()
	{
		// At 2.9 s after the click the second voice has not played; by 3.1 s it has, along with
		// its subtitle and the fade animation.
		Play play = Play.AtStart().Do("click No", "wait 1", "click Level1Btn", "wait 2.9");
		Assert.Equal(0, play.Count("intro1_part2"));
		play.Do("wait 0.2");
		Assert.Equal(1, play.Count("[sound] play intro1_part2"));
		Assert.StartsWith("Ooh", play.Get<UnityEngine.UI.Text>("SubtitlesText").text);
		Assert.True(play.Find("IntroComic").animation.IsPlaying("Introfade"));
		// Each later step comes about three seconds on, and the loading screen follows the third
		// voice.
		play.Do("wait 3");
		Assert.True(play.Find("IntroComic").animation.IsPlaying("s1"));
		play.Do("wait 3");
		Assert.Equal(1, play.Count("[sound] play intro3"));
		play.Do("wait 3.1");
		Assert.True(play.Shown("GameLoadingScreen"));
	}

	[Fact]
	public void SkippingTheComicRidesUpThenStartsTheLevel()
	{
		// Skipping stops the first voice and announces the first floor; the ding and the lift hand
		// come before the level runs.
		Play play = Play.AtStart().Do("click No", "wait 1", "click Level1Btn", "wait 0.5", "click SkipButton");
		Assert.Equal(1, play.Count("[sound] stop intro1"));
		Assert.Equal(1, play.Count("[sound] play floorFirst"));
		play.Do("wait 1.6");
		Assert.Equal(1, play.Count("[sound] play ElevatorDing"));
		Assert.True(play.Find("arrowIndicator").animation.IsPlaying("liftHand"));
		play.Do("wait 1");
		Assert.Equal(1, Game.inst.currentLevel);
		Assert.True(Game.inst.isRunning && play.Shown("backgroundlevel1"));
		Assert.False(play.Shown("GameLoadingScreen") || play.Shown("IntroComic"));
		play.Do("wait 3");
		// The skipped comic plays no later voice, even three seconds on.
		Assert.Equal(0, play.Count("intro1_part2"));
		// Skipped in the second between the first voice and the next step, the comic still steps on the next time
		string[] again = { "click PauseBtn", "wait 1", "click MainMenuBtn", "wait 1", "click No", "wait 1", "click Level1Btn" };
		play.Do(again).Do("wait 2.5", "click SkipButton", "wait 3").Do(again).Do("wait 3.1");
		Assert.Equal(1, play.Count("[sound] play intro1_part2"));
	}

	[Fact]
	public void LoadingScreenAnnouncesEachFloor()
	{
		Play play = Play.AtStart();
		string[] lines = { "goingUp", "floorFirst", "floorSecond", "floorThird" };
		// Level 100 maps to index 0 through the modulo, so its line is goingUp, while levels 1 to
		// 3 map to their floors; showing the start screen first means the loading screen is
		// entered anew each round.
		foreach (int level in new[] { 100, 1, 2, 3 })
		{
			ScreenNavigator.inst.gameLoadingScreen.nextLevel = level;
			ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.startScreen);
			ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.gameLoadingScreen);
			Assert.Equal(1, play.Count("[sound] play " + lines[level % 100]));
		}
		// Only the last nextLevel, 3, starts once loading finishes.
		play.Do("wait 2.5");
		Assert.Equal(3, Game.inst.currentLevel);
	}
}
