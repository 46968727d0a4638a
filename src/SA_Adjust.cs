using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adjust events that are sent only once per install.
/// </summary>
public static class SA_Adjust
{
	private const string m_ksTrackedPrefix = "SA_Adjust_";

	/// <summary>
	/// Sends the event the first time its token is seen; the token is then remembered in PlayerPrefs.
	/// </summary>
	public static void TrackFirstTimeEvent(string sEventToken, Dictionary<string, string> dicParameters)
	{
		if (PlayerPrefs.GetInt(m_ksTrackedPrefix + sEventToken, 0) == 1)
		{
			return;
		}

		PlayerPrefs.SetInt(m_ksTrackedPrefix + sEventToken, 1);
		Adjust.trackEvent(sEventToken, dicParameters);
	}
}
