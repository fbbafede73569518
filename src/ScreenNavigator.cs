/*
 * Moves between the menu screens: one screen is current; showing another hides it, and the screen
 * that was current can be kept for Back. Also shows and hides the global buttons and the HUD, and
 * holds the kill switch: while it is in force only the kill switch screen is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenNavigator : MonoBehaviour
{
	public static ScreenNavigator inst;

	public NorriRoSplash splash;
	public AccessibilityStart startScreen;
	public LevelSelectScreen levelSelect;
	public AccessibilityScreen accessibilityScreen;
	public HowToPlay howToPlay;
	public ContactUsScreen contactUs;
	public IntroComicAnimation introComic;
	public GameLoadingScreen gameLoadingScreen;
	public LevelCompleteScreen levelCompleteScreen;
	public LevelFailedScreen levelFailScreen;
	public PauseScreen pauseScreen;
	public OutroComicScreen OutroComic;
	public KillSwitchScreen killSwitchScreen;
	public ParentalGate parentalGate;

	public Button backButton;
	public Button muteButton;
	public Button autocyclePanel;
	public GameObject pauseButton;
	public GameObject gameCompleteButton;
	public GameObject cityBackground;
	public LivesAndDistance livesAndDistance;

	public ScreenBase currentScreen;

	ScreenBase backScreen;		// shown by Back
	ScreenBase pendingScreen;	// shown when the current screen has hidden
	bool killed;				// the kill switch is in force

	void Awake()
	{
		if (inst == null) inst = this;
	}

	void Start()
	{
		LivesAndDistance.inst.Init();
		ShowScreen(splash);
	}

	/// <summary>
	/// Hides the current screen and shows screen: at once, or once the current one has hidden when
	/// waitForHide. With remember, Back returns to the screen that was current.
	/// </summary>
	public void ShowScreen(ScreenBase screen, bool remember = false, bool waitForHide = false)
	{
		if (killed && screen != killSwitchScreen)
		{
			return;
		}
		ScreenBase previous = currentScreen;
		backScreen = remember ? previous : null;
		pendingScreen = null;
		currentScreen = screen;
		if (previous != null && previous != screen)
		{
			previous.Hide(true);
			if (waitForHide)
			{
				pendingScreen = screen;
				return;
			}
		}
		screen.Show();
	}

	/// <summary>
	/// Shows the screen kept for Back, or the start screen.
	/// </summary>
	public void Back()
	{
		ScreenBase screen = backScreen != null ? backScreen : startScreen;
		backScreen = null;
		ShowScreen(screen);
	}

	/// <summary>
	/// A screen has hidden; the screen waiting for it is shown.
	/// </summary>
	public void HideComplete(bool showNext)
	{
		if (showNext && pendingScreen != null)
		{
			ScreenBase screen = pendingScreen;
			pendingScreen = null;
			screen.Show();
		}
	}

	/// <summary>
	/// The kill switch: only the kill switch screen, with the message, until a config lifts it.
	/// </summary>
	public void Die(string message)
	{
		killed = true;
		ShowScreen(killSwitchScreen);
		killSwitchScreen.PopulateText(message);
	}

	/// <summary>
	/// The config let the app run: a kill from an earlier config is lifted.
	/// </summary>
	public void Safe()
	{
		if (!killed)
		{
			return;
		}
		killed = false;
		if (currentScreen == killSwitchScreen)
		{
			ShowScreen(startScreen);
		}
	}

	public void ShowHidePauseButton(bool show)
	{
		pauseButton.SetActive(show);
	}

	public void ShowHideMuteButton(bool show)
	{
		muteButton.gameObject.SetActive(show);
	}

	public void ShowHideBackButton(bool show)
	{
		backButton.gameObject.SetActive(show);
	}

	public void ShowHideGameCompleteButton(bool show)
	{
		gameCompleteButton.SetActive(show);
	}

	public void ShowHideCityBackground(bool show)
	{
		cityBackground.SetActive(show);
	}

	public void ShowHideLivesAndDistance(bool show)
	{
		livesAndDistance.gameObject.SetActive(show);
	}

	public void EnableAutocycleScreenButton()
	{
		if (Settings.autoCycle)
		{
			autocyclePanel.gameObject.SetActive(true);
		}
	}

	public void DisableAutocycleScreenButton()
	{
		autocyclePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The auto-cycle panel and the voice input follow the settings.
	/// </summary>
	public void UpdateAutocycleSettings()
	{
		autocyclePanel.gameObject.SetActive(Settings.autoCycle);
		SoundManager.inst.UpdateMicState();
	}

	public void ShowParentalGate(MonoBehaviour obj, string method, string param)
	{
		parentalGate.Show(obj, method, param);
		parentalGate.Activate();
	}

	public bool BackButtonIsVisible()
	{
		return backButton.gameObject.activeSelf;
	}
}
