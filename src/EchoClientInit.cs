using UnityEngine;
using System.Collections.Generic;

public class EchoClientInit : MonoBehaviour {

	private const string ECHO_CHAMBER_URL = "http://data.broadcast.example/v1/analytics-echo-chamber-inbound/comscore";
	private const string EVLEDEX_URL = "http://b.scorecardresearch.com/p2?";
	private bool useDebugServer = true;
	// Use this for initialization
	void Start () 
	{
		if(useDebugServer)
		{
			EchoClient.StartEchoClient("cbbc-appgenius-escargotescapeartistes", Tracking.appStart_page, "1", "evledex", EVLEDEX_URL);
		}
		else
		{
			EchoClient.StartEchoClient("cbbc-appgenius-escargotescapeartistes", Tracking.appStart_page);
		}
		
		//send a view event to the game page with the game tracking name
		EchoClient.ViewEvent(Tracking.gamePage_page, null);
		// Read the HARDWARE info and send it to the game stats page
		var dict = new Dictionary<string, string> { { "device_hardware", SystemInfo.deviceModel }, { "device_software", SystemInfo.operatingSystem } };
		EchoClient.ReportCustomEvent("select_message_back", "game", dict);
	}
}
