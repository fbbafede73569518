/*
 * Logs a page view and adds the link button to the auto-cycle when shown. Clicking the button
 * passes the name GoToContactUs to the parental gate.
 */
using UnityEngine;

public class ContactUsScreen : ScreenBase
{
	public override void Show ()
	{
		base.Show ();

		AutoCycle.inst.AddItem(transform.FindChild("GoToSyralinBtn").gameObject.GetComponent<UnityEngine.UI.Button>(), -1f, false);
		AutoCycle.inst.StartAutocycle();

		EchoClient.ViewEvent(Tracking.contactus_page, null);
	}

	public void ContactUsClicked ()
	{
		ScreenNavigator.inst.ShowParentalGate(this, "GoToContactUs", null);
	}

	void GoToContactUs ()
	{
		EchoClient.ViewEvent(Tracking.contactus_page, null);
		EchoClient.ReportCustomEvent("click", Tracking.contactus_action);
		Application.OpenURL(Settings.contactUs);
	}
}
