/*
 * Checks the remote config from the outside, by driving the game through Play and reading the
 * lines it records, the PlayerPrefs store and the static Settings. One test covers loading and
 * caching, and one covers a failed load that falls back to the kept copy and is retried on a
 * growing schedule. Two tests cover the global and the version kill switch, each served from its
 * own data folder. The last checks the analytics lines sent to the Android bridge. Settings is
 * static, so a test that changes it sets it back before it ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConfigTests
{
	[Fact]
	public void ConfigIsLoadedKeptAndLoadedAgainAfterItsCacheTime()
	{
		// The config is loaded once in the first second. The later waits bound its reload: no
		// second GET by 299 s, and a second completed load by 301 s.
		Play play = new Play().Do("wait 1");
		Assert.Equal(1, play.Count("[www] done"));
		Assert.Equal("https://contact.example/contact-us", Settings.contactUs);
		Assert.Contains("[log] contactUs: https://contact.example/contact-us", play.lines);
		Assert.Contains("\"cache-time\"", PlayerPrefs.GetString("config"));
		play.Do("wait 298");
		Assert.Equal(1, play.Count("[www] GET"));
		play.Do("wait 2");
		Assert.Equal(2, play.Count("[www] done"));
	}

	[Fact]
	public void WithTheServerDownTheKeptConfigIsUsedAndTheLoadTriedAgain()
	{
		// Both Plays share this prefs store, so the second one can fall back on the config the
		// first one saved.
		string prefs = Play.NewPrefs();
		new Play(prefs).Do("wait 1");
		// Settings is static and outlives the first Play, so it is cleared here; the value
		// asserted below can then only come from the second Play's kept config.
		Settings.contactUs = null;
		Play play = new Play(prefs, null).Do("wait 1");
		Assert.Equal(1, play.Count("[www] error"));
		Assert.Equal("https://contact.example/contact-us", Settings.contactUs);
		// The first load failed in the Game scene's first frame, at 0.52 s; then 3, 6, 15 and 60 s apart.
		float now = 1;
		foreach (float at in new[] { 3.52f, 9.52f, 24.52f, 84.52f })
		{
			// Each step waits until 0.2 s before the expected retry, then 0.4 s more, and expects
			// exactly one new GET in that window. With now = 1, the first step waits 2.32 s to
			// reach 3.32 and ends at 3.72; the next waits 9.52 - 0.2 - 3.72 = 5.6 s.
			// InvariantCulture keeps the decimal point a dot in every locale.
			play.Do("wait " + (at - 0.2f - now).ToString(System.Globalization.CultureInfo.InvariantCulture));
			int before = play.Count("[www] GET");
			play.Do("wait 0.4");
			Assert.Equal(before + 1, play.Count("[www] GET"));
			now = at + 0.2f;
		}
	}

	[Fact]
	public void GlobalKillSwitchShowsItsMessageAndStays()
	{
		Play play = new Play(null, "tests/data/kill-global").Do("wait 12");
		Assert.True(play.Shown("KillSwitch"));
		Assert.Equal("Closed for good.", play.Get<Text>("KillSwitch/Text").text);
		// Neither the splash nor the start menu may appear once the switch has shown.
		Assert.False(play.Shown("Splash") || play.Shown("AccessibilityStart"));
	}

	[Fact]
	public void VersionKillSwitchStaysWhateverTheRestHolds()
	{
		Play play = new Play(null, "tests/data/kill-version").Do("wait 12");
		Assert.True(play.Shown("KillSwitch"));
		Assert.Equal("Please update.", play.Get<Text>("KillSwitch/Text").text);
		// No contactUs log line means no other config value was applied.
		Assert.DoesNotContain(play.lines, l => l.StartsWith("[log] contactUs"));
		Assert.False(play.Shown("AccessibilityStart"));
	}

	[Fact]
	public void AnalyticsReachTheAndroidBridge()
	{
		Play play = Play.AtStart().Level(1).Do("pause", "wait 1", "resume", "click PauseBtn");
		Assert.Contains(play.lines, l => l.StartsWith("[android] startEchoClient("));
		Assert.Contains("[android] sendCustomEvent(game_loaded, true, {\"game_entry_point\":\"main\",\"language\":\"en-GB\"})", play.lines);
		Assert.Contains("[android] viewEvent(" + Tracking.gamePage_page + ", {\"language\":\"en-GB\"})", play.lines);
		Assert.Contains("[android] sendCustomEvent(game_level, paused, {\"game_level_name\":\"level1\",\"language\":\"en-GB\"})", play.lines);
		string session = play.lines.Single(l => l.StartsWith("[android] sendCustomEvent(game_session_time, "));
		// The second comma-separated field of the session line is its duration in seconds.
		Assert.InRange(double.Parse(session.Split(", ")[1], System.Globalization.CultureInfo.InvariantCulture), 0, 60);
		Settings.shareStats = false;
		EchoClient.ViewEvent(Tracking.howToPlay);
		// Restored before the assertion, so a failure cannot leave sharing off for later tests.
		Settings.shareStats = true;
		Assert.DoesNotContain(play.lines, l => l.Contains("how_to_play"));
	}
}
