/*
 * Runs the three-beat countdown animation: Awake holds the clip frozen on its first frame, and
 * PlayAnimation starts it. The At methods each play one syllable's sound. AtEnd starts the game
 * music and schedules the chef's shout.
 */
using UnityEngine;
using com.draritec.lib;
using com.draritec.lib.components;

public class EsCarGot : MonoBehaviour {
	/////////////////////////////////////////////////////////////
	// Instance and Initialize
	/////////////////////////////////////////////////////////////
	public static EsCarGot inst;
	public bool isPaused;

	private void Awake () {
		if (inst == null) {
			inst = this;
			gameObject.GetComponent<AnimationHelper>().GotoAndStop(0);
		}
		// Speed 0 pins the clip at time 0, so nothing moves until PlayAnimation sets speed 1.5.
		animation["escargot"].normalizedTime = 0;
		animation["escargot"].speed = 0;
	}

	/////////////////////////////////////////////////////////////
	// Animation
	/////////////////////////////////////////////////////////////
	public void PlayAnimation () {
		animation.Play("escargot");
		animation["escargot"].normalizedTime = 0;
		animation["escargot"].speed = 1.5f;
	}

	public void AtEs () {
		AudioController.Play("countdown_es");
	}
	public void AtCar () {
		AudioController.Play("countdown_car");
	}
	public void AtGot () {
		AudioController.Play("countdown_got");
	}
	public void AtEnd () {

		AudioController.PlayMusic("TopHatAndTailsGame");
		if (Settings.mute || !Settings.musicOn) {
			AudioController.PauseMusic(0);
		}

		// Invoke looks the method up by name, so renaming chefShoutComeBack makes this call
		// silently do nothing. Here it fires two seconds after AtEnd.
		Invoke("chefShoutComeBack", 2);
	}

	public void chefShoutComeBack () {
		AudioController.Play("comeBack");
	}
}
