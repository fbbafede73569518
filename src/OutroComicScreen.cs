/*
 * The comic after the last level; Continue goes on to the level complete screen.
 */
using UnityEngine.UI;
using com.draritec.lib;

public class OutroComicScreen : ScreenBase
{
	public override void Show()
	{
		base.Show();
		ScreenNavigator.inst.ShowHideBackButton(false);
		AutoCycle.inst.AddItem(gameObject.FindChild("ContinueBtn").GetComponent<Button>());
		AutoCycle.inst.StartAutocycle();
	}

	public void ContinueClicked()
	{
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.levelCompleteScreen);
	}
}
