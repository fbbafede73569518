/*
 * The pause screen during play: resume, or leave for the main menu.
 */
using UnityEngine.UI;
using com.draritec.lib;

public class PauseScreen : ScreenBase
{
	public override void Show()
	{
		base.Show();
		ScreenNavigator.inst.ShowHideBackButton(false);
		AutoCycle.inst.AddItem(gameObject.FindChild("ResumeBtn").GetComponent<Button>());
		AutoCycle.inst.AddItem(gameObject.FindChild("MainMenuBtn").GetComponent<Button>());
		AutoCycle.inst.StartAutocycle();
	}

	public void ResumeClicked()
	{
		// With false, no waiting screen is shown once the fade-out ends; play resumes while the
		// fade still runs.
		Hide(false);
		Game.inst.Resume();
	}

	public void MainMenuClicked()
	{
		// The game is reset first; ShowScreen then fades this screen out as the one it replaces.
		Game.inst.ResetAll();
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.startScreen);
	}
}
