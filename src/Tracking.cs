/*
 * Static analytics names. Page names are sent through EchoClient.ViewEvent or StartEchoClient.
 * Action names are passed as the event name to ReportCustomEvent, with a type such as on or off.
 */
using UnityEngine;

public class Tracking : MonoBehaviour
{
	/// <summary>
	/// Static, so one count is shared by all code rather than held by any Tracking component.
	/// </summary>
	public static int playCountInSession;

	/// <summary>
	/// Page counters: AccessibilityScreen sends accessibility_page when it opens, StartEchoClient
	/// receives appStart_page, and EchoClientInit views gamePage_page. None of these fields is
	/// readonly, so any code can reassign them.
	/// </summary>
	public static string appStart_page = "cbbc.app_genius.escargot_escape.appstart.page";
	public static string otherApps_page = "cbbc.app_genius.escargot_escape.other_cbbc_apps.page";
	public static string channel_page = "cbbc.app_genius.escargot_escape.channel.page";
	public static string privacy_page = "cbbc.app_genius.escargot_escape.privacy.page";
	public static string rate_page = "cbbc.app_genius.escargot_escape.rate.page";
	public static string howToPlay = "cbbc.app_genius.escargot_escape.how_to_play.page";
	public static string contactus_page = "cbbc.app_genius.escargot_escape.contactus.page";
	public static string terms_page = "cbbc.app_genius.escargot_escape.terms.page";
	public static string statistics_page = "cbbc.app_genius.escargot_escape.statistics.page";
	public static string parental_gate_page = "cbbc.app_genius.escargot_escape.parental_gate.page";
	public static string accessibility_page = "cbbc.app_genius.escargot_escape.accessibility.page";

	/// <summary>
	/// Action names: AccessibilityScreen reports accessibility_action_autocycle and
	/// accessibility_action_voice with "on" or "off" as the event type.
	/// </summary>
	public static string privacy_action = "app_privacy";
	public static string rate_action = "app_rate";
	public static string contactus_action = "app_contactus";
	public static string terms_action = "app_terms";
	public static string statistics_action = "app_share_stats";
	public static string parental_gate_action = "app_parental_gate";
	public static string accessibility_action_autocycle = "auto_cycle";
	public static string accessibility_action_voice = "voice_control";
	public static string channel_action = "app_channel";

	/// <summary>
	/// Names for game-session measures, kept beside the page and action names so every analytics
	/// string lives in one place.
	/// </summary>
	public static string game_session_time = "game_session_time";
	public static string game_loaded = "game_loaded";
	public static string game_number_plays = "game_number_plays";

	public static string gamePage_page = "cbbc.app_genius.escargot_escape.game.page";
	public static string gamePage_level_action = "game_level";
}
