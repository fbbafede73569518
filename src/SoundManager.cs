/*
 * Applies the sound settings: the mute switch, the music switch and the voice trigger.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager inst;

	void Awake()
	{
		if (inst == null) inst = this;
	}

	public void ToggleMute()
	{
		Settings.mute = !Settings.mute;
		UpdateMuteStates();
	}

	public void UpdateMuteStates()
	{
		AudioController.SetGlobalVolume(Settings.mute ? 0 : 1);
		if (Settings.mute || !Settings.musicOn)
		{
			AudioController.PauseMusic();
		}
		else
		{
			AudioController.UnpauseMusic();
		}
		UpdateMicState();
	}

	// The microphone listens only while voice control is on.
	public void UpdateMicState()
	{
		if (Settings.autoCycle && Settings.audioTrigger)
		{
			AudioInputHandler.inst.Resume();
		}
		else
		{
			AudioInputHandler.inst.Pause();
		}
	}
}
