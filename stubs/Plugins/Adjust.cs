// Stand-in for the Adjust analytics SDK for Unity; the real SDK is not available here.
// Nothing is sent anywhere: every event and revenue given is kept in a list (read by tests) and
// logged with Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public static class Adjust
{
	/// <summary>One tracked event. Revenue is in cents, and only set for trackRevenue.</summary>
	public sealed class TrackedEvent
	{
		public string Token;
		public double? RevenueInCents;
		public Dictionary<string, string> Parameters;
	}

	private static readonly List<TrackedEvent> s_aoEvents = new List<TrackedEvent>();

	public static IReadOnlyList<TrackedEvent> TrackedEvents
	{
		get { return s_aoEvents; }
	}

	public static void trackEvent(string eventToken, Dictionary<string, string> parameters = null)
	{
		Keep(new TrackedEvent { Token = eventToken, Parameters = Copy(parameters) });
	}

	public static void trackRevenue(double cents, string eventToken = null, Dictionary<string, string> parameters = null)
	{
		Keep(new TrackedEvent { Token = eventToken, RevenueInCents = cents, Parameters = Copy(parameters) });
	}

	private static Dictionary<string, string> Copy(Dictionary<string, string> parameters)
	{
		return parameters == null ? null : new Dictionary<string, string>(parameters);
	}

	private static void Keep(TrackedEvent oEvent)
	{
		s_aoEvents.Add(oEvent);
		string sText = "Adjust - event " + oEvent.Token;
		if (oEvent.RevenueInCents.HasValue)
		{
			sText += " revenue " + oEvent.RevenueInCents.Value + " cents";
		}
		if (oEvent.Parameters != null)
		{
			foreach (KeyValuePair<string, string> oPair in oEvent.Parameters)
			{
				sText += " " + oPair.Key + "=" + oPair.Value;
			}
		}
		Debug.Log(sText);
	}
}
