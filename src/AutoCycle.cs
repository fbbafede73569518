/*
 * Drives switch-style scanning: a page of Selectables gets focus one at a time on Invoke timers,
 * and a full-screen big button activates the focused item. Screens call NewPage, then AddItem for
 * each control, then StartAutocycle. Each item keeps focus for its pause time, then Unselect parks
 * focus on the panel button, and NextItem moves on 0.4 seconds later. The public calls do nothing
 * while Settings.autoCycle is off, except NewPage, which then detaches the big button and hides
 * the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class AutoCycle : MonoBehaviour 
{
	
	List<Selectable> currentPage;
	static public AutoCycle inst;
	
	Selectable currentlySelected;
	public Button bigButton;
	public Image focusRect;
	
	/// <summary>
	/// Per-item selection times used on every visit; entries in singleTimingOverride are removed
	/// after their first use.
	/// </summary>
	Dictionary<Selectable, float> timingOverride;
	Dictionary<Selectable, float> singleTimingOverride;
	
	int selectionCount;
	
	public bool paused;
	
	void Awake()
	{
		if(inst == null)
		{
			inst = this;
		}
	}
	
	void Update()
	{
		if(currentlySelected != null && focusRect != null)
		{
			focusRect.gameObject.SetActive(true);
			// Moves the highlight 20% of the remaining distance each frame and matches it to the
			// focused item's size.
			focusRect.transform.position = Vector3.Lerp(focusRect.transform.position, currentlySelected.transform.position, 0.2f);
			var currentRect = new Rect(currentlySelected.GetComponent<RectTransform>().rect);
			focusRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, currentRect.width);
			focusRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, currentRect.height);
		}
		else if(currentlySelected == null && focusRect != null)
		{
			focusRect.gameObject.SetActive(false);
		}
		if(focusRect)
		{
			if(paused)
			{
				// Lerp with t of 1 returns the target colour, so the highlight is clear while
				// paused and yellow otherwise.
				focusRect.GetComponent<Image>().color = Color.Lerp(focusRect.material.color, Color.clear, 1);
			}
			else
			{
				focusRect.GetComponent<Image>().color = Color.Lerp(focusRect.material.color, Color.yellow, 1);
			}
		}
	}
	
	public void NewPage(List<Selectable> items = null)
	{
		timingOverride = new Dictionary<Selectable, float>();
		singleTimingOverride = new Dictionary<Selectable, float>();
		ScreenNavigator.inst.UpdateAutocycleSettings();
		if(!Settings.autoCycle)
		{
			if(bigButton)
			{
				bigButton.onClick.RemoveAllListeners();
			}
			bigButton = null;
			currentlySelected = null;
			ScreenNavigator.inst.autocyclePanel.gameObject.SetActive(false);
			return;
		}
		Unselect();
		currentlySelected = null;
		// items may be the old currentPage passed by SettingsUpdated; it is still readable here
		// because only the field is replaced.
		currentPage = new List<Selectable>();
		if(items != null)
		{
			currentPage.AddRange(items);
		}
		// The click listener is added only when no big button is held, so repeated pages don't
		// stack listeners.
		if(bigButton == null)
		{
			ScreenNavigator.inst.autocyclePanel.gameObject.SetActive(true);
			bigButton = ScreenNavigator.inst.autocyclePanel.gameObject.GetComponent<Button>();
			bigButton.onClick.AddListener(BigButtonClick);
		}
		CancelInvoke("Unselect");
		CancelInvoke("NextItem");
	}
	
	public void PauseCycle(bool allowBigButton = false)
	{
		if(!Settings.autoCycle)
		{
			return;
		}
		paused = true;
		// Disabling the big button and cancelling both timers keeps focus on the current item
		// until ResumeCycle.
		bigButton.interactable = false;
		CancelInvoke("Unselect");
		CancelInvoke("NextItem");
	}
	
	public void ResumeCycle()
	{
		if(!Settings.autoCycle)
		{
			return;
		}
		bigButton.interactable = true;
		paused = false;
		var time = getPauseTime();
		Invoke("Unselect", time);
		Invoke("NextItem", time + 0.4f);
	}
	
	public void BigButtonClick()
	{
		
		if(currentlySelected)
		{
			if(currentlySelected is Button)
			{
				// Timers are cancelled before acting; only the navigator's mute button restarts
				// them below, so after any other button the cycle waits for the next
				// StartAutocycle or ResumeCycle.
				CancelInvoke("Unselect");
				CancelInvoke("NextItem");
				//sort out the mute button
				if(currentlySelected.gameObject.GetComponent<MuteButton>() != null)
				{
					SoundManager.inst.ToggleMute();
				}
				else
				{
					(currentlySelected as Button).onClick.Invoke();
				}
				if(currentlySelected == ScreenNavigator.inst.muteButton)
				{
					var time = getPauseTime();
					Invoke("Unselect", time);
					Invoke("NextItem", time + 0.4f);
				}
				// Clearing the selection means the Toggle and Slider checks below never run after
				// a button press.
				currentlySelected = null;
			}

			if(currentlySelected is Toggle)
			{
				(currentlySelected as Toggle).isOn = !(currentlySelected as Toggle).isOn;
			}

			if(currentlySelected is Slider)
			{
				// A slider is flipped only when it is exactly 0 or 1; any other value stays as it
				// is.
				if((currentlySelected as Slider).value == 0)
				{
					(currentlySelected as Slider).value = 1;
				}
				else if ((currentlySelected as Slider).value == 1)
				{
					(currentlySelected as Slider).value = 0;
				}
			}
		}
		// Game input fires on every big-button press while the game runs, whatever has focus.
		if(Game.inst.isRunning)
		{
			Game.inst.DoInput();
		}
	}
	
	public void AddItem(Selectable item, float time = -1, bool doOnce = false)
	{
		if(item == null)
		{
			throw new System.Exception("Autocycle item cannot be null");
		}
		if(!Settings.autoCycle)
		{
			return;
		}
		currentPage.Add(item);
		// -1 means no override, which leaves the 1-second default from getPauseTime.
		if(time != -1)
		{
			if(doOnce)
			{
				singleTimingOverride[item] = time;
			}
			else
			{
				timingOverride[item] = time;
			}
		}
	}
	
	public void StartAutocycle()
	{
		if(!Settings.autoCycle)
		{
			return;
		}
		paused = false;
		selectionCount = 0;
		// An empty page returns before anything is selected or timed; otherwise the first item is
		// selected before the back and mute buttons are added, so those come last in the cycle.
		if(currentPage.Count == 0)
		{
			return;
		}
		currentlySelected = currentPage[selectionCount];
		currentlySelected.Select();
		
		//there are some priorities to the autocycle, actually force add the back and mute buttons
		if(bigButton)
		{
			bigButton.interactable = true;
		}
		if(ScreenNavigator.inst.backButton.gameObject.activeSelf && currentPage.IndexOf(ScreenNavigator.inst.backButton) == -1)
		{
			currentPage.Add(ScreenNavigator.inst.backButton);
		}
		if(ScreenNavigator.inst.muteButton.gameObject.activeSelf && currentPage.IndexOf(ScreenNavigator.inst.muteButton) == -1)
		{
			currentPage.Add(ScreenNavigator.inst.muteButton);
		}

		var time = getPauseTime();
		Invoke("Unselect", time);
		Invoke("NextItem", time + 0.4f);
	}
	
	/// <summary>
	/// A permanent override wins over a one-time one, and no selection or no entry gives 1 second.
	/// For example, AddItem(play, 10, true) gives 10 seconds on the first visit, then 1 second
	/// after the entry is removed.
	/// </summary>
	float getPauseTime()
	{
		if(currentlySelected == null)
		{
			return 1;
		}
		if(timingOverride.ContainsKey(currentlySelected))
		{
			return timingOverride[currentlySelected];
		}
		if(singleTimingOverride.ContainsKey(currentlySelected))
		{
			float ret = singleTimingOverride[currentlySelected];
			singleTimingOverride.Remove(currentlySelected);
			return ret;
		}
		return 1;
		
	}

	public void SettingsUpdated()
	{
		NewPage(currentPage);
	}
	
	public void Unselect()
	{
		ScreenNavigator.inst.autocyclePanel.gameObject.GetComponent<Button>().Select();
	}
	
	public void NextItem()
	{
		if(!Settings.autoCycle)
		{
			return;
		}
		selectionCount ++;
		// Wraps from the last item back to the first.
		if(selectionCount >= currentPage.Count)
		{
			selectionCount = 0;
		}
		currentlySelected = currentPage[selectionCount];
		// Skips items whose own GameObject is inactive by recursing to the next one.
		if(!currentlySelected.gameObject.activeSelf)
		{
			NextItem();
			return;
		}
		currentlySelected.Select();
		//make sure there is a bit of a gap before unlock
		CancelInvoke("Unselect");
		CancelInvoke("NextItem");
		var time = getPauseTime();
		Invoke("Unselect", time);
		Invoke("NextItem", time + 0.4f);
	}
}
