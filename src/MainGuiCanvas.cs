/*
 * Shows a frame-rate readout that is averaged over updateInterval seconds and written to
 * FpsCounter. MainGuiCanvas also registers the first instance as inst.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGuiCanvas : MonoBehaviour 
{
	public static MainGuiCanvas inst;

	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.

	public Text FpsCounter;
	
	public  float updateInterval = 0.5F;
	private float currentFps = 60;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Awake()
	{
		if (!inst)
		{
			inst = this;
		}
	}
	
	void Start()
	{
		timeleft = updateInterval;  
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate scaled by timeScale. With deltaTime 0.02 at
		// timeScale 1 that adds 50, and at timeScale 0 the readout drops to 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 )
		{	
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string timeInfo = string.Format("{0:F2} FPS",fps);
			FpsCounter.text = timeInfo;
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
