// Stand-in for the Facebook SDK for Unity (FB, FBResult, Facebook.HttpMethod, Facebook.MiniJSON);
// the real SDK is not available here. There is no sign-in service on this machine: the SDK starts
// signed out and Login answers with an error, unless a test signs a user in with FB.TestSignIn.
// While signed in, what is posted is logged, and the permissions asked for are granted.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST
	}
}

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Error { get; private set; }
	public string Text { get; private set; }
}

public sealed class FB
{
	private const string m_ksNotSignedIn = "Not signed in: login is not available (no sign-in service here)";

	private static readonly HashSet<string> s_oPermissions = new HashSet<string>();
	private static int s_iPosts;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";
	public static string AccessToken { get; private set; } = "";

	/// <summary>Test hook: signs this user in, granting the given comma-separated permissions.</summary>
	public static void TestSignIn(string userId, string grantedScope = "")
	{
		IsLoggedIn = true;
		UserId = userId;
		AccessToken = "local-token-" + userId;
		s_oPermissions.Clear();
		s_oPermissions.Add("installed");
		AddScope(grantedScope);
	}

	/// <summary>
	/// Calls onInitComplete at once and never calls onHideUnity, whereas the SDK calls it when its
	/// dialogs cover or uncover the game.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		FBResult oResult;
		if (!IsLoggedIn)
		{
			oResult = new FBResult("", "login is not available");
		}
		else
		{
			AddScope(scope);
			oResult = new FBResult(Json.Serialize(new Dictionary<string, object>
			{
				{ "is_logged_in", true }, { "user_id", UserId }, { "access_token", AccessToken }
			}));
		}
		Answer(callback, oResult);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		if (!IsLoggedIn)
		{
			Answer(callback, new FBResult("", m_ksNotSignedIn));
			return;
		}
		// The query string after '?' and formData are dropped here, unlike the Graph API, which
		// uses them; a POST only logs its path and answers the next id from Keep.
		string sPath = query.Split('?')[0];
		if (method == HttpMethod.POST)
		{
			int iId = Keep(sPath);
			Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> { { "id", iId.ToString() } })));
			return;
		}
		object oData;
		if (sPath == "/me/permissions")
		{
			// One entry listing every granted permission, as the Graph API v1 answered.
			Dictionary<string, object> oGranted = new Dictionary<string, object>();
			foreach (string sPermission in s_oPermissions)
			{
				oGranted[sPermission] = 1;
			}
			oData = new List<object> { oGranted };
		}
		else
		{
			oData = new List<object>();
		}
		Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> { { "data", oData } })));
	}

	public static void Feed(
		string toId = "",
		string link = "",
		string linkName = "",
		string linkCaption = "",
		string linkDescription = "",
		string picture = "",
		string mediaSource = "",
		string actionName = "",
		string actionLink = "",
		string reference = "",
		Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		if (!IsLoggedIn)
		{
			Answer(callback, new FBResult("", m_ksNotSignedIn));
			return;
		}
		// Posts at once without the feed dialog the SDK shows, and ignores every argument but
		// toId; post_id joins the user id and the running post count, so user 42's third post
		// gives 42_3.
		int iId = Keep("/" + (string.IsNullOrEmpty(toId) ? UserId : toId) + "/feed");
		Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> { { "post_id", UserId + "_" + iId } })));
	}

	private static void AddScope(string scope)
	{
		foreach (string sPermission in (scope ?? "").Split(','))
		{
			if (sPermission.Trim().Length > 0)
			{
				s_oPermissions.Add(sPermission.Trim());
			}
		}
	}

	private static int Keep(string sPath)
	{
		Debug.Log("FB - posted to " + sPath);
		return ++s_iPosts;
	}

	private static void Answer(FacebookDelegate callback, FBResult oResult)
	{
		if (callback != null)
		{
			callback(oResult);
		}
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>MiniJSON's API over System.Text.Json: objects become Dictionary&lt;string, object&gt;,
	/// arrays List&lt;object&gt;, integers long, other numbers double.</summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument oDoc = JsonDocument.Parse(json))
				{
					return Convert(oDoc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj);
		}

		private static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> oDict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						oDict[p.Name] = Convert(p.Value);
					}
					return oDict;
				case JsonValueKind.Array:
					List<object> oList = new List<object>();
					foreach (JsonElement i in e.EnumerateArray())
					{
						oList.Add(Convert(i));
					}
					return oList;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
					{
						return l;
					}
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
