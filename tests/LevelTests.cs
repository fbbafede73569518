/*
 * Tests how level one is laid out and played. The game is reached either through the menus in
 * LevelOne or through Play.Level, and the tests check sections, snail, chef, camera, HUD images
 * and texts and the recorded sound lines. The tests follow a level from start to end: the
 * countdown, jumping, losing a life and every life, pause and the main menu, then completion with
 * its unlocking, and the outro and endless unlock after level three. The last two tests read and
 * write the PlayerPrefs file named by PLAYERPREFS_PATH, so the progress they save is seen by a new
 * Play started on that file.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Goes through the menus as a player would, unlike Play.Level: Play, level 1, skip, then 2.5 s
	/// for the level to come in.
	/// </summary>
	static Play LevelOne() => Play.AtStart().Do("click PlayBtn", "wait 1", "click Level1Btn", "click SkipButton", "wait 2.5");

	[Fact]
	public void LevelOneIsLaidOutAndRunWithTheChefBehind()
	{
		Play play = LevelOne();
		var sections = Game.inst.InstantiatedSections;
		// One section is built for each level-one prefab, and each section's FloorLocation sits on
		// the previous section's SpawnLocation.
		Assert.Equal(Game.inst.level1SectionPrefabs.Length, sections.Count);
		for (int i = 1; i < sections.Count; i++)
			Assert.Equal(sections[i - 1].transform.Find("SpawnLocation").position, sections[i].transform.Find("FloorLocation").position);
		Assert.All(sections, s => Assert.NotNull(s.transform.Find("foregroundShort(Clone)")));
		Assert.Equal(sections[0].transform.Find("FloorLocation").position, Character.inst.startPos);
		play.Do("wait 3");
		string[] countdown = { "countdown_es", "countdown_car", "countdown_got", "[music] play TopHatAndTailsGame" };
		// Each matching line is mapped to the first key it contains, so the result must be exactly
		// the three countdown sounds and then the music, once each and in that order.
		Assert.Equal(countdown, play.lines.Where(l => countdown.Any(l.Contains)).Select(l => countdown.First(l.Contains)));
		play.Do("wait 2");
		Assert.Equal(1, play.Count("[sound] play comeBack"));
		Vector3 snail = Character.inst.transform.position;
		Assert.InRange(snail.x, 40, 70);
		Assert.InRange(snail.y, -0.1f, 0.1f);
		Assert.InRange(CamScript.inst.transform.position.x - snail.x, -10, 10);
		// The chef is between 2 and 15 units behind the snail.
		Assert.InRange(snail.x - Sweeper.inst.transform.position.x, 2, 15);
		Assert.Equal("000000", play.Get<Text>("LivesAndDistance/ScoreText").text);
		Assert.All(Enumerable.Range(1, 5), i => Assert.Equal(Color.white, play.Get<Image>("lives_level/snail" + i).color));
		Assert.InRange(play.Get<Image>("DistanceMeter").fillAmount, 0.05f, 0.2f);
		// The counter reads a fixed 60 frames a second.
		Assert.Equal("60.00 FPS", play.Get<Text>("FpsCounter").text);
		Transform tiles = play.Find("backgroundlevel1").transform;
		Assert.Equal(60, tiles.GetChild(1).position.x, 1);
		play.Until(() => CamScript.inst.transform.position.x > 61);
		// The background tiles are 60 units apart. Once the camera passes x 61, tile 0 has moved
		// to 120, one step beyond tile 1 at 60.
		Assert.Equal(120, tiles.GetChild(0).position.x, 1);
	}

	[Fact]
	public void TapJumpsOnlyFromTheGroundOnceControlIsBack()
	{
		// A tap 0.4 s in comes before control is back and must not jump.
		Play play = Play.AtStart().Level(1).Do("wait 0.4", "press TapArea", "wait 0.1", "release TapArea");
		Assert.Equal(0, play.Count("Squelch"));
		play.Do("wait 1", "press TapArea", "wait 0.1", "release TapArea");
		Assert.Equal(1, play.Count("[sound] play Squelch"));
		// A tap 0.3 s into the jump finds the snail in the air and gives no second Squelch.
		play.Do("wait 0.3", "press TapArea", "wait 0.1", "release TapArea");
		Assert.Equal(1, play.Count("Squelch"));
		Assert.True(Character.inst.transform.position.y > 5);
		play.Do("wait 2");
		Assert.InRange(Character.inst.transform.position.y, -0.1f, 0.1f);
	}

	[Fact]
	public void LosingALifePutsTheSnailBackAtItsSection()
	{
		Play play = Play.AtStart().Level(1);
		LevelBase second = Game.inst.InstantiatedSections[1];
		// A dead zone 12 units into the second section, with a lettuce at 6 that the snail
		// collects before dying.
		play.Place<DeadZone>(second, 12, -0.5f);
		Collectable lettuce = play.Place<Collectable>(second, 6, 0, true, typeof(SpriteRenderer));
		play.Until(() => Game.inst.isResetting);
		Assert.False(lettuce.gameObject.activeSelf);
		Assert.Equal(1, play.Count("[sound] play DeathSquelch"));
		play.Do("wait 1.9");
		Assert.True(CamScript.inst.GetComponent<FastBloom>().intensity > 10);
		play.Until(() => !Game.inst.isResetting);
		Assert.Equal(4, Character.inst.lives);
		// The snail is put back between x 30 and 32 with its collider on, and the lettuce it took
		// is active again.
		Assert.InRange(Character.inst.transform.position.x, 30, 32);
		Assert.True(Character.inst.collider2D.enabled);
		Assert.True(lettuce.gameObject.activeSelf);
		// Life icons are lost from the top: icon 5 turns to half grey at half alpha and icon 4
		// stays white.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), play.Get<Image>("lives_level/snail5").color);
		Assert.Equal(Color.white, play.Get<Image>("lives_level/snail4").color);
	}

	[Fact]
	public void WithNoLivesLeftTheLevelFailsAndCanBeTriedAgain()
	{
		Play play = Play.AtStart().Level(1);
		play.Place<DeadZone>(Game.inst.InstantiatedSections[1], 12, -0.5f);
		play.Place<Collectable>(Game.inst.InstantiatedSections[1], 6, 0, true, typeof(SpriteRenderer));
		play.Until(() => play.Shown("LevelFailed"));
		Assert.Equal("LEVEL FAILED", play.Get<Text>("titleText").text);
		play.Do("wait 2.9");
		// The failed screen counts its score up from 0 to 60 over about two seconds, with the
		// scoreCount sound.
		Assert.Equal("0", play.Get<Text>("LevelScore/ScoreText").text);
		play.Do("wait 2");
		Assert.Equal("60", play.Get<Text>("LevelScore/ScoreText").text);
		Assert.True(play.Count("[sound] play scoreCount") > 0);
		play.Do("click TryAgainBtn", "wait 2.5");
		Assert.Equal(2, play.Count("[sound] play floorFirst"));
		Assert.True(Game.inst.isRunning);
		// Trying again starts the level over with all five lives.
		Assert.Equal(5, Character.inst.lives);
	}

	[Fact]
	public void PauseStopsEverythingUntilResumed()
	{
		Play play = LevelOne().Do("click PauseBtn", "wait 0.5");
		Vector3 snail = Character.inst.transform.position, chef = Sweeper.inst.transform.position;
		play.Do("wait 2");
		Assert.True(play.Shown("PauseScreen") && play.Shown("CityBackground") && !play.Shown("LivesAndDistance"));
		Assert.Equal(snail, Character.inst.transform.position);
		Assert.Equal(chef, Sweeper.inst.transform.position);
		play.Do("click ResumeBtn", "wait 1");
		Assert.False(play.Shown("PauseScreen") || play.Shown("CityBackground"));
		Assert.True(play.Shown("LivesAndDistance"));
		// About one second of running after resume moves the snail 8 to 12 units.
		Assert.InRange(Character.inst.transform.position.x - snail.x, 8, 12);
		play.Do("click PauseBtn", "wait 1", "click MainMenuBtn", "wait 1");
		Assert.True(play.Shown("AccessibilityStart") && play.Shown("CityBackground") && !play.Shown("LivesAndDistance"));
		// Going to the main menu clears the level's sections.
		Assert.Empty(Game.inst.InstantiatedSections);
	}

	[Fact]
	public void CompletingALevelCountsTheScoreAndUnlocksTheNext()
	{
		Play play = LevelOne();
		play.Place<Collectable>(Game.inst.InstantiatedSections[1], 6, 0, true, typeof(SpriteRenderer));
		play.Until(() => play.Shown("LevelComplete"));
		// The score shows dashes at first and counts to 10 within four seconds.
		Assert.Equal("----", play.Get<Text>("LevelComplete/ScoreText").text);
		play.Do("wait 4");
		Assert.Equal("10", play.Get<Text>("LevelComplete/ScoreText").text);
		Assert.True(play.Get<Button>("NextLevlBtn") != null && !play.Shown("EndlessUnlocked"));
		play.Do("click NextLevlBtn", "wait 2.5");
		Assert.Equal(2, Game.inst.currentLevel);
		string prefs = System.Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
		// A new Play on the same prefs file finds level 2 open; the No click comes before the
		// menus.
		play = Play.AtStart(prefs).Do("click No", "wait 1");
		Assert.True(play.Get<Button>("Level2Btn").interactable);
		// Completing an earlier level again locks no later one.
		System.IO.File.WriteAllText(prefs, "{\"Progress\":\"3\"}");
		play = Play.AtStart(prefs).Level(1);
		play.Until(() => play.Shown("LevelComplete"));
		play = Play.AtStart(prefs).Do("click No", "wait 1");
		Assert.True(play.Get<Button>("Level2Btn").interactable && play.Get<Button>("Level3Btn").interactable);
	}

	[Fact]
	public void AfterLevelThreeTheOutroComesFirstAndEndlessIsOffered()
	{
		Play play = Play.AtStart().Level(3);
		play.Until(() => play.Shown("OutroComic"));
		play.Do("click ContinueBtn", "wait 1");
		Assert.True(play.Shown("LevelComplete") && play.Shown("EndlessUnlocked"));
		Assert.False(play.Shown("NextLevel"));
		// A replay before the completed level is cleared away runs to its end.
		play.Do("click ReplayBtn", "wait 3");
		Assert.Equal(3, Game.inst.currentLevel);
		Assert.True(Game.inst.isRunning);
		play.Until(() => play.Shown("OutroComic"));
		// The HUD takes the endless layout, then the levels' again.
		play.Do("click ContinueBtn", "wait 1", "click EndlessUnlocked", "wait 3");
		Assert.True(play.Shown("distance_endless") && !play.Shown("lives_level"));
		Assert.EndsWith(" cm ", play.Get<Text>("DistText").text);
		play.Do("click PauseBtn", "wait 1", "click MainMenuBtn", "wait 1").Level(1);
		Assert.True(play.Shown("DistanceMeter") && play.Shown("lives_level/snail5") && !play.Shown("distance_endless"));
	}
}
