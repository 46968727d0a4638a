// Stand-in for the Adjust analytics SDK for Unity; the real SDK is not available here.
// Nothing is sent anywhere: every event and revenue given is logged with Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public static class Adjust
{
	public static void trackEvent(string eventToken, Dictionary<string, string> parameters = null)
	{
		Log("Adjust - event " + eventToken, parameters);
	}

	public static void trackRevenue(double cents, string eventToken = null, Dictionary<string, string> parameters = null)
	{
		Log("Adjust - event " + eventToken + " revenue " + cents + " cents", parameters);
	}

	private static void Log(string sText, Dictionary<string, string> parameters)
	{
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> oPair in parameters)
			{
				sText += " " + oPair.Key + "=" + oPair.Value;
			}
		}
		Debug.Log(sText);
	}
}
