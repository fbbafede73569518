using UnityEngine;

public class GameSave : MonoBehaviour {

	public static GameSave inst;

	// Use this for initialization
	// Has player saved a level?
	// Get save information
	void Start () {
		if (inst == null)
		{
			inst = this;

			if (PlayerPrefs.HasKey("Progress") == false)
			{
				PlayerPrefs.SetInt("Progress", 1);
			}	

			// does player have an endless distance saved
			if (PlayerPrefs.HasKey("EndlessDist") == false)
			{
				PlayerPrefs.SetInt("EndlessDist", 0);
			}
			else 
			{
				endlessDistance = PlayerPrefs.GetInt("EndlessDist");
			}

		}


	}
	
	public void UnlockLevel(int level)
	{
		// update save to say progress is unlocked to level
		if (level > PlayerPrefs.GetInt("Progress"))
			PlayerPrefs.SetInt("Progress", level);
		
	}

	public static int endlessDistance;

	public bool IsNewEndlessDist(int dist)
	{
		if (dist > endlessDistance)
		{
			endlessDistance = dist;
			PlayerPrefs.SetInt("EndlessDist", dist);
			return true;
		}

		return false;
	}
	
	public bool IsLevelUnlocked(int level)
	{
		// check save if player has unlocked this level
		if (level == 4)
		{
			return false;
		}

		else if (level > PlayerPrefs.GetInt("Progress"))
		{
			return false;
		}
		
		//level must be unlocked
		return true;
	}


	// Update is called once per frame
	void Update () {
	}
}
