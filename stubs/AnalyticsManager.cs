// Stand-in for the analytics service: each event is logged.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager
{
	public static AnalyticsManager Instance = new AnalyticsManager();

	public void TrackDesign(string eventName, float? value = null, Dictionary<string, object> fields = null)
	{
		Debug.Log("Analytics " + eventName + " " + value + " " + (fields == null ? "" : string.Join(" ", fields)));
	}
}
