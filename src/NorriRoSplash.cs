/*
 * Shows the start screen after a delay of 10 and plays the splash audio two seconds after showing.
 * Skip cancels both pending calls, stops the audio and moves on at once.
 */
using UnityEngine;
using com.draritec.lib;


public class NorriRoSplash : ScreenBase
{
	public override void Show ()
	{
		base.Show();

		Delays.Invoke( ShowStartScreen, 10 );
		ScreenNavigator.inst.ShowHideBackButton( false );

		Invoke( "PlayAudio", 2 );

	}
	public void PlayAudio ()
	{
		AudioController.Play( "splashScreen" );
	}

	public void Skip ()
	{
		Delays.Forget( ShowStartScreen );
		AudioController.Stop( "splashScreen" );
		// This clears any PlayAudio still pending, so audio cannot start after a skip.
		CancelInvoke();
		ShowStartScreen();
	}

	void ShowStartScreen ()
	{
		ScreenNavigator.inst.ShowScreen( ScreenNavigator.inst.startScreen, false, true );

	}

	protected override void HideComplete ()
	{
		Deactivate();
		ScreenNavigator.inst.HideComplete( true );
	}
}
