/*
 * Pops up a helper character for two seconds: Steve when the flying pick-up is collected, Hacker
 * for the boost.
 */
using UnityEngine;
using com.draritec.lib;

public class SteveAndHackerAnimations : MonoBehaviour
{
	public static SteveAndHackerAnimations inst;

	GameObject steve;
	GameObject hacker;

	void Awake()
	{
		if (inst == null) inst = this;
		steve = gameObject.FindChild("Steve");
		hacker = gameObject.FindChild("Hacker");
	}

	public void PlaySteve()
	{
		steve.SetActive(true);
		Delays.Invoke(HideSteve, 2f);
	}

	public void PlayHacker()
	{
		hacker.SetActive(true);
		Delays.Invoke(HideHacker, 2f);
	}

	void HideSteve()
	{
		steve.SetActive(false);
	}

	void HideHacker()
	{
		hacker.SetActive(false);
	}
}
