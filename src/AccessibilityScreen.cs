/*
 * Lets the player switch scanning auto-cycle and voice control on and off, storing both in
 * Settings and reporting each change through EchoClient. Show copies the two settings into the
 * toggles while userUpdate is cleared, so the change handlers ignore those writes, then
 * AddAutoCycle builds the AutoCycle page. The voice toggle is shown and cycled only while
 * auto-cycle is on, and turning auto-cycle off also forces voice control off.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessibilityScreen : ScreenBase 
{	
	public Toggle autoCycleButton, voiceControlButton;
	/// <summary>
	/// While set, the toggle handlers skip their tracking reports; Show raises it and AddAutoCycle
	/// clears it at the end.
	/// </summary>
	private bool doingInit;
	private bool userUpdate;
	public override void Show () {
		base.Show();
		
		EchoClient.ViewEvent(Tracking.accessibility_page, null);
		doingInit = true;
		
		autoCycleButton = transform.FindChild("AutoCycleBtn").gameObject.GetComponent<Toggle>();
		voiceControlButton = transform.FindChild("VoiceControlBtn").gameObject.GetComponent<Toggle>();
		// Writing isOn raises a toggle's value-changed event; with userUpdate false,
		// AutoCycleToggle and VoiceControlToggle return at once if they listen to it.
		userUpdate = false;
		voiceControlButton.isOn = Settings.audioTrigger;
		autoCycleButton.isOn = Settings.autoCycle;
		userUpdate = true;
		AddAutoCycle();
		
	}
	
	/// <summary>
	/// Starts a fresh AutoCycle page on every call, so it can run again after a settings change
	/// without items piling up.
	/// </summary>
	private void AddAutoCycle()
	{
		AutoCycle.inst.NewPage();
		var txt = transform.FindChild("VoiceControlText").gameObject.GetComponent<Text>();
		AutoCycle.inst.AddItem(autoCycleButton);
		if(Settings.autoCycle)
		{
			voiceControlButton.gameObject.SetActive(true);
			txt.gameObject.SetActive(true);
			AutoCycle.inst.AddItem(voiceControlButton);
		}
		else
		{
			voiceControlButton.gameObject.SetActive(false);
			txt.gameObject.SetActive(false);
		}
		AutoCycle.inst.StartAutocycle();
		
		if(doingInit)
		{
			doingInit = false;
		}
		
	}
	
	public void AutoCycleToggle()
	{
		if(!userUpdate)
		{
			return;
		}
		var setting = autoCycleButton.isOn;
		if(!doingInit)
		{
			Debug.Log("accessibility_action_autocycle " + setting.ToString());
			EchoClient.ReportCustomEvent(setting ? "on" : "off", Tracking.accessibility_action_autocycle);
		}
		// Settings change only while this screen's GameObject is active; a change raised on an
		// inactive screen is reported but not stored.
		if(gameObject.activeSelf)
		{
			Settings.autoCycle = setting;
			if(!setting)
			{
				if(Settings.audioTrigger)
				{
					Debug.Log ("Tracking.accessibility_action_voice off");
					EchoClient.ReportCustomEvent("off", Tracking.accessibility_action_voice);
				}
				Settings.audioTrigger = false;
			}
			
			AutoCycle.inst.SettingsUpdated();
			AddAutoCycle();
			
			// Resyncs the voice toggle after audioTrigger may have been forced off above; because
			// userUpdate is set, a change here runs VoiceControlToggle if it listens to that
			// toggle.
			voiceControlButton.isOn = Settings.audioTrigger;
		}
	}
	
	public void ClickedAutoCycleToggleButton()
	{
		autoCycleButton.isOn = !autoCycleButton.isOn;
	}
	
	public void VoiceControlToggle()
	{
		if(!userUpdate)
		{
			return;
		}
		var setting = voiceControlButton.isOn;
		if(!doingInit)
		{
			Debug.Log("Tracking.accessibility_action_voice " + setting.ToString());
			EchoClient.ReportCustomEvent(setting ? "on" : "off", Tracking.accessibility_action_voice);
		}
		Settings.audioTrigger = setting;
		SoundManager.inst.UpdateMuteStates();
	}
	
	public void ClickedVoiceControlToggleButton()
	{
		voiceControlButton.isOn = !voiceControlButton.isOn;
	}
}
