/*
 * Level select: a button for each of the three levels (locked ones can't be pressed), how to play
 * and contact us. Level 1 starts with the intro comic, the others with the loading screen.
 */
using UnityEngine.UI;
using com.draritec.lib;

public class LevelSelectScreen : ScreenBase
{
	public override void Show()
	{
		base.Show();
		for (int n = 1; n <= 3; n++)
		{
			Button level = gameObject.FindChild("Level" + n + "Btn").GetComponent<Button>();
			level.interactable = GameSave.inst.IsLevelUnlocked(n);
			if (level.interactable)
			{
				AutoCycle.inst.AddItem(level);
			}
		}
		AutoCycle.inst.AddItem(gameObject.FindChild("HowToPlayBtn").GetComponent<Button>());
		AutoCycle.inst.AddItem(gameObject.FindChild("ContactUsBtn").GetComponent<Button>());
		AutoCycle.inst.StartAutocycle();
	}

	public void LevelClicked(int n)
	{
		ScreenNavigator.inst.gameLoadingScreen.nextLevel = n;
		if (n == 1)
		{
			ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.introComic);
		}
		else
		{
			ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.gameLoadingScreen);
		}
	}

	public void HowToPlayClicked()
	{
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.howToPlay, true);
	}

	public void ContactUsClicked()
	{
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.contactUs, true);
	}
}
