/*
 * Tests the pickups and hazards of level one by placing items into its sections with Play.Place
 * and following the snail, the chef, the camera and the recorded sound lines. Place takes a
 * section and an offset within it, which is why positions near the snail are given as the snail's
 * x minus the section's x plus a distance ahead. The helpers LevelOne and Section start level one
 * and pick one of its instantiated sections; Rocket places a rocket and sets its body. Lives start
 * at 5 and drop to 4 after one loss. The last test checks the debug keys that record and print
 * positions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests
{
	static Play LevelOne() => Play.AtStart().Level(1);
	static LevelBase Section(int i) => Game.inst.InstantiatedSections[i];

	[Fact]
	public void PickupsScoreBoostFlyAndRoll()
	{
		Play play = LevelOne();
		// A lettuce 14 units into the first section, then a boost 5 units into the second.
		play.Place<Collectable>(Section(0), 14, 0, true, typeof(SpriteRenderer));
		play.Place<Boost>(Section(1), 5, 0, true);
		play.Until(() => play.Count("Munch") > 0);
		play.Do("wait 1.1");
		Assert.Equal(10, Game.inst.score);
		// The score text is zero-padded to six digits.
		Assert.Equal("000010", play.Get<Text>("LivesAndDistance/ScoreText").text);
		play.Until(() => play.Shown("Hacker"));
		Assert.Equal(1, play.Count("[sound] play Whoosh"));
		play.Do("wait 1");
		Assert.True(Character.inst.rigidbody2D.velocity.x > 20);
		play.Do("wait 3");
		// The boost has worn off three seconds later: speed is back in the normal range and the
		// boost figure is hidden.
		Assert.InRange(Character.inst.rigidbody2D.velocity.x, 5, 25);
		Assert.False(play.Shown("Hacker"));

		float x = Character.inst.transform.position.x;
		LevelBase here = Game.inst.GetCurrentLevelSection();
		// The first FlyCollect sets startFly and begins flying 5 units ahead of the snail.
		play.Place<FlyCollect>(here, x - here.transform.position.x + 5, 0, true).startFly = true;
		// The second sits 25 units ahead with a collider 200 units tall, so a flying snail meets
		// it at any height.
		play.Place<FlyCollect>(here, x - here.transform.position.x + 25, 0, true).GetComponent<BoxCollider2D>().size = new Vector2(1, 200);
		play.Until(() => Character.inst.mode == Character.CharacterMode.flying);
		Assert.True(play.Shown("Steve"));
		Assert.Equal(1, play.Count("[sound] play Helicopter"));
		play.Until(() => Character.inst.mode == Character.CharacterMode.running);

		here = Game.inst.GetCurrentLevelSection();
		x = Character.inst.transform.position.x - here.transform.position.x;
		// Waits until the snail is on the ground before placing the roll items at offsets from it.
		play.Until(() => Character.inst.transform.position.y < 0.1f);
		play.Place<RollCollect>(here, x + 15, 0, true).startRolling = true;
		play.Place<RollCollect>(here, x + 35, 0, true);
		play.Until(() => Character.inst.mode == Character.CharacterMode.rolling);
		play.Do("wait 0.5");
		Assert.True(Character.inst.rigidbody2D.velocity.x > 15);
		play.Until(() => Character.inst.mode == Character.CharacterMode.running);
	}

	[Fact]
	public void TutorialTipsShowInLevelsOnly()
	{
		Play play = LevelOne();
		TutorialTrigger tip = play.Place<TutorialTrigger>(Section(0), 14, 0, true);
		tip.text = "Tap to jump!";
		tip.audioName = "tutorial_jump";
		tip.showFinger = true;
		play.Until(() => play.Shown("TutorialText"));
		Assert.Equal("Tap to jump!", play.Get<Text>("TutorialText").text);
		Assert.True(play.Shown("Finger"));
		Assert.Equal(1, play.Count("[sound] play tutorial_jump"));
		// The trigger deactivates its own object once it has fired.
		Assert.False(tip.gameObject.activeSelf);
		play.Do("wait 4.1");
		Assert.False(play.Shown("TutorialText"));

		// In endless mode the same trigger, reactivated and hit again by the snail's collider,
		// must show nothing.
		Game.inst.mode = Game.GameMode.Endless;
		tip.gameObject.SetActive(true);
		tip.SendMessage("OnTriggerEnter2D", Character.inst.collider2D);
		Assert.False(play.Shown("TutorialText"));
	}

	static Rocket Rocket(Play play, float mass, float drag, float angularDrag)
	{
		// The rocket goes 20 units into the third section with a Rigidbody2D whose mass and drags
		// the caller sets; the two rocket tests differ only in these values.
		Rocket rocket = play.Place<Rocket>(Section(2), 20, 0, false, typeof(Rigidbody2D));
		Rigidbody2D body = rocket.rigidbody2D;
		body.mass = mass;
		body.drag = drag;
		body.angularDrag = angularDrag;
		return rocket;
	}

	[Fact]
	public void AChasingRocketCostsALife()
	{
		Play play = LevelOne();
		// With drag 12 and angular drag 3 the rocket reaches the snail and costs a life.
		Rocket(play, 0.2f, 12, 3);
		play.Until(() => Game.inst.isResetting);
		Assert.True(CamScript.inst.rocketActive);
		Assert.Equal(1, play.Count("[sound] play DeathSquelch"));
		play.Until(() => !Game.inst.isResetting);
		Assert.Equal(4, Character.inst.lives);
	}

	[Fact]
	public void ARocketThatHitsTheGroundIsRemoved()
	{
		Play play = LevelOne();
		// With drag 4 and angular drag 2 the rocket hits the ground and is destroyed; the Unity
		// bool test on a destroyed object is false.
		Rocket rocket = Rocket(play, 0.2f, 4, 2);
		play.Until(() => !rocket);
		Assert.True(CamScript.inst.rocketActive);
		Assert.Empty(Game.inst.updateManager.GetItemsOfType<Rocket>());
		play.Do("wait 1.1");
		// The camera's rocket flag clears about a second after the rocket is gone, and no life is
		// lost.
		Assert.False(CamScript.inst.rocketActive);
		Assert.Equal(5, Character.inst.lives);
	}

	[Fact]
	public void MovingBlocksMoveWhileTheSnailIsNear()
	{
		Play play = LevelOne();
		MovingBlockObject up = play.Place<MovingBlockObject>(Section(2), 0, 10, true);
		// The vertical block starts 10 up with range 4; the horizontal one starts 20 up with range
		// -4, so it should move left.
		up.range = 4; up.activationDist = 15; up.speed = 0.2f;
		MovingBlockObjectHorizontal across = play.Place<MovingBlockObjectHorizontal>(Section(2), 0, 20, true);
		across.range = -4; across.activationDist = 15; across.speed = 0.2f;
		FallingRocks rock = play.Place<FallingRocks>(Section(1), 20, 8, false, typeof(Rigidbody2D));
		play.Do("wait 1");
		// A second in, the snail is still beyond the 15-unit activation distance, so the blocks
		// and the rock have not moved.
		Assert.Equal(10, up.transform.localPosition.y, 2);
		Assert.Equal(8, rock.transform.localPosition.y, 2);
		float highest = 0, leftmost = 0;
		// Records the vertical block's highest y and the horizontal block's lowest x until the
		// snail passes x 80.
		play.Until(() =>
		{
			highest = Mathf.Max(highest, up.transform.localPosition.y);
			leftmost = Mathf.Min(leftmost, across.transform.localPosition.x);
			return Character.inst.transform.position.x > 80;
		});
		// 10 plus the range of 4 gives about 14, and 0 plus the range of -4 gives about -4, each
		// with a small tolerance.
		Assert.InRange(highest, 13.5f, 14.1f);
		Assert.InRange(leftmost, -4.1f, -3.5f);
		Assert.True(rock.transform.localPosition.y < 0);
		Vector3 stopped = up.transform.localPosition;
		play.Do("wait 1");
		// Once the snail has gone by, the block stays still.
		Assert.Equal(stopped, up.transform.localPosition);
	}

	[Fact]
	public void SmashablesLighteningAndWheels()
	{
		Play play = LevelOne();
		Smashable crate = play.Place<Smashable>(Section(1), 10, -0.5f);
		Lightening bolt = play.Place<Lightening>(Section(2), 10, 5, false, typeof(SpriteRenderer));
		bolt.GetComponent<BoxCollider2D>().size = new Vector2(4, 1);
		RotateWheel wheel = play.Place<RotateWheel>(Section(0), 20, 10);
		play.Do("wait 1");
		// A second in, the bolt has set up two LighteningControl children, disabled its own box
		// collider and started its sound.
		Assert.Equal(2, bolt.GetComponentsInChildren<LighteningControl>().Length);
		Assert.False(bolt.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(1, play.Count("[sound] play lightbulb"));
		// Hiding the bolt's sprite is expected to stop its sound within 0.1 s.
		bolt.GetComponent<SpriteRenderer>().enabled = false;
		play.Do("wait 0.1");
		Assert.Equal(1, play.Count("[sound] stop lightbulb"));
		// After about 1.1 s the wheel has turned 33 degrees, to the nearest degree.
		Assert.Equal(33, wheel.transform.eulerAngles.z, 0);
		play.Until(() => !crate.gameObject.activeSelf);
		// The crate must be smashed before the snail passes x 42.
		Assert.True(Character.inst.transform.position.x < 42);
	}

	[Fact]
	public void CameraFreezeStopsTheChaseAndTheLevelEnds()
	{
		Play play = LevelOne();
		play.Place<CameraFreeze>(Section(1), 5, 0, true);
		play.Until(() => play.Count("StopControl") > 0);
		Vector3 chef = Sweeper.inst.transform.position;
		play.Do("wait 1");
		// Once control stops, the chef stays where he was.
		Assert.Equal(chef, Sweeper.inst.transform.position);
		Assert.True(CamScript.inst.GetComponent<FastBloom>().intensity > 10);
		// The freeze object removes itself after firing.
		Assert.Null(play.Find("CameraFreeze"));
		play.Until(() => play.Shown("LevelComplete"));
		Assert.Equal(1, play.Count("sendCustomEvent(game_level, completed"));
	}

	[Fact]
	public void TheChefsThumpShakesTheWorld()
	{
		Play play = LevelOne().Do("wait 1");
		// The rotation is reset to identity, so any shake shows up as a change in its x.
		CamScript.inst.transform.rotation = Quaternion.identity;
		Fist.inst.SendMessage("ShakeTheWorld");
		Assert.Equal(1, play.Count("[sound] play ChefHit"));
		play.Do("wait 0.05");
		Quaternion shaken = CamScript.inst.transform.rotation;
		play.Do("wait 0.6");
		// The rotation 0.05 s into the shake must differ from the rotation 0.6 s later.
		Assert.NotEqual(shaken.x, CamScript.inst.transform.rotation.x);
	}

	[Fact]
	public void HoldingSRecordsPositionsAndAPrintsThem()
	{
		Play play = LevelOne().Do("keydown S", "wait 1", "keyup S", "wait 1");
		// Holding S for a second, then waiting a second more, leaves three recorded positions, the
		// first in the start section.
		Assert.Equal(3, Character.inst.positions.Count);
		Assert.Equal("N_startSection(Clone)", Character.inst.positions[0].levelName);
		play.Do("keydown A", "wait 0.1", "keyup A");
		string data = play.lines.Single(l => l.StartsWith("[log] {data:["));
		// Splitting on "{position:" gives one more part than the entries printed, so three entries
		// give four parts.
		Assert.Equal(3, data.Split("{position:").Length - 1);
		Assert.Contains("level:N_startSection(Clone)}", data);
	}
}
