// Stand-in for the host's input: the player's typed commands, one a line, sent to the running game.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Commands
{
	// Runs one command line; false on quit.
	public static bool Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		switch (w[0])
		{
		case "quit": return false;
		case "wait": Engine.Run(Num(w[1])); break;
		case "click": Click(w[1]); break;
		case "press": Trigger(w[1], t => t.OnPointerDown(Pointer())); break;
		case "release": Trigger(w[1], t => t.OnPointerUp(Pointer())); break;
		case "drag":
			Trigger(w[1], t =>
			{
				t.OnBeginDrag(Pointer());
				// Unlike a drag through Unity's event system, no OnDrag calls come between the
				// begin and end events: the object is moved along its local x by the given amount
				// at once, so "drag Knob 30" shifts Knob 30 units right in a single step.
				t.transform.localPosition += new Vector3(Num(w[2]), 0, 0);
				t.OnEndDrag(Pointer());
			});
			break;
		case "keydown": Input.SetKey(Enum.Parse<KeyCode>(w[1]), true); break;
		case "keyup": Input.SetKey(Enum.Parse<KeyCode>(w[1]), false); break;
		case "touches": Input.SetTouches(int.Parse(w[1]), new Vector2(Num(w[2]), Num(w[3]))); break;
		case "mic": foreach (MicControlC mic in UnityEngine.Object.FindObjectsOfType<MicControlC>()) mic.loudness = Num(w[1]); break;
		case "pause": Engine.ApplicationPause(true); break;
		case "resume": Engine.ApplicationPause(false); break;
		case "tree": Engine.Print(Tree(w.Length > 1 ? Find(w[1]) : null)); break;
		default: Engine.Print("[player] unknown command: " + line); break;
		}
		return true;
	}

	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
	static PointerEventData Pointer() => new PointerEventData(EventSystem.current);

	// The first active object of that name; "A/B" is a child B of A.
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/', 2);
		foreach (GameObject go in Engine.Objects())
		{
			if (!go.activeInHierarchy || go.name != parts[0]) continue;
			if (parts.Length == 1) return go;
			Transform child = go.transform.Find(parts[1]);
			if (child != null && child.gameObject.activeInHierarchy) return child.gameObject;
		}
		return null;
	}

	static void Click(string name)
	{
		GameObject go = Find(name);
		Button button = go?.GetComponent<Button>();
		Toggle toggle = go?.GetComponent<Toggle>();
		EventTrigger trigger = go?.GetComponent<EventTrigger>();
		// A tap reaches both a Button and an EventTrigger on the same object.
		if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
		else if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
		else if (trigger == null) Engine.Print("[player] nothing to click: " + name);
		if (trigger != null) trigger.OnPointerClick(Pointer());
	}

	static void Trigger(string name, Action<EventTrigger> send)
	{
		EventTrigger trigger = Find(name)?.GetComponent<EventTrigger>();
		if (trigger != null) send(trigger);
		else Engine.Print("[player] nothing to press: " + name);
	}

	// The active objects, indented, with their position and what a screen shows.
	static string Tree(GameObject root)
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in root != null ? new[] { root } : Engine.Objects().Where(o => o.transform.parent == null).ToArray())
			Write(sb, go.transform, 0);
		return sb.ToString().TrimEnd();
	}

	static void Write(StringBuilder sb, Transform t, int depth)
	{
		GameObject go = t.gameObject;
		if (!go.activeInHierarchy) return;
		Vector3 p = t.position;
		sb.Append(new string(' ', depth * 2)).Append(go.name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:F1}, {1:F1})", p.x, p.y));
		if (go.GetComponent<Text>() is Text text) sb.Append(" text=\"").Append(text.text).Append('"');
		if (go.GetComponent<Toggle>() is Toggle toggle) sb.Append(toggle.isOn ? " on" : " off");
		if (go.GetComponent<Button>() is Button button) sb.Append(button.interactable ? " interactable" : " not-interactable");
		if (go.GetComponent<Image>() is Image image) sb.Append(string.Format(CultureInfo.InvariantCulture, " fill={0:F2}", image.fillAmount));
		if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == go) sb.Append(" [selected]");
		sb.AppendLine();
		foreach (Transform child in t) Write(sb, child, depth + 1);
	}
}
