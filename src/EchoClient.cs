/*
 * Static bridge that forwards analytics calls to the current Android activity by Java method name,
 * through UnityPlayer.currentActivity. Calls go out only on Android and only while
 * Settings.shareStats is true; elsewhere the methods send nothing. Event and view labels travel as
 * one JSON string built with JSONObject, and a language label of en-GB is always added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EchoClient
{
	/// <summary>
	/// Calls a named activity method with three strings and a JSON string; the Java class and
	/// activity handles are disposed after the call.
	/// </summary>
	private static void CallAndroidFunction(string my_function, string my_name, string my_type, string json)
	{
		 using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		 {
			 using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			 {
				 jo.Call(my_function, my_name, my_type, json);
			 }
		}
	}

    /// <summary>
    /// This form passes the mode and two measurement fields on to startEchoClient; EchoClientInit
    /// uses it while useDebugServer is true.
    /// </summary>
    public static void StartEchoClient(string appName, string counterName, string mode, string comscore_site, string comscore_url)
    {
        if (Settings.shareStats)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("startEchoClient", appName, counterName, mode, comscore_site, comscore_url);
                    }
                }
            }
        }
    }
    public static void StartEchoClient(string appName, string counterName)
    {
        if (Settings.shareStats)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("startEchoClient", appName, counterName);
                    }
                }
            }
        }
    }
    public static void ReportCustomEvent(string eventType, string eventName)
    {
        // Label-less form; the language label is still sent.
        ReportCustomEvent(eventType, eventName, null);
    }
    /// <summary>
    /// Adds language to the caller's dictionary in place, before the shareStats check, so the
    /// caller sees the extra entry even when nothing is sent. Dictionary.Add throws if the caller
    /// already supplied a language key.
    /// </summary>
    public static void ReportCustomEvent(string eventType, string eventName, Dictionary<string, string> labels)
    {
        if(labels != null)
        {
            labels.Add("language", "en-GB");
        }
        else
        {
            labels = new Dictionary<string, string>{ {"language", "en-GB"} };
        }
        if (Settings.shareStats)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if(labels == null)
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            jo.Call("sendCustomEvent", eventName, eventType, "");
                        }
                    }
                }
                else
                {
                    // Each label becomes a string field; with no caller labels, the payload holds
                    // only the language entry.
                    JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
                    if (labels != null)
                    {
                        foreach (KeyValuePair<string, string> item in labels)
                        {
                            json.AddField(item.Key, item.Value);
                        }
                    }

                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            // Java receives the name before the type, the reverse of this method's
                            // parameter order, so ReportCustomEvent("on", "auto_cycle") sends
                            // "auto_cycle", "on" and the JSON.
                            jo.Call("sendCustomEvent", eventName, eventType, json.print());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike ReportCustomEvent, language is added only when sharing is on, so otherwise the
    /// caller's dictionary is untouched.
    /// </summary>
    public static void ViewEvent(string counterName, Dictionary<string, string> labels = null)
    {
        if (Settings.shareStats)
        {
            if (labels != null)
            {
                labels.Add("language", "en-GB");
            }
            else
            {
                labels = new Dictionary<string, string> { { "language", "en-GB" } };
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                if(labels == null)
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            jo.Call("viewEvent", counterName, "");
                        }
                    }
                }
                else
                {
                    JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
                    if (labels != null)
                    {
                        foreach (KeyValuePair<string, string> item in labels)
                        {
                            json.AddField(item.Key, item.Value);
                        }
                    }

                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            // Sends the counter name with the labels JSON to the activity's
                            // viewEvent method.
                            jo.Call("viewEvent", counterName, json.print());
                        }
                    }
                }
            }
        }
    }
}
