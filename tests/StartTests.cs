/*
 * Checks the launch: the splash stays up with its sound for the first seconds and later gives way
 * to the start screen, and Skip brings up the start screen at once.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashGivesWayToTheStartScreen()
	{
		Play play = new Play().Do("wait 3");
		Assert.True(play.Shown("Splash"));
		Assert.Null(play.Find("AppLoadingScreen"));
		Assert.Equal(1, play.Count("[sound] play splashScreen"));
		play.Do("wait 11");
		Assert.False(play.Shown("Splash"));
		Assert.True(play.Shown("AccessibilityStart/PlayBtn") && play.Shown("AccessibilityStart/Yes") && play.Shown("AccessibilityStart/No"));
	}

	[Fact]
	public void SkipBringsTheStartScreenAtOnce()
	{
		Play play = new Play().Do("wait 1", "click Skip", "wait 0.5");
		Assert.True(play.Shown("AccessibilityStart"));
		Assert.Same(ScreenNavigator.inst.startScreen, ScreenNavigator.inst.currentScreen);
	}
}
