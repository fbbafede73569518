/*
 * A menu screen: Show activates it and fades it in, opens a new AutoCycle page, shows the back
 * and mute buttons and the city background, and hides the pause button and the HUD; Hide fades it
 * out, then deactivates it and tells the navigator.
 */
using UnityEngine;
using DG.Tweening;

public class ScreenBase : MonoBehaviour
{
	bool nextScreen;
	// Set while a fade-out runs; a Show in between cancels its completion.
	bool hiding;

	public virtual void Show()
	{
		hiding = false;
		gameObject.SetActive(true);
		CanvasGroup cg = Group();
		cg.alpha = 0;
		DOTween.To(() => cg.alpha, x => cg.alpha = x, 1, 0.3f);
		AutoCycle.inst.NewPage();
		ScreenNavigator.inst.ShowHideBackButton(true);
		ScreenNavigator.inst.ShowHideMuteButton(true);
		ScreenNavigator.inst.ShowHidePauseButton(false);
		ScreenNavigator.inst.ShowHideCityBackground(true);
		ScreenNavigator.inst.ShowHideLivesAndDistance(false);
	}

	public virtual void Hide(bool nextScreen)
	{
		this.nextScreen = nextScreen;
		hiding = true;
		CanvasGroup cg = Group();
		DOTween.To(() => cg.alpha, x => cg.alpha = x, 0, 0.3f).OnComplete(FadedOut);
	}

	void FadedOut()
	{
		if (hiding)
		{
			hiding = false;
			HideComplete();
		}
	}

	protected virtual void HideComplete()
	{
		Deactivate();
		ScreenNavigator.inst.HideComplete(nextScreen);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Goes back to the screen shown before this one.
	/// </summary>
	public void Back()
	{
		ScreenNavigator.inst.Back();
	}

	CanvasGroup Group()
	{
		CanvasGroup cg = GetComponent<CanvasGroup>();
		if (cg == null)
		{
			cg = gameObject.AddComponent<CanvasGroup>();
		}
		return cg;
	}
}
