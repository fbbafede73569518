/*
 * Fetches the remote JSON app config at start and falls back to the last good copy saved in
 * PlayerPrefs when the request fails or returns nothing. ParseData applies a global or
 * version-specific kill switch, copies known resource URLs into Settings and then calls
 * ScreenNavigator.Safe. The config's cache-time makes Update fetch again once it lapses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ConfigLoader : MonoBehaviour
{
	/// <summary>
	/// Seconds to wait before each retry: 3 s, 6 s, 15 s, 1 min, 15 min and 1 h. attempts is never
	/// reset, so at most six retries are scheduled in the component's life.
	/// </summary>
	private int[] retryDownloadTimings = new int[] { 3, 6, 15, 60, 15 * 60, 60 * 60 };
	private int attempts;
	/// <summary>
	/// Starts true so Update cannot begin a second fetch before the first finishes; ParseData
	/// clears it.
	/// </summary>
	private bool currentlyLoading = true;
	private float cacheExpires;
	private static Dictionary<string, int> bs;
	
	void Start()
	{
		StartLoad();
	}
	
	void Update()
	{
		// cacheExpires stays 0 until a config that has a cache-time is parsed.
		if(cacheExpires != 0 && Time.time > cacheExpires && !currentlyLoading)
		{
			StartCoroutine(LoadConfig());
		}
	}
	
	private void StartLoad()
	{
		StartCoroutine(LoadConfig());
	}
	
	private IEnumerator LoadConfig()
	{
		currentlyLoading = true;

		WWW jsonLoad = new WWW("https://data.broadcast.example/cds/CBBC/AppsoluteGenius/app-config.json?api_key=YOUR_API_KEY");
		yield return jsonLoad;
		// On failure, applies the cached copy if one exists and still schedules a retry.
		if(!string.IsNullOrEmpty(jsonLoad.error))
		{
			if(PlayerPrefs.HasKey("config"))
			{
				ParseData(PlayerPrefs.GetString("config"));
			}
			pauseAndTryAgain();
		}
		else
		{
			if(string.IsNullOrEmpty(jsonLoad.text))
			{
				if(PlayerPrefs.HasKey("config"))
				{
					ParseData(PlayerPrefs.GetString("config"));
				}
				pauseAndTryAgain();
			}
			else
			{
				// Only a non-empty, successful response replaces the cached copy.
				PlayerPrefs.SetString("config", jsonLoad.text);
				PlayerPrefs.Save();
				ParseData(jsonLoad.text);
			}
		}
	}
	
	private void ParseData(string data)
	{
		currentlyLoading = false;
		SimpleJSON.JSONNode jroot = SimpleJSON.JSON.Parse(data);

		if(jroot["cache-time"] != null)
		{
			// cache-time is in minutes: a value of 5 schedules a refetch 300 seconds from now.
			cacheExpires = Time.time + float.Parse(jroot["cache-time"].Value)*60;
		}

		if(jroot["killswitch"] != null && jroot["killswitch"]["global"] != null && jroot["killswitch"]["global"]["shouldKillApp"] != null && jroot["killswitch"]["global"]["shouldKillApp"].Value == "true")
		{
			ScreenNavigator.inst.Die(jroot["killswitch"]["global"]["messageToUser"].Value);
			return;
		}
		if(jroot["killswitch"] != null && jroot["killswitch"]["versions"] != null)
		{
			SimpleJSON.JSONArray killSwArray = jroot["killswitch"]["versions"].AsArray;
			for(int i = 0; i < killSwArray.Count; i++)
			{
				if(killSwArray[i]["version-key"] != null)
				{
					// The version key is the build's "major.minor", so major 1 and minor 2 match
					// "1.2".
					if(com.draritec.lib.Build.major.ToString() + "." + com.draritec.lib.Build.minor.ToString() == killSwArray[i]["version-key"].Value)
					{
						if(killSwArray[i]["shouldKillApp"].Value == "true")
						{
							// Die followed by return skips the resource settings and the Safe
							// call.
							ScreenNavigator.inst.Die(killSwArray[i]["messageToUser"].Value);
							return;
						}
					}
				}
			}
		}

		SimpleJSON.JSONArray resourcesArray = jroot["resources"].AsArray;
		for(int i = 0; i < resourcesArray.Count; i ++)
		{
			string url = resourcesArray[i]["resource-url"].Value;
			// Unknown resource keys are ignored, and a later entry with the same key overwrites an
			// earlier one.
			switch(resourcesArray[i]["resource-key"].Value)
			{
			case "more-apps-ios-page":
				Settings.moreAppsIosPage = url;
				break;
			case "more-apps-android-page":
				Settings.moreAppsAndroidPage = url;
				break;
			case "more-apps-kindle-page":
				Settings.moreAppsKindlePage = url;
				break;
			case "terms-and-conditions-page":
				Settings.termsAndConditionsPage = url;
				break;
			case "rate-ios-app-page":
				Settings.rateIosPage = url;
				break;
			case "rate-android-app-page":
				Settings.rateAndroidPage = url;
				break;
			case "rate-kindle-app-page":
				Settings.rateKindleAppPage = url;
				break;
			case "contact-us":
				Settings.contactUs = url;
				break;
			case "cbbc-email":
				Settings.cbbcEmails = url;
				break;
			case "privacy-policy":
				Settings.privacyPolicy = url;
				break;
			}
		}
		
		Settings.LogSettings();

		ScreenNavigator.inst.Safe();
	}
	
	private void pauseAndTryAgain()
	{
		if(attempts < retryDownloadTimings.Length)
		{
			Invoke ("StartLoad", retryDownloadTimings[attempts]);
			attempts++;
		}
	}
}
