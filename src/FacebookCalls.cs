/*
 * Shares game progress on Facebook: earned achievements, newly obtained towers and finished worlds
 * as Graph API action posts, and level scores as feed posts. Each of the three publish calls
 * stores its subject in static fields and raises exactly one request flag. It then asks the Graph
 * API for the player's permissions. FBPermissionResponse dispatches to the matching internal
 * publisher only when publish_actions is granted, and each publisher clears its own flag. Because
 * this state is static and shared, a second publish call made before the permission response
 * arrives replaces the pending one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FacebookCalls
{
	
	public FacebookCalls()
	{
	}

	#region URLs
	/// <summary>
	/// Graph API paths: the first three are the action endpoints the internal publishers post to;
	/// the last is read by every publish request to check permissions before posting.
	/// </summary>
	private static string sk_sEarnFBApi = "/me/sleepattack:earn";
	private static string sk_sGotFBApi = "/me/sleepattack:got";
	private static string sk_sCompletedFBApi = "/me/sleepattack:complete";
	private static string sk_sPermissionFBApi = "/me/permissions";

	//Achievement information
	private static string sk_sAchievementPublishURL = "http://www.game-studio.example/sleepattack/app/fb/Achievement.php?";
	/// <summary>
	/// Query-string pieces appended to the achievement page URL; the name key follows the "?"
	/// directly, so the description key carries its own leading "&amp;".
	/// </summary>
	private static string sk_sAchievementName = "name=";
	private static string sk_sAchievementDescription = "&desc=";
	
	//Tower information
	private static string sk_sTowerPublishURL = "http://www.game-studio.example/sleepattack/app/fb/Tower.php?";
	/// <summary>
	/// Tower page query pieces, in the order name then ID.
	/// </summary>
	private static string sk_sTowerName = "name=";
	private static string sk_sTowerID = "&ID=";
	
	//World information
	private static string sk_sWorldPublishURL = "http://www.game-studio.example/sleepattack/app/fb/World.php?";
	private static string sk_sWorldName = "name=";
	
	#endregion
	
	#region Internal Control
	/// <summary>
	/// After any public publish call, at most one of these flags is true; FBPermissionResponse
	/// tests them in the order achievement, tower, world.
	/// </summary>
	private static bool s_bRequestAchievementPublish;
	private static bool s_bRequestNewTowerPublish;
	private static bool s_bRequestWorldFinishedPublish;
	
	/// <summary>
	/// Subject of the pending publish, stored by the public call and read only when the permission
	/// response arrives.
	/// </summary>
	private static AchievementType s_eAchievementType;
	private static TowerXMLManager.eTowerType s_eTowerType;
	private static string s_sWorldName = string.Empty;
	
	//Puntuation information
	private static int s_iLevel;
	private static int s_iWorld;
	private static string s_sScore = string.Empty;
	#endregion
	
	/// <summary>
	/// Does nothing unless already logged in, so no request is queued while logged out. Clears the
	/// other two flags so the permission response publishes only this achievement.
	/// </summary>
	public static void PublishAchievement(AchievementType eAchievementType)
	{
		if(FB.IsLoggedIn == true)
		{
			s_eAchievementType = eAchievementType;
			s_bRequestAchievementPublish = true;
			s_bRequestNewTowerPublish = false;
			s_bRequestWorldFinishedPublish = false;
		
			
			FB.API(sk_sPermissionFBApi , HttpMethod.GET, FBPermissionResponse);
			
		}
	}
	
	/// <summary>
	/// Same flow as PublishAchievement: record the tower, raise only the tower flag, then check
	/// permissions.
	/// </summary>
	public static void PublishTower(TowerXMLManager.eTowerType eTower)
	{
		if(FB.IsLoggedIn == true)
		{
			s_eTowerType = eTower;
			s_bRequestNewTowerPublish = true;
			s_bRequestAchievementPublish = false;
			s_bRequestWorldFinishedPublish = false;
			FB.API(sk_sPermissionFBApi , HttpMethod.GET, FBPermissionResponse);
		}
	}
	
	/// <summary>
	/// Same flow for a finished world; an empty name passes here but is dropped later by
	/// InternalPublishWorldFinished.
	/// </summary>
	public static void PublishWorldFinished(string sWorldName)
	{
		if(FB.IsLoggedIn == true)
		{
			s_bRequestNewTowerPublish = false;
			s_bRequestAchievementPublish = false;
			s_bRequestWorldFinishedPublish = true;
			
			s_sWorldName = sWorldName;
			FB.API(sk_sPermissionFBApi , HttpMethod.GET, FBPermissionResponse);
		}
	}
	
	/// <summary>
	/// When logged out, asks for login with both permissions and posts only if
	/// LoginCallbackAndPostScore sees a successful login.
	/// </summary>
	public static void PostLevelScore(int iLevel, int iWorld, string sScore)
	{
		s_iLevel = iLevel;
		s_iWorld = iWorld;
		s_sScore = sScore;
		if(FB.IsLoggedIn == true)
		{
			InternalPostScore();
		}
		else
		{
			FB.Login("user_games_activity, publish_actions", LoginCallbackAndPostScore);
		}
	}
	
	/// <summary>
	/// Three outcomes: an error is logged, no error but still logged out is treated as a cancel and
	/// logged, and otherwise the stored score is posted.
	/// </summary>
	private static void LoginCallbackAndPostScore(FBResult result)
	{
		if (result.Error != null)
		{
			Debug.Log	("Error Response:\n" + result.Error);
		}
		else if (!FB.IsLoggedIn)
		{
			Debug.Log("Login cancelled by Player");
		}
		else
		{
			InternalPostScore();
		}
	}
	
	/// <summary>
	/// Fills the localized template: [1] score, [2] level, [3] world. Example: "[1] pts on level
	/// [2] of world [3]" with score "1500", level 4, world 2 gives "1500 pts on level 4 of world
	/// 2".
	/// </summary>
	private static void InternalPostScore()
	{
		string sFeed = Language.Get("SHARE_SCORE", GameManager.sk_sSOCIAL_SHEET);
		sFeed = sFeed.Replace("[1]", s_sScore);
		sFeed = sFeed.Replace("[2]", s_iLevel + "");
		sFeed = sFeed.Replace("[3]", s_iWorld + "");
		
		// Posts to the player's own feed, with the filled text as the link description and a fixed
		// link and picture.
		FB.Feed(			
			toId: FB.UserId,
			link: @"http://www.game-studio.example",
			linkName: string.Empty,
			linkCaption: string.Empty,
			linkDescription: sFeed,
			picture: @"http://www.game-studio.example/sleepattack/app/fb/img/FB_finish_level.png",
			mediaSource: string.Empty,
			actionName: string.Empty,
			actionLink: string.Empty,
			reference: string.Empty,
			properties: null, callback: FBApiCallback);
	}
	
	/// <summary>
	/// Expects a "data" list whose first entry maps permission names to values, and publishes only
	/// when publish_actions prints as "1". Otherwise the flag stays raised, but nothing is sent
	/// until a later publish call resets the flags.
	/// </summary>
	private static void FBPermissionResponse(FBResult response)
	{
		var result = Json.Deserialize(response.Text) as Dictionary<string, object>;  
		var data = result["data"] as List<object>;  
		if (data != null)  
		{  
			var permissionsMap = data[0] as Dictionary<string,object>;  
			var publish_actions = permissionsMap["publish_actions"].ToString();  
			if (publish_actions == "1")  
			{  
				if (s_bRequestAchievementPublish)
				{
					InternalPublishAchievement();
				}
				else if (s_bRequestNewTowerPublish)
				{
					InternalPublishNewTower();
				}
				else if (s_bRequestWorldFinishedPublish)
				{
					InternalPublishWorldFinished();
				}
			}  
		} // if (data != null)
	}
	
	/// <summary>
	/// Clears its flag before anything else; an empty world name sends nothing.
	/// </summary>
	private static void InternalPublishWorldFinished()
	{
		s_bRequestWorldFinishedPublish = false;
		
		if (s_sWorldName != string.Empty)
		{
			Dictionary<string, string> query = new Dictionary<string, string>();
			// Example: world name "Dream Land" is escaped to "Dream%20Land", giving
			// ".../World.php?name=Dream%20Land".
			query["world"] = sk_sWorldPublishURL + sk_sWorldName + System.Uri.EscapeDataString(s_sWorldName);
			query["access_token"] = FB.AccessToken;
			
			FB.API (sk_sCompletedFBApi, HttpMethod.POST, FBApiCallback, query);
		}
	}
	
	/// <summary>
	/// Name and description come from PlayGameServicesAndroid metadata, which is empty before that
	/// service authenticates; either one empty means nothing is posted.
	/// </summary>
	private static void InternalPublishAchievement()
	{
		s_bRequestAchievementPublish = false;
		
		string sName = string.Empty;
		string sDescription = string.Empty;
		
		sName = 	PlayGameServicesAndroid.Instance.GetNameAchievement(s_eAchievementType);
		sDescription = PlayGameServicesAndroid.Instance.GetDescriptionAchievement(s_eAchievementType);

		if (sName != string.Empty &&
			sDescription != string.Empty)
		{

			Dictionary<string, string> query = new Dictionary<string, string>();
			// Gives ".../Achievement.php?name=<name>&desc=<description>", both escaped for the URL.
			query["achievement"] = sk_sAchievementPublishURL + sk_sAchievementName + System.Uri.EscapeDataString(sName) + sk_sAchievementDescription + System.Uri.EscapeDataString(sDescription);
			query["access_token"] = FB.AccessToken;
		
			FB.API (sk_sEarnFBApi, HttpMethod.POST, FBApiCallback, query);
		}
	}
	
	/// <summary>
	/// The ID is the enum member's name, while the display name is looked up by the enum's integer
	/// value.
	/// </summary>
	private static void InternalPublishNewTower()
	{
		s_bRequestNewTowerPublish = false;
		
		string sName = string.Empty;
		string sID = s_eTowerType.ToString();
		
		sName = TowerXMLManager.Instance.GetName((int)s_eTowerType);
		
		if (sName != string.Empty &&
			sID != string.Empty)
		{
			Dictionary<string, string> query = new Dictionary<string, string>();
		
			// For eTowerType.STOP the query ends "&ID=STOP", and only the name part is escaped.
			query["tower"] = sk_sTowerPublishURL + sk_sTowerName + System.Uri.EscapeDataString(sName) + sk_sTowerID + sID;
			query["access_token"] = FB.AccessToken;
			
			Debug.Log("Tower URL = " + query["tower"]);
			FB.API (sk_sGotFBApi, HttpMethod.POST, FBApiCallback, query);
		}
	}

	/// <summary>
	/// Shared result handler for the feed post and all three action posts; on success it records an
	/// Adjust event before logging the response text.
	/// </summary>
	private static void FBApiCallback(FBResult result)    
	{
		if (result.Error != null)
		{
    		Debug.Log("Error Response: " + result.Error + " Text = " + result.Text);
		}
		else
		{
			Adjust.trackEvent("i1pwk6");
			Debug.Log("Success Response:\n" + result.Text);
		}
	}
}
