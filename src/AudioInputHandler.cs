/*
 * Turns microphone loudness into input while both voice control and auto-cycle are on. During a
 * running game, a smoothed level above the threshold drives Game input; otherwise a loud sound
 * presses the AutoCycle big button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioInputHandler : MonoBehaviour {

	[HideInInspector]
	public bool audioTriggered;
	
	[HideInInspector]
	public MicControlC mic;
	
	public static AudioInputHandler inst;
	
	private bool paused;
	private float threshold = 70;
	private float smoothedValue;
	private bool isResettingAudioTrigger;

	private void Awake()
	{
		if(!inst)
		{
			inst = this;
		}
	}
	
	public void Pause()
	{
		paused = true;
		if(mic)
		{
			mic.StopMicrophone();
		}
	}
	
	public void Resume()
	{
		paused = false;
		if(mic)
		{
			mic.StartMicrophone();
		}
	}

	public void setThreshold(float value)
	{
		
		threshold = value;
	}

	void Update ()
	{
		if(paused)
		{
			return;
		}
		if(Settings.audioTrigger && Settings.autoCycle)
		{
			if(!mic)
			{
				mic = gameObject.GetComponent<MicControlC>();
				mic.InitMic();
			}
			if(Game.inst.isRunning)
			{
				// Peak-hold smoothing: the level rises at once and falls by 10% of the gap per
				// frame, so 100 with a loudness of 50 becomes 95.
				if(smoothedValue < mic.loudness)
				{
					smoothedValue = mic.loudness;
				}
				else
				{
					smoothedValue = Mathf.Lerp(smoothedValue, inst.mic.loudness, 0.1f);
				}
				if(smoothedValue > threshold)
				{
					Game.inst.DoInput();
					print("gameinput");
				}
				else
				{
					Game.inst.StopInput();
				}
			}
			else if(mic.loudness > threshold && !audioTriggered)
			{
				AutoCycle.inst.BigButtonClick();
				audioTriggered = true;
			}
			else if(!isResettingAudioTrigger)
			{
				Invoke("ResetAudioTrigger", 0.2f);
				isResettingAudioTrigger = true;
			}
		}
	}

	public void ResetAudioTrigger()
	{
		isResettingAudioTrigger = false;
		audioTriggered = false;
	}
}
