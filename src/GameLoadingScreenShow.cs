/*
 * The rest of the loading screen: Show starts the lift ride, and at its end the game starts and
 * the screen hides.
 */
using com.draritec.lib;

public partial class GameLoadingScreen
{
	public override void Show()
	{
		base.Show();
		ScreenNavigator.inst.ShowHideBackButton(false);
		ScreenNavigator.inst.ShowHideMuteButton(false);
		arrowIndicator = gameObject.FindChild("arrowIndicator");
		PlayGoingUp();
	}

	void PlayGameAndHide()
	{
		if (nextLevel == 100)
		{
			Game.inst.StartEndless();
		}
		else
		{
			Game.inst.GotoLevel(nextLevel);
		}
		DoHide();
	}
}
