/*
 * Shows a shutdown message that may arrive before Show has found the Text child. In that case
 * PopulateText keeps the message until Show applies it; once bodyText exists, the text is set
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillSwitchScreen : ScreenBase {

	Text bodyText;

	string textToUse;

	public override void Show() {
		base.Show();
		bodyText = gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>();
		if (textToUse != null) {
			bodyText.text = textToUse;
			textToUse = null;
		}
	}

	public void PopulateText (string val) {
		if (bodyText != null) {
			bodyText.text = val;
		} else {
			textToUse = val;
		}
	}
}
