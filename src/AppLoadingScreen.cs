/*
 * Plays the loading animation, then on StartLoad loads the Game scene asynchronously and sets the
 * loading_fg image's fill from load progress every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.draritec.lib;

public class AppLoadingScreen : MonoBehaviour {
	GameObject loadBar;
	bool loading;
	private AsyncOperation AO;

	// Use this for initialization
	void Start () 
	{
		loadBar = gameObject.FindChild("loading_fg");
		animation.Play("LoadingScreen");
		animation["LoadingScreen"].time = 0;
		animation["LoadingScreen"].speed = 1;
	}
	
	public void StartLoad()
	{
		StartCoroutine("LoadCoroutine");
		loading = true;
		animation.Stop("LoadingScreen");
	}
	
	IEnumerator LoadCoroutine() 
	{
		AO = Application.LoadLevelAsync("Game");
		yield return AO;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(loading == true && AO != null)
		{
			// Maps progress onto the last tenth of the bar: a progress of 0.5 gives a fill of
			// 0.95.
			loadBar.GetComponent<Image>().fillAmount = 0.9f + AO.progress / 10;
		}
	}
}
