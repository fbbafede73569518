/*
 * Shows six help pages in a sliding carousel, with currentSlot as the single page index. Arrow
 * presses and the end of a drag change the slot. After each change, the caption, the indicator
 * dots, the arrow visibility and the AutoCycle button list are brought back in step with it. Every
 * frame, Update eases the image strip toward the current slot's position, except while a drag is
 * under way.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using com.draritec.lib;

public class HowToPlay : ScreenBase {

	bool dragging = false;

	GameObject pageContent;
	Vector3 targetPosition;

	int currentSlot = 0;

	/// <summary>
	/// This is the strip's x at slot 0. Each slot moves it 700 to the left, so slot 5 rests at 1750
	/// - 3500 = -1750.
	/// </summary>
	float startPos = 1750f;

	GameObject instructionText;

	GameObject prevArrow;
	GameObject nextArrow;
	List<GameObject> indicators;

	ScrollRect scrollRect;

	string[] helpText;

	void Update () {
		if (dragging) {
			// While dragging, the ScrollRect sets the position, and easing here would pull against
			// the finger.
			return;
		}

		if (pageContent != null) {
			targetPosition.x = startPos - currentSlot * 700; 
			// A factor of 0.1 covers a tenth of the remaining gap each frame. The strip therefore
			// slows as it arrives, and the timing depends on frame rate.
			pageContent.transform.localPosition = Vector3.Lerp(pageContent.transform.localPosition, targetPosition, 0.1f);
		}
		
	}

	public override void Show() {
		base.Show();


		// The text order must match the image pages and Indicator0 to Indicator5. The slot bounds
		// of 0 and 5 used elsewhere assume exactly six entries.
		helpText = new string[] {
			"Escape the hungry Chef by making your way up the Eiffel Tower – all the way to the 3rd floor!",
			"Tap the screen to jump over obstacles. Collect lettuce for points!",
			"Don’t let the Chef catch you, and watch out for hot light bulbs!",
			"Collect Steve’s micro-copter… Tap the screen to fly!",
			"Collect Hacker’s Meat Paste sandwiches – get a rolling speed boost! ",
			"The lift at the end of each floor will take you up to the next level!"
		};

		indicators = new List<GameObject>();

		for (int i = 0; i < 6; i++) {
			indicators.Add(gameObject.FindChild("Indicator" + i.ToString()));
		}

		prevArrow = gameObject.FindChild("prev_arrow");
		nextArrow = gameObject.FindChild("next_arrow");

		UpdateIndicators();
		instructionText = gameObject.FindChild("instructionText");
		updateTextToCurrentSlot();

		pageContent = gameObject.FindChild("ImageHolder");
		// Only x is rewritten in Update, so y and z keep the strip's starting values.
		targetPosition = pageContent.transform.localPosition;

		EchoClient.ViewEvent(Tracking.howToPlay, null);

		AutoCycle.inst.AddItem(prevArrow.GetComponent<Button>());
		AutoCycle.inst.AddItem(nextArrow.GetComponent<Button>());
		AutoCycle.inst.AddItem(gameObject.FindChild("ContinueButton").GetComponent<Button>());
		AutoCycle.inst.StartAutocycle();

		ScreenNavigator.inst.ShowHideBackButton(false);
	}

	public void OnStartDrag() {
		dragging = true;
	}

	public void OnEndDrag() {
		dragging = false;
		// The release point is measured against the current slot's rest x, and a gap of more than
		// 250 turns the page. For example, at slot 1 the rest x is 1050: a release at 700 (below
		// 800) moves to slot 2, while a release at 1200 stays put. Update then eases the strip to
		// the slot.
		float xDiff = pageContent.transform.localPosition.x;
		float xDiffFromSlot = startPos - currentSlot * 700;
		if (xDiff < xDiffFromSlot-250) {
			if (currentSlot < 5) {
				currentSlot++;
				updateTextToCurrentSlot();
				UpdateIndicators();
			}
		} else if (xDiff > xDiffFromSlot+250){
			if (currentSlot > 0) {
				currentSlot--;
				updateTextToCurrentSlot();
				UpdateIndicators();
			}
		}
	}

	void UpdateIndicators () {

		for (int i = 0; i < indicators.Count; i++) {
			if (i == currentSlot) {
				indicators[i].FindChild("active").SetActive (true);
				indicators[i].FindChild("unactive").SetActive (false);
			} else {
				indicators[i].FindChild("active").SetActive (false);
				indicators[i].FindChild("unactive").SetActive (true);
			}
		}


		// Hiding the arrow at either end keeps navigation within slots 0 to 5.
		if (currentSlot == 0) {
			prevArrow.SetActive(false);
			nextArrow.SetActive(true);
		} else if (currentSlot == 5) {
			prevArrow.SetActive(true);
			nextArrow.SetActive(false);
		} else {
			prevArrow.SetActive(true);
			nextArrow.SetActive(true);
		}

		if (Settings.autoCycle) {
			// The cycle list is rebuilt so that only visible arrows and the Continue button are
			// offered.
			AutoCycle.inst.NewPage(null);
			if (prevArrow.activeSelf) AutoCycle.inst.AddItem(prevArrow.GetComponent<Button>());
			if (nextArrow.activeSelf) AutoCycle.inst.AddItem(nextArrow.GetComponent<Button>());
			AutoCycle.inst.AddItem(gameObject.FindChild("ContinueButton").GetComponent<Button>());
			AutoCycle.inst.StartAutocycle();
		}
		
	}


	public void NextItem () {
		if (currentSlot < 5) {
			currentSlot++;
			updateTextToCurrentSlot();
			UpdateIndicators();
		}
	}

	public void PrevItem () {
		if (currentSlot > 0) {
			currentSlot--;
			updateTextToCurrentSlot();
			UpdateIndicators();
		}
	}


	void updateTextToCurrentSlot() {
		instructionText.GetComponent<Text>().text = helpText[currentSlot];
	}

	/// <summary>
	/// The game page view is reported before returning to the previous screen.
	/// </summary>
	public void CloseClicked () {
		Debug.Log("CloseClicked");
		EchoClient.ViewEvent(Tracking.gamePage_page, null);
		Debug.Log("Echo Setting View Back");
		Back();
	}

}
