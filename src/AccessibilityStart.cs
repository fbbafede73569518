/*
 * Opening prompt for scanning: Show turns auto-cycle on so the prompt itself can be scanned. Yes
 * opens the accessibility screen, and No turns auto-cycle off and opens level select.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessibilityStart : ScreenBase 
{	
	public override void Show () {

		base.Show();	
		Settings.autoCycle = true;
		ScreenNavigator.inst.ShowHideBackButton(false);
		AutoCycle.inst.NewPage();
		// PlayBtn keeps focus for 10 seconds on its first visit only, then for the default 1
		// second.
		AutoCycle.inst.AddItem(transform.FindChild("PlayBtn").gameObject.GetComponent<Button>(), 10f, true);
		AutoCycle.inst.AddItem(transform.FindChild("Yes").gameObject.GetComponent<Button>());
		AutoCycle.inst.StartAutocycle();
		
	}

	public void YesClicked()
	{
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.accessibilityScreen, false, false);
	}

	public void NoClicked()
	{
		Settings.autoCycle = false;
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.levelSelect, false, false);
	}
}
