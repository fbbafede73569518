// Stand-in for the audio toolkit (AudioController, AudioObject): silent; every clip is a placeholder
// 2 s long in game time, music loops until stopped; prints what is played, stopped, paused.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class AudioController
{
	internal const float clipLength = 2f;

	static readonly List<AudioObject> sounds = new List<AudioObject>();
	static AudioObject music;
	static float globalVolume = 1f;

	static AudioController()
	{
		Engine.onReset += () => {
			sounds.Clear();
			music = null;
			globalVolume = 1f;
		};
	}

	// Starts a sound; it counts as playing from now (delay included) until its end.
	public static AudioObject Play(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
	{
		Prune();
		AudioObject a = new AudioObject(audioID, Time.time + delay + Mathf.Max(0f, clipLength - startTime));
		sounds.Add(a);
		Engine.Print("[sound] play " + audioID);
		return a;
	}

	// Stops every playing sound of that name.
	public static bool Stop(string audioID)
	{
		bool any = false;
		foreach (AudioObject a in sounds) {
			if (a.name == audioID && a.active) {
				a.stopped = true;
				any = true;
			}
		}
		if (any)
			Engine.Print("[sound] stop " + audioID);
		Prune();
		return any;
	}

	public static bool IsPlaying(string audioID)
	{
		foreach (AudioObject a in sounds)
			if (a.name == audioID && a.IsPlaying())
				return true;
		return false;
	}

	// The music track replaces the one before; it loops until stopped.
	public static AudioObject PlayMusic(string audioID)
	{
		Prune();
		if (music != null)
			music.stopped = true;
		music = new AudioObject(audioID, 0f);
		music.loop = true;
		sounds.Add(music);
		Engine.Print("[music] play " + audioID);
		return music;
	}

	// Stops the music, after fadeOut seconds of game time.
	public static bool StopMusic(float fadeOut = 0f)
	{
		if (music == null || music.stopped)
			return false;
		if (fadeOut > 0f) {
			music.loop = false;
			music.end = Time.time + fadeOut;
		} else {
			music.stopped = true;
		}
		music = null;
		Engine.Print("[music] stop");
		return true;
	}

	public static void PauseMusic(float fadeOut = 0f)
	{
		if (music == null || music.stopped || music.paused)
			return;
		music.paused = true;
		Engine.Print("[music] pause");
	}

	public static void UnpauseMusic()
	{
		if (music == null || music.stopped || !music.paused)
			return;
		music.paused = false;
		Engine.Print("[music] unpause");
	}

	public static void SetGlobalVolume(float volume)
	{
		if (volume == globalVolume)
			return;
		globalVolume = volume;
		Engine.Print("[sound] volume " + volume.ToString(CultureInfo.InvariantCulture));
	}

	// Forgets sounds that have ended.
	static void Prune()
	{
		sounds.RemoveAll(a => a != music && !a.active);
	}
}

public class AudioObject
{
	internal readonly string name;
	internal float end;
	internal bool loop;
	internal bool paused;
	internal bool stopped;

	internal AudioObject(string name, float end)
	{
		this.name = name;
		this.end = end;
	}

	// Not stopped and not at its end (paused or not).
	internal bool active
	{
		get { return !stopped && (loop || Time.time < end); }
	}

	public bool IsPlaying()
	{
		return active && !paused;
	}

	public void Stop()
	{
		if (!active)
			return;
		stopped = true;
		Engine.Print("[sound] stop " + name);
	}
}
