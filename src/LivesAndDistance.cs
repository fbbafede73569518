/*
 * Drives the in-play HUD. For Levels mode it shows a progress bar with a moving marker and five
 * life icons, and for Endless mode it shows a distance label. Awake caches the child objects and
 * registers the first instance as inst. The endless label refreshes every frame. Score, progress
 * and lives refresh on Start, on enable and then about once per second from a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using com.draritec.lib;

public class LivesAndDistance : MonoBehaviour {

    public static LivesAndDistance inst;
	
	public float totalDistance;
	public Image distanceMeter;
	List<Image> livesDisplay;
    public Image snailIndicator;
	private Text scoreText;
	
	private GameObject distanceLevel;
	private GameObject livesLevel;
	
	private GameObject distanceEndless;
	private Text distanceEndlessText;

	private GameObject start;
	private GameObject end;
	
	void Awake()
	{
		distanceLevel = gameObject.FindChild ("distance_level");
		livesLevel = gameObject.FindChild ("lives_level");
		distanceEndless = gameObject.FindChild ("distance_endless");
		distanceEndlessText = gameObject.FindChild ("DistText").GetComponent<Text> ();
		start = distanceMeter.gameObject.FindChild ("start");
		end = distanceMeter.gameObject.FindChild ("end");
		
		// Only the first instance becomes inst, and later copies leave it unchanged.
		if(inst == null)
		{
			inst = this;
		}
		
		livesDisplay = new List<Image>();
		
		// Fills the slots from children snail1 to snail5, so list index 0 is snail1.
		for (int i = 1; i < 6; i ++)
		{
			livesDisplay.Add(gameObject.FindChild("snail" + i.ToString ()).GetComponent<Image>());
		}
		
		scoreText = gameObject.FindChild ("ScoreText").GetComponent<Text> ();
	}
	
	void Update()
	{
		if (Game.inst.mode != Game.GameMode.Levels)
		{
			UpdateDistanceEndless ();
		}
	}
	
	public void Init()
	{
		gameObject.SetActive (false);
	}
	
	void Start ()
	{
		DoUpdate ();
	}
	
	void OnEnable()
	{
		DoUpdate ();
		// Unity stops this coroutine when the object is deactivated, so each enable starts one
		// fresh loop.
		StartCoroutine (TriggerUpdatePerSecond());
		
		if (Game.inst.mode == Game.GameMode.Levels)
		{
			distanceLevel.SetActive (true);
			livesLevel.SetActive(true);
			distanceEndless.SetActive(false);
		}
		else
		{
			distanceLevel.SetActive (false);
			livesLevel.SetActive(false);
			distanceEndless.SetActive(true);
		}
	}
	
	IEnumerator TriggerUpdatePerSecond()
	{
		while(true)
		{
			// The timer restarts at zero each cycle, so any time past one second is dropped rather
			// than carried over.
			float timer = 0f;
			
			while(timer < 1f)
			{
				yield return 0;
				timer += Time.deltaTime;
			}
			
			DoUpdate ();
		}
	}
	
	public void DoUpdate ()
	{
		if (Game.inst)
		{
			if (Game.inst.mode == Game.GameMode.Levels)
			{
				UpdateDistance ();
				UpdateLives ();
			}
			
			scoreText.text = Strings.FormatNumberAsString (Game.inst.score, 6);
		}
	}
	
	void UpdateDistance ()
	{
		// Progress fraction, for example a distance of 50 with levelLength 90 and startPos.x 10
		// gives 0.5. The marker then sits halfway between the start and end markers.
		totalDistance = Game.inst.distanceTravelled / (Game.inst.levelLength + Character.inst.startPos.x);

        // A 0/0 division gives NaN, and in that case the meter and marker keep their previous
        // values.
        if (!float.IsNaN(totalDistance))
		{
			distanceMeter.fillAmount = totalDistance;
			snailIndicator.rectTransform.position = start.transform.position + (end.transform.position - start.transform.position) * totalDistance;
		}
	}

	private void UpdateDistanceEndless ()
	{
		distanceEndlessText.text = Mathf.FloorToInt (Game.inst.distanceTravelled).ToString () + " cm ";
	}

	void UpdateLives ()
	{
		for (int i = 0; i < livesDisplay.Count; i ++)
		{
			livesDisplay[i].gameObject.SetActive(true);
			
			// With 3 lives, slots 0 to 2 are white and slots 3 and 4 are drawn grey at half alpha.
			if (i < Character.inst.lives)
			{
				livesDisplay[i].gameObject.GetComponent<Image>().color = Color.white;
			}
			else
			{
				livesDisplay[i].gameObject.GetComponent<Image>().color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
			}
		}
	}
}
