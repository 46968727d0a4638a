// Stand-in for the Prime31 plugins the game calls: Play Game Services (PlayGameServices, GPGManager,
// GPG* types), Twitter for Android (TwitterAndroid) and Etcetera for Android (EtceteraAndroid); the
// real plugins are not available here. There is no browser either: the web view logs the page it
// was asked to open.
// There is no Play Games or Twitter service on this machine: a sign-in always fails, so achievements
// are not unlocked and scores are not submitted.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope
{
	Unknown = -1,
	AllTime = 3
}

public class GPGAchievementMetadata
{
	public string achievementId;
	public string name;
	public string achievementDescription;
}

public class GPGPlayerInfo
{
	public string avatarUrl;
}

// Some events are declared for the game's handlers only: no service here ever raises them.
#pragma warning disable CS0067
public class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;
	public static event Action licenseCheckFailedEvent;
	public static event Action<string> reloadDataForKeySucceededEvent;
	public static event Action<string> reloadDataForKeyFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;

	internal static void RaiseAuthenticationFailed(string sError)
	{
		if (authenticationFailedEvent != null)
		{
			authenticationFailedEvent(sError);
		}
	}

	internal static void RaiseUnlockFailed(string sId, string sError)
	{
		if (unlockAchievementFailedEvent != null)
		{
			unlockAchievementFailedEvent(sId, sError);
		}
	}
}

public class PlayGameServices
{
	private const string m_ksNoService = "sign-in is not available (no Play Games service here)";

	private static bool s_bDebugLog;

	public static void enableDebugLog(bool shouldEnable)
	{
		s_bDebugLog = shouldEnable;
	}

	public static void attemptSilentAuthentication()
	{
		Authenticate();
	}

	public static void authenticate()
	{
		Authenticate();
	}

	private static void Authenticate()
	{
		Log("authenticating");
		GPGManager.RaiseAuthenticationFailed(m_ksNoService);
	}

	public static bool isSignedIn()
	{
		return false;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return new GPGPlayerInfo();
	}

	public static void loadProfileImageForUri(string uri)
	{
		Log("no profile image can be loaded for " + uri);
	}

	public static void showAchievements()
	{
		Log("the achievements view is not available here");
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		Log("the leaderboard view is not available here");
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Log("not signed in, score not submitted");
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		GPGManager.RaiseUnlockFailed(achievementId, "not signed in");
	}

	/// <summary>The service keeps no achievement definitions here, and nobody has unlocked any.</summary>
	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		return new List<GPGAchievementMetadata>();
	}

	private static void Log(string sText)
	{
		if (s_bDebugLog)
		{
			Debug.Log("PlayGameServices - " + sText);
		}
	}
}

public class TwitterAndroid
{
	public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme = null)
	{
		Debug.Log("TwitterAndroid - initialised; no Twitter service here, nobody can log in");
	}

	public static bool isLoggedIn()
	{
		return false;
	}

	public static void showLoginDialog(bool useExternalBrowserForAuthentication = false)
	{
		Debug.Log("TwitterAndroid - login is not available");
	}

	public static void postStatusUpdate(string status)
	{
		Debug.Log("TwitterAndroid - not logged in, status not posted: " + status);
	}
}

public class EtceteraAndroid
{
	public static void showWebView(string url)
	{
		Debug.Log("EtceteraAndroid - no browser here; web view asked to open " + url);
	}
}
