/*
 * The app's settings: switch access (auto-cycle, voice trigger), sound, analytics, and the web
 * pages the remote config names.
 */
using UnityEngine;

public static class Settings
{
	/// <summary>
	/// Read by the navigator for the auto-cycle panel and by SoundManager, which keeps the
	/// microphone on only while this and audioTrigger are both true.
	/// </summary>
	public static bool autoCycle;
	public static bool audioTrigger;
	/// <summary>
	/// Defaults: shareStats and musicOn start true, the others false.
	/// </summary>
	public static bool shareStats = true;
	/// <summary>
	/// When true, SoundManager sets the global volume to 0 and pauses music whatever musicOn holds.
	/// </summary>
	public static bool mute;
	public static bool musicOn = true;

	// Pages set by ConfigLoader from the remote config's resources.
	public static string moreAppsIosPage;
	public static string moreAppsAndroidPage;
	public static string moreAppsKindlePage;
	public static string termsAndConditionsPage;
	public static string rateIosPage;
	public static string rateAndroidPage;
	public static string rateKindleAppPage;
	public static string contactUs;
	public static string cbbcEmails;
	public static string privacyPolicy;

	/// <summary>
	/// Writes one log line per setting; a page not yet set is null and shows as an empty string
	/// after its label.
	/// </summary>
	public static void LogSettings()
	{
		Debug.Log("autoCycle: " + autoCycle);
		Debug.Log("audioTrigger: " + audioTrigger);
		Debug.Log("shareStats: " + shareStats);
		Debug.Log("mute: " + mute);
		Debug.Log("musicOn: " + musicOn);
		Debug.Log("moreAppsIosPage: " + moreAppsIosPage);
		Debug.Log("moreAppsAndroidPage: " + moreAppsAndroidPage);
		Debug.Log("moreAppsKindlePage: " + moreAppsKindlePage);
		Debug.Log("termsAndConditionsPage: " + termsAndConditionsPage);
		Debug.Log("rateIosPage: " + rateIosPage);
		Debug.Log("rateAndroidPage: " + rateAndroidPage);
		Debug.Log("rateKindleAppPage: " + rateKindleAppPage);
		Debug.Log("contactUs: " + contactUs);
		Debug.Log("cbbcEmails: " + cbbcEmails);
		Debug.Log("privacyPolicy: " + privacyPolicy);
	}
}
