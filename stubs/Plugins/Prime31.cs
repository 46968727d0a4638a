// Stand-in for the Prime31 plugins the game calls: Play Game Services (PlayGameServices, GPGManager,
// GPG* types), Twitter for Android (TwitterAndroid) and Etcetera for Android (EtceteraAndroid); the
// real plugins are not available here. There is no browser either: the web view logs the page it
// was asked to open.
// There is no Play Games or Twitter service on this machine: both start signed out and a sign-in
// fails, unless a test signs a player in with PlayGameServices.TestSignIn. While nobody is signed in,
// achievements are not unlocked and scores are not submitted.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope
{
	Unknown = -1,
	Today = 1,
	ThisWeek = 2,
	AllTime = 3
}

public class GPGAchievementMetadata
{
	public string achievementId;
	public string name;
	public string achievementDescription;
	public int state;
}

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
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

	internal static void RaiseAuthentication(string sPlayerId, string sError)
	{
		if (sError == null)
		{
			if (authenticationSucceededEvent != null) authenticationSucceededEvent(sPlayerId);
		}
		else if (authenticationFailedEvent != null)
		{
			authenticationFailedEvent(sError);
		}
	}

	internal static void RaiseUnlock(string sId, bool bNew, string sError)
	{
		if (sError == null)
		{
			if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(sId, bNew);
		}
		else if (unlockAchievementFailedEvent != null)
		{
			unlockAchievementFailedEvent(sId, sError);
		}
	}
}

public class PlayGameServices
{
	private const string k_sNoService = "sign-in is not available (no Play Games service here)";

	private static bool s_bDebugLog;
	private static string s_sPlayerId;
	private static readonly List<string> s_asUnlocked = new List<string>();
	private static readonly Dictionary<string, long> s_oBestScores = new Dictionary<string, long>();

	/// <summary>Unlocked achievement ids, in unlock order.</summary>
	public static IReadOnlyList<string> UnlockedAchievements
	{
		get { return s_asUnlocked; }
	}

	/// <summary>Best submitted score per leaderboard id.</summary>
	public static IReadOnlyDictionary<string, long> BestScores
	{
		get { return s_oBestScores; }
	}

	/// <summary>Test hook: signs this player in and raises GPGManager.authenticationSucceededEvent.</summary>
	public static void TestSignIn(string sPlayerId)
	{
		s_sPlayerId = sPlayerId;
		GPGManager.RaiseAuthentication(s_sPlayerId, null);
	}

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
		GPGManager.RaiseAuthentication(s_sPlayerId, isSignedIn() ? null : k_sNoService);
	}

	public static bool isSignedIn()
	{
		return s_sPlayerId != null;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		// No avatar service here, so there is no avatar url.
		return new GPGPlayerInfo { playerId = s_sPlayerId, name = s_sPlayerId, avatarUrl = null };
	}

	public static void loadProfileImageForUri(string uri)
	{
		Log("no profile image can be loaded for " + uri);
	}

	public static void showAchievements()
	{
		Log("the achievements view is not available here; unlocked: " + string.Join(", ", s_asUnlocked));
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		long lBest;
		Log("the leaderboard view is not available here; best " + leaderboardId + ": " + (s_oBestScores.TryGetValue(leaderboardId, out lBest) ? lBest.ToString() : "none"));
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if (!isSignedIn())
		{
			Log("not signed in, score not submitted");
			return;
		}
		long lBest;
		if (!s_oBestScores.TryGetValue(leaderboardId, out lBest) || score > lBest)
		{
			s_oBestScores[leaderboardId] = score;
		}
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (!isSignedIn())
		{
			GPGManager.RaiseUnlock(achievementId, false, "not signed in");
			return;
		}
		bool bNew = !s_asUnlocked.Contains(achievementId);
		if (bNew)
		{
			s_asUnlocked.Add(achievementId);
		}
		GPGManager.RaiseUnlock(achievementId, bNew, null);
	}

	/// <summary>The service keeps no achievement definitions here: only the unlocked ones are known.</summary>
	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		List<GPGAchievementMetadata> aoList = new List<GPGAchievementMetadata>();
		foreach (string sId in s_asUnlocked)
		{
			aoList.Add(new GPGAchievementMetadata { achievementId = sId, name = "", achievementDescription = "", state = 0 });
		}
		return aoList;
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
