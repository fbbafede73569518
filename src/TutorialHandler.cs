/*
 * Shows a tutorial tip when the snail reaches a tutorial trigger: the text, the tapping finger if
 * asked, and the spoken line; all hidden again after four seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using com.draritec.lib;

public class TutorialHandler : MonoBehaviour
{
	public static TutorialHandler inst;

	Text tutorialText;
	GameObject finger;

	void Awake()
	{
		if (inst == null) inst = this;
		tutorialText = gameObject.FindChild("TutorialText").GetComponent<Text>();
		finger = gameObject.FindChild("Finger");
	}

	public void onReachTrigger(string text, string audioName, bool showFinger)
	{
		tutorialText.text = text;
		tutorialText.gameObject.SetActive(true);
		finger.SetActive(showFinger);
		if (!string.IsNullOrEmpty(audioName))
		{
			AudioController.Play(audioName);
		}
		Delays.Invoke(HideTip, 4f);
	}

	void HideTip()
	{
		tutorialText.gameObject.SetActive(false);
		finger.SetActive(false);
	}
}
