// The two scenes, Loading and Game, written as code: the engine's scene files and art are not here,
// so every object, child and field the scripts find or read is made with blank placeholders, and
// buttons are wired to the handlers the scripts have for them.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using com.draritec.lib.components;

/// <summary>
/// Register maps each scene name to the method that builds it and sends every Resources load
/// through Load below.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Loading", BuildLoading);
		Engine.RegisterScene("Game", BuildGame);
		Resources.loader = Load;
	}

	#region Loading
	static void BuildLoading()
	{
		GameObject screen = UI("AppLoadingScreen", null);
		// One event, StartLoad, lands at 0.5 s, the clip's end (0.5 × 1/1), and the clip is stored
		// under the name LoadingScreen.
		screen.AddComponent<Animation>().AddClip(Clip("LoadingScreen", 0.5f, "StartLoad"), "LoadingScreen");
		// The loading bar's fill starts at zero.
		UI("loading_fg", screen.transform).AddComponent<Image>().fillAmount = 0;
		// Added after the animation and loading_fg, so both exist by the time Unity runs any Awake
		// of it inside AddComponent.
		screen.AddComponent<AppLoadingScreen>();
	}
	#endregion

	#region Game
	static void BuildGame()
	{
		Game game = Obj("Game", null).AddComponent<Game>();
		// Each of the four backgrounds holds two 60×40 images side by side, at x 0 and x 60, each
		// set as the other's OtherImage.
		foreach (string name in new[] { "backgroundlevel1", "backgroundlevel2", "backgroundlevel3", "backgroundEndless" })
		{
			GameObject bg = Obj(name, game.transform);
			BgImage a = Sprite("BgImage", bg.transform, 0, 0, 60, 40).AddComponent<BgImage>();
			BgImage b = Sprite("BgImage", bg.transform, 60, 0, 60, 40).AddComponent<BgImage>();
			a.OtherImage = b;
			b.OtherImage = a;
			bg.SetActive(false);
		}
		// The collectable asset is a 1×1 trigger box, so it reports overlaps instead of blocking;
		// Game keeps its Collectable component.
		game.collectable = Engine.BuildAsset(() =>
		{
			GameObject c = Sprite("collectable", null);
			Box(c, 1, 1).isTrigger = true;
			c.AddComponent<Collectable>();
			return c;
		}).GetComponent<Collectable>();
		// Tracing the numbers: the ground spans x −10 to 10 and y −5 to −1, and the trigger (2×10
		// at offset 1,4) spans x 0 to 2 and y −1 to 9, so it stands on the ground's top at
		// FloorLocation.
		game.levelEndSection = Engine.BuildAsset(() =>
		{
			GameObject end = Obj("levelEndSection", null);
			Obj("FloorLocation", end.transform);
			Ground(Obj("Ground", end.transform), 20);
			Box(end, 2, 10, 1, 4).isTrigger = true;
			end.AddComponent<LevelEnd>();
			return end;
		});

		GameObject snail = Sprite("Character", null);
		snail.AddComponent<Animator>();
		Rigidbody2D body = snail.AddComponent<Rigidbody2D>();
		body.gravityScale = 5;
		body.drag = 0.5f;
		Box(snail, 0.6f, 0.4f, 0.1f, 0.3f);	// the head, switched off by the die sequence
		// The body box spans −0.5 to 0.5 on both axes; the head box above covers x −0.2 to 0.4 and
		// y 0.1 to 0.5, inside the body's upper half.
		Box(snail, 1, 1);
		Character character = snail.AddComponent<Character>();
		character.frictionMat = new PhysicsMaterial2D();
		character.noFrictionMat = new PhysicsMaterial2D();
		Obj("rollingTrail", snail.transform).AddComponent<TrailRenderer>();
		Obj("FlyBoostTrail", snail.transform).AddComponent<TrailRenderer>();

		// Placed 30 units back from z 0; the MainCamera tag is what Camera.main looks up.
		GameObject cam = Obj("Main Camera", null, 0, 0, -30);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CamScript>();
		cam.AddComponent<FastBloom>().enabled = false;

		GameObject sweeper = Obj("Sweeper", null);
		sweeper.AddComponent<Sweeper>();
		// The fist is a child 7 units below the Sweeper, so it moves with it.
		GameObject fist = Sprite("Fist", sweeper.transform, 0, -7, 2, 2);
		// Three events spread over the 1 s clip: SetOrderThump at 1/3 s, ShakeTheWorld at 2/3 s,
		// SetOrderIdle at 1 s; the clip is stored under the name close.
		fist.AddComponent<Animator>().AddClip(Clip("thump", 1, "SetOrderThump", "ShakeTheWorld", "SetOrderIdle"), "close");
		Box(fist, 1, 1);
		fist.AddComponent<Fist>();

		GameObject escargot = Obj("EsCarGot", null);
		// Events fall every 0.6 s of the 2.4 s clip: AtEs, AtCar, AtGot, then AtEnd at the very
		// end.
		escargot.AddComponent<Animation>().AddClip(Clip("escargot", 2.4f, "AtEs", "AtCar", "AtGot", "AtEnd"), "escargot");
		escargot.AddComponent<AnimationHelper>();
		escargot.AddComponent<EsCarGot>();

		GameObject managers = Obj("Managers", null);
		Obj("GameSave", managers.transform).AddComponent<GameSave>();
		Obj("ConfigLoader", managers.transform).AddComponent<ConfigLoader>();
		Obj("EchoClientInit", managers.transform).AddComponent<EchoClientInit>();
		Obj("SoundManager", managers.transform).AddComponent<SoundManager>();
		GameObject voice = Obj("AudioInputHandler", managers.transform);
		voice.AddComponent<MicControlC>();
		voice.AddComponent<AudioInputHandler>();
		Obj("EventSystem", managers.transform).AddComponent<EventSystem>();

		// The HUD and the FPS readout.
		GameObject gui = UI("MainGuiCanvas", null);
		gui.AddComponent<Canvas>();
		MainGuiCanvas mainGui = gui.AddComponent<MainGuiCanvas>();
		mainGui.FpsCounter = Txt("FpsCounter", gui.transform);
		Txt("PercentageThroughLevel", gui.transform);
		GameObject hud = UI("LivesAndDistance", gui.transform);
		GameObject distanceLevel = UI("distance_level", hud.transform);
		// The meter sits at the centre with start and end markers 200 either side, so the markers
		// are 400 apart.
		Image meter = UI("DistanceMeter", distanceLevel.transform, 0, 0).AddComponent<Image>();
		UI("start", meter.transform, -200, 0);
		UI("end", meter.transform, 200, 0);
		Image indicator = UI("SnailIndicator", distanceLevel.transform).AddComponent<Image>();
		GameObject lives = UI("lives_level", hud.transform);
		// Five life icons, snail1 to snail5, at x 60, 120, … 300.
		for (int i = 1; i < 6; i++) UI("snail" + i, lives.transform, i * 60, 0).AddComponent<Image>();
		Txt("DistText", UI("distance_endless", hud.transform).transform);
		Txt("ScoreText", hud.transform);
		// Its fields are set after AddComponent, so its Awake cannot see them;
		// ScreenNavigator.Start calls its Init later, once they are set.
		LivesAndDistance livesAndDistance = hud.AddComponent<LivesAndDistance>();
		livesAndDistance.distanceMeter = meter;
		livesAndDistance.snailIndicator = indicator;

		// In play: the pause button and the tap area.
		GameObject inPlay = UI("GameCanvas", null);
		game.gameCanvas = inPlay.AddComponent<CanvasGroup>();
		GameObject pause = UI("PauseBtn", inPlay.transform);
		pause.AddComponent<EventTrigger>();
		pause.AddComponent<PauseButton>();
		GameObject tapArea = UI("TapArea", inPlay.transform);
		tapArea.AddComponent<EventTrigger>();
		tapArea.AddComponent<GameInput>();

		// Menus: every screen with the children its code finds.
		GameObject canvas = UI("MenuCanvas", null);
		canvas.AddComponent<Canvas>();
		// The navigator's Awake only records inst when none is set, so its fields can be filled
		// below; its Start runs later and shows the splash.
		ScreenNavigator nav = canvas.AddComponent<ScreenNavigator>();
		nav.cityBackground = UI("CityBackground", canvas.transform);
		nav.gameCompleteButton = UI("GameCompleteBtn", canvas.transform);
		nav.pauseButton = pause;
		nav.livesAndDistance = livesAndDistance;

		// Screen leaves every screen inactive; only its Show activates it.
		nav.splash = Screen<NorriRoSplash>("Splash", canvas);
		Btn("Skip", nav.splash.transform, nav.splash.Skip);

		nav.startScreen = Screen<AccessibilityStart>("AccessibilityStart", canvas);
		// ScreenNavigator.inst is read at click time, not here.
		Btn("PlayBtn", nav.startScreen.transform, () => ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.levelSelect));
		Btn("Yes", nav.startScreen.transform, nav.startScreen.YesClicked);
		Btn("No", nav.startScreen.transform, nav.startScreen.NoClicked);

		nav.accessibilityScreen = Screen<AccessibilityScreen>("AccessibilityScreen", canvas);
		// The toggle's new value is dropped; the handler runs on every change, on or off.
		Tgl("AutoCycleBtn", nav.accessibilityScreen.transform, nav.accessibilityScreen.AutoCycleToggle);
		Tgl("VoiceControlBtn", nav.accessibilityScreen.transform, nav.accessibilityScreen.VoiceControlToggle);
		Txt("VoiceControlText", nav.accessibilityScreen.transform).text = "Voice control";

		LevelSelectScreen levels = nav.levelSelect = Screen<LevelSelectScreen>("LevelSelect", canvas);
		for (int i = 1; i <= 3; i++)
		{
			// A copy per pass: the lambdas would otherwise share i and, after the loop ends at 4,
			// every button would call LevelClicked(4).
			int level = i;
			Btn("Level" + i + "Btn", levels.transform, () => levels.LevelClicked(level));
		}
		Btn("HowToPlayBtn", levels.transform, levels.HowToPlayClicked);
		Btn("ContactUsBtn", levels.transform, levels.ContactUsClicked);

		HowToPlay howTo = nav.howToPlay = Screen<HowToPlay>("HowToPlay", canvas);
		// Six page dots, Indicator0 to Indicator5, at x 0 to 200 in steps of 40, each with an
		// active and an unactive child.
		for (int i = 0; i < 6; i++)
		{
			GameObject dot = UI("Indicator" + i, howTo.transform, i * 40, -300);
			UI("active", dot.transform);
			UI("unactive", dot.transform);
		}
		Btn("prev_arrow", howTo.transform, howTo.PrevItem);
		Btn("next_arrow", howTo.transform, howTo.NextItem);
		Txt("instructionText", howTo.transform);
		GameObject pages = UI("ImageHolder", howTo.transform, 1750, 0);
		// Drags on the page holder reach the screen through one EventTrigger, which On adds on
		// first use.
		On(pages, EventTriggerType.BeginDrag, howTo.OnStartDrag);
		On(pages, EventTriggerType.EndDrag, howTo.OnEndDrag);
		Btn("ContinueButton", howTo.transform, howTo.CloseClicked);

		nav.contactUs = Screen<ContactUsScreen>("ContactUs", canvas);
		Btn("GoToSyralinBtn", nav.contactUs.transform, nav.contactUs.ContactUsClicked);

		IntroComicAnimation intro = nav.introComic = Screen<IntroComicAnimation>("IntroComic", canvas);
		Animation comic = intro.gameObject.AddComponent<Animation>();
		comic.AddClip(Clip("introComicReset", 1), "introComicReset");
		comic.AddClip(Clip("Introfade", 2), "Introfade");
		comic.AddClip(Clip("s1", 2), "s1");
		comic.AddClip(Clip("s2", 2), "s2");
		Btn("SkipButton", intro.transform, intro.SkipClicked);
		Txt("SubtitlesText", intro.transform);

		nav.gameLoadingScreen = Screen<GameLoadingScreen>("GameLoadingScreen", canvas);
		// GameLoadingScreen.Show finds this child by name and keeps it as arrowIndicator.
		UI("arrowIndicator", nav.gameLoadingScreen.transform).AddComponent<Animation>().AddClip(Clip("liftHand", 4), "liftHand");

		LevelCompleteScreen complete = nav.levelCompleteScreen = Screen<LevelCompleteScreen>("LevelComplete", canvas);
		Btn("MainMenuBtn", complete.transform, complete.MainMenuClicked);
		Btn("ReplayBtn", complete.transform, complete.ReplayClicked);
		Btn("NextLevlBtn", UI("NextLevel", complete.transform).transform, complete.NextLevelClicked);
		Btn("EndlessUnlocked", complete.transform, complete.EndlessClicked);
		Txt("ScoreText", complete.transform);

		LevelFailedScreen failed = nav.levelFailScreen = Screen<LevelFailedScreen>("LevelFailed", canvas);
		Txt("titleText", failed.transform);
		Txt("ScoreText", UI("LevelScore", failed.transform).transform);
		GameObject endlessScore = UI("EndlessScore", failed.transform);
		Txt("EndlessScoreText", endlessScore.transform);
		Txt("EndlessDistanceText", endlessScore.transform);
		UI("NewBestDistance", failed.transform);
		Btn("TryAgainBtn", failed.transform, failed.RetryClicked);
		Btn("MainMenuBtn", failed.transform, failed.MainMenuClicked);

		PauseScreen pauseScreen = nav.pauseScreen = Screen<PauseScreen>("PauseScreen", canvas);
		Btn("ResumeBtn", pauseScreen.transform, pauseScreen.ResumeClicked);
		Btn("MainMenuBtn", pauseScreen.transform, pauseScreen.MainMenuClicked);

		nav.OutroComic = Screen<OutroComicScreen>("OutroComic", canvas);
		Btn("ContinueBtn", nav.OutroComic.transform, nav.OutroComic.ContinueClicked);

		nav.killSwitchScreen = Screen<KillSwitchScreen>("KillSwitch", canvas);
		// ScreenNavigator.Die fills this screen's text through PopulateText after showing it.
		Txt("Text", nav.killSwitchScreen.transform);

		ParentalGate gate = nav.parentalGate = Screen<ParentalGate>("ParentalGate", canvas);
		Txt("FingersText", gate.transform);
		Btn("CloseBtn", gate.transform, gate.FailOrClose);

		// The pop-ups, the tutorial tips, and the global buttons.
		GameObject popups = UI("SteveAndHacker", canvas.transform);
		// Steve and Hacker exist, hidden, before SteveAndHackerAnimations is added, because its
		// Awake finds them by name.
		UI("Steve", popups.transform).SetActive(false);
		UI("Hacker", popups.transform).SetActive(false);
		popups.AddComponent<SteveAndHackerAnimations>();
		GameObject tips = UI("Tutorial", canvas.transform);
		// Same order here: TutorialHandler's Awake finds TutorialText and Finger, so both are made
		// first and start hidden.
		Txt("TutorialText", tips.transform).gameObject.SetActive(false);
		UI("Finger", tips.transform).SetActive(false);
		tips.AddComponent<TutorialHandler>();

		// currentScreen is read at click time, and ScreenBase.Back passes on to
		// ScreenNavigator.Back.
		nav.backButton = Btn("BackBtn", canvas.transform, () => ScreenNavigator.inst.currentScreen.Back());
		GameObject mute = UI("MuteBtn", canvas.transform);
		mute.AddComponent<EventTrigger>();
		mute.AddComponent<MuteButton>();
		nav.muteButton = mute.AddComponent<Button>();	// for AutoCycle; a tap reaches the EventTrigger
		// No listener: Btn skips a null action.
		nav.autocyclePanel = Btn("AutocyclePanel", canvas.transform, null);
		AutoCycle autoCycle = Obj("AutoCycle", canvas.transform).AddComponent<AutoCycle>();
		autoCycle.focusRect = UI("FocusRect", nav.autocyclePanel.transform).AddComponent<Image>();
	}
	#endregion

	#region Placeholder assets
	// Resources.Load: the named sprites and effects, and every other name a level section.
	static UnityEngine.Object Load(string path)
	{
		// The four names below are built specially; every other path falls through to a level
		// section.
		switch (path)
		{
		case "foreground1":
		case "foregroundShort":
			// Both are 2 high; foreground1 is 600 wide, foregroundShort 30.
			return Engine.BuildAsset(() => Sprite(path, null, 0, 0, path == "foreground1" ? 600 : 30, 2));
		case "cabbageWhiteOut":
			return Engine.BuildAsset(() => Sprite(path, null));
		case "Lightening":
			return Engine.BuildAsset(() =>
			{
				GameObject bolt = Obj(path, null);
				Obj("startPoint", bolt.transform, -1, 0);
				Obj("endPoint", bolt.transform, 1, 0);
				bolt.AddComponent<LineRenderer>();
				bolt.AddComponent<LighteningControl>();
				return bolt;
			});
		}
		return Engine.BuildAsset(() => Section(path));
	}

	// A flat stretch of ground with the locations the game reads; endless ones are longer, so that
	// a pooled section is off screen again before it is reused. Unplaced ones wait far off screen.
	static GameObject Section(string path)
	{
		float length = path.StartsWith("endlessmode/") ? 150 : 30;
		// The name is the text after the last slash: endlessmode/x gives x; a path with no slash
		// has LastIndexOf −1, so the whole path is kept.
		GameObject section = Obj(path.Substring(path.LastIndexOf('/') + 1), null, -10000, 0);
		// Centred at half the length, so the ground spans x 0 to length, 0 to 30 for a normal
		// section.
		Ground(Obj("Ground", section.transform, length / 2, 0), length);
		Obj("FloorLocation", section.transform);
		// The next section joins at the far end of the ground.
		Obj("SpawnLocation", section.transform, length, 0);
		Obj("SpawnTrigger", section.transform, 10, 0);
		// Added after its children: LevelBase's Awake runs inside AddComponent and finds
		// FloorLocation and SpawnLocation by name.
		section.AddComponent<LevelBase>();
		return section;
	}

	static void Ground(GameObject ground, float length)
	{
		ground.layer = LayerMask.NameToLayer("ground");
		// A box length wide and 4 high, offset down by 3, so its top is at y −1 and its bottom at
		// −5.
		Box(ground, length, 4, 0, -3);
	}
	#endregion

	#region Helpers
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// false keeps the local values as given; a null parent leaves the object at the scene
		// root.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject UI(string name, Transform parent, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Sprite(string name, Transform parent, float x = 0, float y = 0, float width = 1, float height = 1)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<SpriteRenderer>().size = new Vector2(width, height);
		return go;
	}

	static BoxCollider2D Box(GameObject go, float width, float height, float x = 0, float y = 0)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(x, y);
		return box;
	}

	/// <summary>
	/// The CanvasGroup is added before T, so ScreenBase.Group finds it instead of adding one; the
	/// object is active while T is added and only then switched off.
	/// </summary>
	static T Screen<T>(string name, GameObject canvas) where T : Component
	{
		GameObject go = UI(name, canvas.transform);
		go.AddComponent<CanvasGroup>();
		T screen = go.AddComponent<T>();
		go.SetActive(false);
		return screen;
	}

	static Button Btn(string name, Transform parent, UnityAction onClick)
	{
		Button button = UI(name, parent).AddComponent<Button>();
		// A null action adds no listener, so the button does nothing when clicked.
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	static void Tgl(string name, Transform parent, UnityAction onChange)
	{
		UI(name, parent).AddComponent<Toggle>().onValueChanged.AddListener(on => onChange());
	}

	static Text Txt(string name, Transform parent) => UI(name, parent).AddComponent<Text>();

	static void On(GameObject go, EventTriggerType type, UnityAction action)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(data => action());
		(go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>()).delegates.Add(entry);
	}

	// A clip whose events are spread evenly over it, the last at its end.
	static AnimationClip Clip(string name, float length, params string[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		for (int i = 0; i < events.Length; i++)
			clip.AddEvent(new AnimationEvent { time = length * (i + 1) / events.Length, functionName = events[i] });
		return clip;
	}
	#endregion
}
