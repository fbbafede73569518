// Stand-in for the MicControlC microphone component: no device; loudness is set from outside (the
// player's `mic` command), start and stop are printed.
using UnityEngine;

public class MicControlC : MonoBehaviour
{
	public float loudness;
	bool initialised;
	bool recording;

	// Sets the microphone up and starts it.
	public void InitMic()
	{
		if (!initialised) {
			initialised = true;
			Engine.Print("[mic] init");
		}
		StartMicrophone();
	}

	public void StartMicrophone()
	{
		if (recording)
			return;
		recording = true;
		Engine.Print("[mic] start");
	}

	public void StopMicrophone()
	{
		if (!recording)
			return;
		recording = false;
		Engine.Print("[mic] stop");
	}
}
