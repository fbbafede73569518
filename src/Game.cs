using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using com.draritec.lib;
using System;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine.UI;


public class Game : MonoBehaviour
{


	#region Public Member Variables
	public static Game inst;							// An instance of the game object for easy access
	[HideInInspector]
	public bool paused;									// Whether the game is paused or not
	[HideInInspector]
	public bool characterPause;							// Whether the characters movement has been paused
	[HideInInspector]
	public UpdateableLevelItemsManager updateManager;	// A reference to the update manager
	[HideInInspector]
	public LevelBase[] level1SectionPrefabs;			// All of level 1's sections
	[HideInInspector]
	public LevelBase[] level2SectionPrefabs;			// All of level 2's sections
	[HideInInspector]
	public LevelBase[] level3SectionPrefabs;			// All of level 3's sections
	public Collectable collectable;						// A collectable, used to create instances of these for the sections
	[HideInInspector]
	public List<LevelBase> InstantiatedSections;		// All of the section instances that were spawned in
	List<LevelBase> sections;							// The sections the character can hit triggers on
	public LevelBase currentLevelSection;				// The section the player is currently traversing
	public int score { get; set; }						// The players score.
	public CanvasGroup gameCanvas;						// The canvas containing the pause button and updateManages
	public bool isRunning;								// Whether it is running
	public bool inputCharacter;							// Whether the user can input into character class
	public int frameCount;								// The number of frames the screen has drawn
	public bool isResetting;							// Are we currently pausing ready to reset after death
	public float levelLength;							// How long the current level is
	public GameObject levelEndSection;					// A prefab for the level end to spawn in
	[HideInInspector]
	public int currentLevel = 1;
	public GameMode mode = GameMode.Levels;
	#endregion

	#region Private Member Variables
	int currentSectionNum = -1;										// The current section the player is on
	int lastSection;												// What was the section number the player crashed in? If any
	GameObject levelEnd;											// An instance of the level end
	Text debugLevelPercentageText;
	[HideInInspector]
	public GameObject currentSpawnTrigger;	// The current section trigger
	#endregion
	

	#region Unity Methods
	void Awake ()
	{
		if (inst == null)
		{
			inst = this;
			updateManager = new UpdateableLevelItemsManager();
			if (EndlessLevelManager.inst == null)
				new EndlessLevelManager();
			TimeAtLaunch = DateTime.Now;
		}
	}

	public DateTime TimeAtLaunch;

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)//pausing game
		{
			DateTime now = DateTime.Now;
			EchoClient.ReportCustomEvent((now - TimeAtLaunch).TotalSeconds.ToString(), Tracking.game_session_time);
		}
		else
		{
			TimeAtLaunch = DateTime.Now;
		}
	}



	void Start()
	{
		EchoClient.ReportCustomEvent("true", Tracking.game_loaded, new Dictionary<string, string>{{"game_entry_point", "main"}});
		List<string> levelOnePrefabNames = new List<string>
	   	(
				new string[]{
				
				"N_startSection",
				"N_tutorialjumps",
				"N_level1GentleStart",
				"N_deadlydashmini",
				"N_level1Roller",
				
				"N_deadlydash2",
				"N_deadlydashmini2",
				"N_FlyCurveFlipped",
				"N_ski_safari",
				"Section11",
				"N_FlyCurve",
				"N_deadlydash2",
				"Section6",
				"Section11",
				"N_simpleBoost",
				"N_finale_level1"
			}
		   );



		List<string> levelTwoPrefabNames = new List<string>
	   	(
				new string[]{
				"N_startSection",
				"N_deadlydashminiL2",
				"N_level2Roller",
				"N_deadlydash4",
				"N_flying-missles_a",
				"N_level2transition",
				"N_uphillTechnical",
				"N_deadlydash2Hard",
				"N_flying-missles_b",
				"Section15",
				"Section14",
				"E_wedges",
				"N_rocketsLevel2",
				"N_ski_safari_danger",
				"N_uphillTechnical",
				"N_BoostLevel2",
				"N_finale_level1"
			}
		   );


		List<string> levelThreePrefabNames = new List<string>
	   	(
				new string[]{
				"N_startSection",
				"N_deadlydashLevel3",
				"N_technicalLevel3",
				"N_rocketsLevel3",
				"N_deadlydash2Hard",
				"N_uphillTechnical",
				"BoostUp",
				"N_flying-level3-a",
				"N_alex_section",
				"N_alex_section",
				"N_flying-level3-b",
				"N_ski_safari_danger",
				"N_uphillTechnical",
				"Section9",
				"N_uphillTechnical",
				"N_level3_mixup",
				"N_finish_level3",
				"E_deadlyRuins",
				"N_finish_level3-b",
				"N_finale_level1"
			}
		   );


		level1SectionPrefabs = new LevelBase[levelOnePrefabNames.Count];
		level2SectionPrefabs = new LevelBase[levelTwoPrefabNames.Count];
		level3SectionPrefabs = new LevelBase[levelThreePrefabNames.Count];
		for (int i = 0; i < levelOnePrefabNames.Count; i++)
		{
			GameObject prefab = Resources.Load(levelOnePrefabNames[i]) as GameObject;
			level1SectionPrefabs[i] = prefab.GetComponent<LevelBase>();
		}
		for (int i = 0; i < levelTwoPrefabNames.Count; i++)
		{
			GameObject prefab = Resources.Load(levelTwoPrefabNames[i]) as GameObject;
			level2SectionPrefabs[i] = prefab.GetComponent<LevelBase>();
		}
		for (int i = 0; i < levelThreePrefabNames.Count; i++)
		{
			GameObject prefab = Resources.Load(levelThreePrefabNames[i]) as GameObject;
			level3SectionPrefabs[i] = prefab.GetComponent<LevelBase>();
		}

		debugLevelPercentageText = MainGuiCanvas.inst.gameObject.FindChild("PercentageThroughLevel").GetComponent<Text>();


		gameCanvas.gameObject.SetActive(false);   // The game UI (pause button, life indicator) is hidden initially so it doesn't overlap the main menu
		paused = true;

		new SectionData();
		SectionData.inst.parseData();

		CamScript.inst.OptimiseForDevices();
	}

	#endregion

	#region Public Methods
	/// <summary>
	/// Gets the section the player is currently in
	/// </summary>
	/// <returns>The level section</returns>
	public LevelBase GetCurrentLevelSection ()
	{
		if (sections == null)
			return null;
		Vector2	playerPos = Character.inst.rigidbody2D.transform.position;
		for (int i = 0; i < sections.Count; i++)
		{
			if (sections[i] == null)
				continue;
			if (sections[i].gameObject == null)
				continue;
			if (sections[i].floorStart.transform.position.x < playerPos.x)
			{
				if (sections[i].floorEnd.transform.position.x > playerPos.x)
				{
					// We are in section X
					return sections[i];
				}
			}
		}


		return null;
	}
		
	/// <summary>
	/// Gets the section the player is currently traversing.
	/// </summary>
	/// <returns>The section number.</returns>
	public int GetCurrentLevelSectionNumber ()
	{
		Vector2	playerPos = Character.inst.rigidbody2D.transform.position;
		for (int i = 0; i < sections.Count; i++)
		{
			if (sections[i].floorStart.transform.position.x < playerPos.x)
			{
				if (sections[i].floorEnd.transform.position.x > playerPos.x)
				{
					return i;
				}
			}
		}


		// If no section is found, return the first section
		return 0;
	}

	/// <summary>
	/// Resets all the game pieces for a new level
	/// </summary>
	public void ResetAll()
	{
		Character.inst.ResetPos();
		CamScript.inst.ResetPos();
		updateManager.DisposeLevelItems();
		ClearAllSections();
	}

	/// <summary>
	/// Initialises all managers and object positions for the endless game
	/// </summary>
	public void StartEndless()
	{
		gameObject.FindChild("backgroundlevel1").SetActive(false);
		gameObject.FindChild("backgroundlevel2").SetActive(false);
		gameObject.FindChild("backgroundlevel3").SetActive(false);
		
		gameObject.FindChild("backgroundEndless").SetActive(true);
		
		distanceTravelled = 0;
		mode = GameMode.Endless;
		
		// Reset the endless manager, which will also clean up current items
		EndlessLevelManager.inst.Reset();

		// Re-Initialise the endless manager
		EndlessLevelManager.inst.MakeLevelPool();
		EndlessLevelManager.inst.GenerateNextSection();

		// Do GUI stuff
		ScreenNavigator.inst.ShowHidePauseButton(true); 
		ScreenNavigator.inst.ShowHideMuteButton(false); 
		ScreenNavigator.inst.ShowHideBackButton(false); 
		ScreenNavigator.inst.ShowHideGameCompleteButton(true);
		ScreenNavigator.inst.ShowHideCityBackground(false);
		ScreenNavigator.inst.ShowHideLivesAndDistance(true);
		CamScript.inst.camera.gameObject.SetActive(true);
		AutoCycle.inst.PauseCycle(true);
		paused = false;
		CamScript.inst.Enable();
		Character.inst.Enable();
		Character.inst.lives = 1;
		Vector3 pos = EndlessLevelManager.inst.startSection.gameObject.transform.FindChild("FloorLocation").gameObject.transform.position;
		pos.x += 2;
		Character.inst.startPos = pos;

		Character.inst.ResetPos();

		CamScript.inst.ResetPos();
		Character.inst.itemsCollected = 0;
		score = 0;
		isRunning = true;
		gameCanvas.gameObject.SetActive(true); // Show the pause button
		ScreenNavigator.inst.DisableAutocycleScreenButton(); // Hide the game back (back to autocycle) button
		FadeFromWhite();
		isResetting = false;
		LivesAndDistance.inst.DoUpdate();

		Resume(true);
		Delays.Invoke(EsCarGot.inst.PlayAnimation, 0.5f);
	}

	/// <summary>
	/// Loads the level.
	/// </summary>
	/// <param name="level">Level.</param>
	public void GotoLevel(int level = -1)
	{
		Delays.Forget(ClearAllSections);	// a level completed just before would clear this one

		gameObject.FindChild("backgroundlevel1").SetActive(false);
		gameObject.FindChild("backgroundlevel2").SetActive(false);
		gameObject.FindChild("backgroundlevel3").SetActive(false);
		gameObject.FindChild("backgroundEndless").SetActive(false);
		
		
		isRunning = true;
		isResetting = false;
		paused = false;
		if (EndlessLevelManager.inst != null)
			EndlessLevelManager.inst.Reset();
		mode = GameMode.Levels;


		if (level != -1)
			currentLevel = level;

		gameObject.FindChild("backgroundlevel"+currentLevel).SetActive(true);
		
		CamScript.inst.rocketActive = false;
		ClearAllSections();
		sections = new List<LevelBase>();
		switch (currentLevel)
		{
		case 1:
			SpawnAllSections(level1SectionPrefabs);
			break;
		
		case 2:
			SpawnAllSections(level2SectionPrefabs);
			break;
		
		case 3:
			SpawnAllSections(level3SectionPrefabs);
			break;
		}
		ScreenNavigator.inst.ShowHidePauseButton(true);
		ScreenNavigator.inst.ShowHideMuteButton(false);
		ScreenNavigator.inst.ShowHideBackButton(false); 
		ScreenNavigator.inst.ShowHideGameCompleteButton(true);
		ScreenNavigator.inst.ShowHideCityBackground(false);
		ScreenNavigator.inst.ShowHideLivesAndDistance(true);

		CamScript.inst.camera.gameObject.SetActive(true);
		AutoCycle.inst.PauseCycle(true);
		currentSectionNum = -1;
		ShowNextSection();
		CamScript.inst.Enable();
		Character.inst.Enable();
		Character.inst.lives = 5;
		Vector3 pos = currentLevelSection.gameObject.transform.FindChild("FloorLocation").gameObject.transform.position;
		Character.inst.startPos = pos;

		Character.inst.ResetPos();
		CamScript.inst.ResetPos();
		Sweeper.inst.ResetSweeperPos();

		gameCanvas.gameObject.SetActive(true); // Show the pause button
		ScreenNavigator.inst.DisableAutocycleScreenButton(); // Hide the game back (back to autocycle) button
		EchoClient.ViewEvent(Tracking.gamePage_page);
		EchoClient.ReportCustomEvent("started", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", mode == GameMode.Endless?"survival":"level"+currentLevel}});

		// Remove screen whitening
		FadeFromWhite();
		isResetting = false;
		Resume();
		Delays.Invoke(EsCarGot.inst.PlayAnimation, 0.5f);

		LivesAndDistance.inst.totalDistance =0.0f;
		Character.inst.itemsCollected = 0;
		LivesAndDistance.inst.DoUpdate();

	}

	/// <summary>
	/// Toggles the pause status of the game
	/// </summary>
	public void TogglePause ()
	{
		if (!paused) 
			UserPause();
		else							      
			Resume();
	}

	/// <summary>
	/// Pauses the game, called by the user
	/// </summary>
	public void UserPause ()
	{
		if (paused || isResetting)    // We don't want to pause if we are already paused, or if we are resetting
			return;
		paused = true;
		isRunning = false;
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.pauseScreen, true, false);
		gameCanvas.gameObject.SetActive(false);
		ScreenNavigator.inst.EnableAutocycleScreenButton();
		GamePause();
	}

	/// <summary>
	/// Pauses all managers and the game
	/// </summary>
	public void GamePause (bool skipEchoEventCall = false)
	{
		Character.inst.DoPause();
		paused = true;
		isRunning = false;
		updateManager.SleepAll();
		Character.inst.rigidbody2D.Sleep();

		if (!skipEchoEventCall)
			EchoClient.ReportCustomEvent("paused", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", mode == GameMode.Endless?"survival":"level"+currentLevel}});
	}

	/// <summary>
	/// Resumes all managers and the game
	/// </summary>
	public void Resume (bool skipEchoEventCall = false)
	{
		Time.timeScale = 1.0f;
		paused = false;
		isRunning = true;
		
		ScreenNavigator.inst.ShowHidePauseButton(true);
		ScreenNavigator.inst.ShowHideCityBackground(false);
		ScreenNavigator.inst.ShowHideLivesAndDistance(true);
		CamScript.inst.camera.gameObject.SetActive(true);
		
		gameCanvas.gameObject.SetActive(true);
		ScreenNavigator.inst.DisableAutocycleScreenButton();
		
		updateManager.WakeAll();
		
		Character.inst.rigidbody2D.WakeUp();
		Character.inst.DoResume();
		
		if (!skipEchoEventCall)
			EchoClient.ReportCustomEvent("continue", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", mode == GameMode.Endless?"survival":"level"+currentLevel}});
	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// Gets rid of all section instances
	/// </summary>
	void ClearAllSections ()
	{
		if (InstantiatedSections != null)
		{
			foreach (LevelBase section in InstantiatedSections)
			{
				section.Dispose();
			}

			if(levelEnd)
			{
				Destroy(levelEnd);
				levelEnd = null;
			}

			InstantiatedSections = new List<LevelBase>();
		}

		if (mode == GameMode.Endless && EndlessLevelManager.inst != null)
		{
			EndlessLevelManager.inst.Reset();
		}
		
		updateManager.DisposeLevelItems();
	}
	
	/// <summary>
	/// Allows character input every frame
	/// </summary>
	public void DoInput ()
	{
		inputCharacter = true;
	}
	
	/// <summary>
	/// Stops the character input
	/// </summary>
	public void StopInput ()
	{
		inputCharacter = false;
	}

	/// <summary>
	/// Spawns all sections from a list of prefabs
	/// </summary>
	/// <param name="prefabs">Prefabs.</param>
	public void SpawnAllSections (LevelBase[] prefabs)
	{
		InstantiatedSections = new List<LevelBase>();
		for (int i = 0; i < prefabs.Length; i++)
		{
			LevelBase section = Instantiate(prefabs[i]) as LevelBase;
			InstantiatedSections.Add(section);
			List<PositionRef> positions = SectionData.inst.GetPositionsForSection(section.name);
			if (positions != null)
			{
				for (int j = 0; j < positions.Count; j++)
				{
					Collectable clone = Instantiate(collectable) as Collectable;
					clone.gameObject.transform.parent = section.gameObject.transform;
					clone.gameObject.transform.position = section.gameObject.transform.TransformPoint(positions[j].localPosition);
				}
			}
			section.gameObject.SetActive(false);
			
			if (section.transform.Find("SpawnLocation").localPosition.x - section.transform.Find("FloorLocation").localPosition.x < 500)
			{
				GameObject foreground = Instantiate(Resources.Load("foregroundShort")) as GameObject;
				foreground.gameObject.transform.parent = section.gameObject.transform;
				foreground.gameObject.transform.position = section.gameObject.transform.TransformPoint(section.transform.Find("FloorLocation").localPosition);
			}
			else
			{
				GameObject foreground = Instantiate(Resources.Load("foreground1")) as GameObject;
				foreground.gameObject.transform.parent = section.gameObject.transform;
				foreground.gameObject.transform.position = section.gameObject.transform.TransformPoint(section.transform.Find("FloorLocation").localPosition);
			}
		}

		// work out the position of all the sections
		int sectionNum = 0;
		for (sectionNum = 0; sectionNum < InstantiatedSections.Count; sectionNum++)
		{
			
			SpawnSection(sectionNum);
		}

		// Spawn in the end level

		levelEnd = Instantiate(levelEndSection) as GameObject;

		// The pivot of the level end is not at the far left, so we take that into account here
		GameObject floor = levelEnd.transform.Find("FloorLocation").gameObject;
		levelEnd.transform.position = sections[sectionNum-1].transform.Find("SpawnLocation").transform.position - floor.transform.localPosition;
		currentSectionNum = 0;


		levelLength = levelEnd.transform.position.x-InstantiatedSections[0].transform.Find("FloorLocation").position.x;
	}

	/// <summary>
	/// Moves onto the next section
	/// </summary>
	public void ShowNextSection ()
	{
		if(mode == GameMode.Endless)
		{
			EndlessLevelManager.inst.GenerateNextSection(EndlessLevelManager.inst.lastSpawned);
		}
		else
		{
		    if (currentSectionNum < InstantiatedSections.Count - 1)
		        currentSectionNum++;

            currentLevelSection = sections[currentSectionNum];
            currentSpawnTrigger = currentLevelSection.transform.FindChild("SpawnTrigger").gameObject;
		}
		
	}
	
	/// <summary>
	/// Spawns the section.
	/// </summary>
	/// <param name="sectionNumber">Section number.</param>
	public void SpawnSection (int sectionNumber)
	{
		LevelBase section = InstantiatedSections[sectionNumber];
		section.gameObject.SetActive(true);
		
		// Get the floor location and spawn location

		section.transform.position = new Vector3(0,0,0);

		if (sectionNumber != 0 && sections[sectionNumber-1])
		{

      
			GameObject floor = section.transform.Find("FloorLocation").gameObject;
			GameObject spawn = sections[sectionNumber-1].transform.Find("SpawnLocation").gameObject;

			Vector3 diff = spawn.transform.position;
			section.transform.position = diff- floor.transform.position;

		
			
		}

		sections.Add(section);
	}

   
    public float distanceTravelled = 0.0f;

	/// <summary>
	/// Called 50 times a second for physics updates, if not paused
	/// </summary>
	void FixedUpdate ()
	{
		if (paused)
			return;
		else
		{
			score = Character.inst.itemsCollected * 10;
		}
		
		
		if (inputCharacter)
			Character.inst.DoInput();
		if (Character.inst)
			Character.inst.UpdateLoop();
		
        float tempDist = Character.inst.rigidbody2D.position.x - Character.inst.startPos.x;
        
        if (!float.IsNaN(tempDist) && !isResetting)
            distanceTravelled = tempDist;

		updateManager.DoFixedUpdate();
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// Called every frame, called after FixedUpdate
	/// </summary>
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.P))
			Debug.Break();
		if (paused)
			return;
		
		updateManager.DoNormalUpdate();
		
	}
	/// <summary>
	/// Called by a user on the last level
	/// </summary>
	public void LevelComplete ()
	{
	
		DOTween.KillAll(false);
		
		paused = true;
		isRunning = false;
		
		score = Character.inst.itemsCollected * 10;

		EchoClient.ReportCustomEvent("completed", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", "level"+currentLevel}});

		EchoClient.ReportCustomEvent("distance", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", "level"+currentLevel}, { "distance", LivesAndDistance.inst.totalDistance.ToString() } });

		EchoClient.ReportCustomEvent("leaves", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", inst.mode == GameMode.Endless?"survival":"level"+inst.currentLevel}, { "leaves", Character.inst.itemsCollected.ToString() } });

		Delays.Invoke(ClearAllSections, 2);
		Character.inst.ResetPos();
		ScreenNavigator.inst.EnableAutocycleScreenButton();
		gameCanvas.gameObject.SetActive(false);
		
		
		if (currentLevel ==3) ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.OutroComic, true, false);
		else ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.levelCompleteScreen, true, false);

		FadeToWhite();
		
		GameSave.inst.UnlockLevel(currentLevel+1);
	}

	public void StartEndLevel()
	{
			Delays.Invoke(FadeToWhite, 0.5f);
	}

	/// <summary>
	/// Called every frame, after Update()
	/// </summary>
	void LateUpdate ()
	{
		if (paused)
			return;



		CamScript.inst.LateUpdateLoop();
		Sweeper.inst.DoUpdate();
	}
	
	/// <summary>
	/// Do all the post death stuff
	/// </summary>
	/// <param name="wasChef">If set to <c>true</c> was chef.</param>
    public void CharacterLoseLife (bool wasChef = false)
    {
		AudioController.Stop("lightbulb");

		if (mode == GameMode.Endless)
		{
			if (isResetting)
				return;
			isResetting = true;
			EchoClient.ReportCustomEvent("ended", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", "survival"}});

			if (wasChef)	// If the snail chef caught us then we do the squash animation
			{
				Fist.inst.PlaySnailSquish();
				CamScript.inst.ChefSquashSequence();
				Character.inst.gameObject.SetActive(false);
				AudioController.Play("caughtSnail");
				AudioController.Play("argh",1.0f,0.5f);
			}
			else
			{
				Character.inst.PlayDieSequence();
				AudioController.Play("DeathSquelch");
				AudioController.Play("argh",1.0f,0.5f);
			}
			Delays.Invoke(GamePause, true, 1.5f);
			Delays.Invoke(FadeToWhite, 1.5f);
			Delays.Invoke(ClearUpAfterEndlessDeath, 2);
			return;
		}
		
		
		if (Character.inst.lives <= 0)
		{
			// Character has no lives left
			if (isResetting)
				return;
			
			isResetting = true;
			EchoClient.ReportCustomEvent("life_lost", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", "level"+currentLevel}});
			if (wasChef)	// If the snail chef caught us then we do the squash animation
			{
				Fist.inst.PlaySnailSquish();
				CamScript.inst.ChefSquashSequence();
				AudioController.Play("caughtSnail");
				AudioController.Play("argh",1.0f,0.5f);
			}
			else
			{
				AudioController.Play("DeathSquelch");
				AudioController.Play("argh",1.0f,0.5f);
				Character.inst.PlayDieSequence();
			}
			
			Fist.inst.DoPause();
			
			float delay = 1.4f;
			Delays.Invoke(FadeToWhite, delay-0.5f); // The fade to white completes 0.5 seconds before the fist dance ends, this makes the transition seamless
			gameCanvas.gameObject.SetActive(false);
			
			Delays.Invoke(ShowLevelFailScreen, delay);
		}
		else
		{
			if (isResetting)
				return;
			
			isResetting = true;
			EchoClient.ReportCustomEvent("life_lost", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", "level"+currentLevel}});
			Character.inst.lives--;
			
			EchoClient.ReportCustomEvent("failed", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", "level"+currentLevel}});
			
			lastSection =  GetCurrentLevelSectionNumber();
			
			if (wasChef)	// If the snail chef caught us then we do the squash animation
			{
				Fist.inst.PlaySnailSquish();
				CamScript.inst.ChefSquashSequence();
				Character.inst.gameObject.SetActive(false);
				AudioController.Play("caughtSnail");
				AudioController.Play("argh",1.0f,0.5f);
			}
			else
			{
				Character.inst.PlayDieSequence();
				AudioController.Play("DeathSquelch");
				AudioController.Play("argh",1.0f,0.5f);
			}
			
			Delays.Invoke(GamePause, true, 1.5f);
			Delays.Invoke(FadeToWhite, 1.5f);
			Delays.Invoke(DoReset, 2);
		}
	}

	void ClearUpAfterEndlessDeath()
	{
		ClearAllSections();
		FadeToWhite();
		gameCanvas.gameObject.SetActive(false);

		score = Character.inst.itemsCollected * 10;
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.levelFailScreen, true, false);
		AudioController.StopMusic();
		ScreenNavigator.inst.EnableAutocycleScreenButton();
		Character.inst.itemsCollected=0;

		AudioController.Play("DeathSquelch");

        Sweeper.inst.ResetSweeperPos();
	}

	/// <summary>
	/// Shows the level fail screen when the player has lost lives.
	/// </summary>
	void ShowLevelFailScreen ()
	{
		isRunning = false;
		paused = true;
	
		DOTween.KillAll(false);
		ClearAllSections();
		Sounds.StopAllMusic();
		
		Character.inst.itemsCollected = 0;
		gameCanvas.gameObject.SetActive(false);
		
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.levelFailScreen, true, false);
		ScreenNavigator.inst.EnableAutocycleScreenButton();
		EchoClient.ReportCustomEvent("failed", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", "level"+currentLevel}});
		
		Delays.Invoke(CamScript.inst.ResetPos, 0.5f);
		Delays.Invoke(Character.inst.ResetPos, 0.5f);
		
	}
	
	/// <summary>
	/// Adds white screen bloom to the camera
	/// </summary>
	void FadeToWhite ()
	{
		FastBloom fb = CamScript.inst.GetComponent<FastBloom>();
		fb.enabled = true;
			DOTween.To(()=> fb.threshhold, x=> fb.threshhold = x, 0.0f, 0.5f);
		DOTween.To(()=> fb.intensity, x=> fb.intensity = x, 20.0f, 0.5f);
	}
	
	/// <summary>
	/// Removes the white screen bloom from the camera
	/// </summary>
	void FadeFromWhite ()
	{
		FastBloom fb = CamScript.inst.GetComponent<FastBloom>();
		fb.enabled = true;
		DOTween.To(()=> fb.threshhold, x=> fb.threshhold = x, 0.161f, 0.5f);
		DOTween.To(()=> fb.intensity, x=> fb.intensity = x, 0.5f, 0.5f);
		Delays.Invoke(DisableFastBloom, 0.51f);
	}
	
	/// <summary>
	/// Disables FastBloom on the camera
	/// </summary>
	void DisableFastBloom ()
	{
		FastBloom fb = CamScript.inst.GetComponent<FastBloom>();
		fb.enabled = false;
	}

	/// <summary>
	/// Called half way through when the player has died and loses life.  Resets all managers for another attempt
	/// </summary>
	void DoReset ()
	{
		FadeFromWhite();
		Character.inst.gameObject.SetActive(true);
		Character.inst.ResetPos();
		updateManager.ResetAll();
		Character.inst.StartAtSection(InstantiatedSections[lastSection]);
		CamScript.inst.ResetPos();
		Resume(true);
		isResetting = false;
		EchoClient.ReportCustomEvent("started", Tracking.gamePage_level_action, new Dictionary<string, string>{{"game_level_name", mode == GameMode.Endless?"survival":"level"+currentLevel}});
	}
	#endregion
	
	public enum GameMode
	{
		Levels,
		Endless
	}
}
