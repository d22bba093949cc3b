// Stands in for Google Analytics v3's GoogleAnalyticsV3 component: keeps the hits it is given and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	// Each hit as "session:start", "screen:<name>" or "event:<category>/<action>/<label>/<value>".
	public List<string> hits = new List<string>();

	public void StartSession() {
		hits.Add("session:start");
	}

	public void LogScreen(string title) {
		hits.Add("screen:" + title);
	}

	public void LogScreen(AppViewHitBuilder builder) {
		hits.Add("screen:" + builder.screenName);
	}

	public void LogEvent(EventHitBuilder builder) {
		hits.Add("event:" + builder.category + "/" + builder.action + "/" + builder.label + "/" + builder.value);
	}
}
