/*
 * Tests endless mode, entered through Play.Level(100), by watching EndlessLevelManager as it
 * spawns and places sections. One test follows three spawns and checks that each section joins the
 * last and that the order rules pick a valid follower. One test checks that a section is turned
 * within the angles its EndlessSectionData allows. One test runs two endless games on a shared
 * prefs store: the first is caught by the chef and sets a best distance, and the second dies in a
 * dead zone, beats nothing, and is tried again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndlessTests
{
	[Fact]
	public void EndlessSpawnsSectionsByItsOrderRules()
	{
		Play play = Play.AtStart().Level(100);
		Assert.True(play.Shown("backgroundEndless") && !play.Shown("backgroundlevel1"));
		// Endless play gives a single life.
		Assert.Equal(1, Character.inst.lives);
		Assert.Equal(Game.GameMode.Endless, Game.inst.mode);
		GameObject start = EndlessLevelManager.inst.startSection;
		Assert.Equal(Vector3.zero, start.transform.position);
		GameObject[] spawned = new GameObject[4];
		spawned[0] = start;
		// Every spacer but E_flatStart waits on screen: a rejected pick is taken again from the spacers.
		foreach (GameObject s in Engine.Objects().Where(g => g.name.StartsWith("E_deadlydashmini") || g.name == "E_flatJumps(Clone)"))
			s.transform.position = new Vector3(-150, 0, 0);
		for (int i = 1; i < 4; i++)
		{
			// Waits until the manager reports a new section, then checks that its FloorLocation
			// sits exactly on the previous section's SpawnLocation.
			play.Until(() => EndlessLevelManager.inst.lastSpawned != spawned[i - 1]);
			spawned[i] = EndlessLevelManager.inst.lastSpawned;
			Assert.Equal(spawned[i - 1].transform.Find("SpawnLocation").position, spawned[i].transform.Find("FloorLocation").position);
		}
		// After the start a spacer, then an endless or fast one, then the spacer or slowing one that must follow it.
		Assert.Equal("E_flatStart(Clone)", spawned[1].name);
		// If the third section is one of the endless or fast kinds, the fourth must be one of the
		// two slowing sections; otherwise it must be a spacer.
		string[] followers = spawned[2].name.StartsWith("E_skiSlope") || spawned[2].name.StartsWith("E_boost") || spawned[2].name.StartsWith("E_level2Roller")
			? new[] { "E_uphillTechnical", "E_deadlydash2Hard" } : new[] { "E_deadlydashmini", "E_flatJumps", "E_flatStart" };
		Assert.Contains(followers, f => spawned[3].name.StartsWith(f));
		// The HUD distance ends in " cm " with a trailing space, and its number is the floor of
		// distanceTravelled.
		Assert.EndsWith(" cm ", play.Get<Text>("DistText").text);
		Assert.Equal(Mathf.FloorToInt(Game.inst.distanceTravelled) + " cm ", play.Get<Text>("DistText").text);
	}

	[Fact]
	public void EndlessTurnsASectionWithinItsAngles()
	{
		Play play = Play.AtStart().Level(100);
		GameObject section = Engine.Objects().First(g => g.name == "E_flatStart(Clone)");
		// The added data limits the turn to between 5 and 10 degrees.
		EndlessSectionData angles = section.AddComponent<EndlessSectionData>();
		angles.minAngle = 5;
		angles.maxAngle = 10;
		EndlessLevelManager.inst.PositionSection(EndlessLevelManager.inst.startSection, section);
		Assert.InRange(section.transform.eulerAngles.z, 5, 10);
		// Even after the turn, the section's FloorLocation must meet the start section's
		// SpawnLocation.
		Assert.Equal(EndlessLevelManager.inst.startSection.transform.Find("SpawnLocation").position, section.transform.Find("FloorLocation").position);
	}

	[Fact]
	public void CaughtByTheChefShowsTheDistanceAndKeepsTheBest()
	{
		string prefs = Play.NewPrefs();
		Play play = Play.AtStart(prefs).Level(100);
		// Adds a box 1 wide and 10 tall, 20 units into the newest section and 4 up, which this
		// test expects to end in the chef catching the snail.
		play.Place<SpriteRenderer>(EndlessLevelManager.inst.lastSpawned.GetComponent<LevelBase>(), 20, 4).GetComponent<BoxCollider2D>().size = new Vector2(1, 10);
		play.Until(() => play.Shown("LevelFailed"));
		Assert.Equal(1, play.Count("[sound] play caughtSnail"));
		Assert.Equal("CAUGHT!", play.Get<Text>("titleText").text);
		Assert.True(play.Shown("EndlessScore") && !play.Shown("LevelScore") && !play.Shown("NewBestDistance"));
		int distance = Mathf.FloorToInt(Game.inst.distanceTravelled);
		// The snail travelled between 14 and 18 cm before being caught.
		Assert.InRange(distance, 14, 18);
		play.Do("wait 3.5");
		// The endless score still shows 0 while the results screen counts up; the new-best banner
		// comes afterwards.
		Assert.Equal("0", play.Get<Text>("EndlessScoreText").text);
		play.Until(() => play.Shown("NewBestDistance"));
		// The results screen shows the distance with no trailing space, unlike the HUD.
		Assert.Equal(distance + " cm", play.Get<Text>("EndlessDistanceText").text);
		play.Do("click MainMenuBtn", "wait 1");
		Assert.True(play.Shown("AccessibilityStart"));

		play = Play.AtStart(prefs);
		// The second Play reads the saved best distance from the same prefs store.
		Assert.Equal(distance, GameSave.endlessDistance);
		// A dead zone 10 units in ends this run sooner than the first one. A death that is not the
		// chef's plays no caughtSnail, and the shorter distance shows no new best.
		play.Level(100).Place<DeadZone>(EndlessLevelManager.inst.lastSpawned.GetComponent<LevelBase>(), 10, -0.5f);
		play.Until(() => play.Shown("LevelFailed"));
		Assert.Equal(0, play.Count("caughtSnail"));
		play.Do("wait 8");
		Assert.False(play.Shown("NewBestDistance"));
		play.Do("click TryAgainBtn");
		Assert.Equal(2, play.Count("[sound] play goingUp"));
		play.Do("wait 2.5");
		Assert.Equal(Game.GameMode.Endless, Game.inst.mode);
		Assert.True(Game.inst.isRunning);
	}
}
