// Stand-in for the Amazon GameCircle plugin for Unity (AGSClient, AGSAchievementsClient, response
// types, and the Whispersync bases AGSSyncable/AGSSyncableElement/AGSSyncableList with the
// AmazonJavaWrapper they talk through); the real plugin is not available here.
// There is no GameCircle service on this machine: Init reports ServiceNotReadyEvent and every request
// answers with an error. There is no Java VM either: AmazonJavaWrapper's calls answer the default
// value.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AGSAchievement
{
	public string id;
	public string title;
	public string description;
}

public class AGSRequestResponse
{
	public string error = "";
	public int userData;

	public bool IsError()
	{
		return !string.IsNullOrEmpty(error);
	}
}

public class AGSRequestAchievementsResponse : AGSRequestResponse
{
	public List<AGSAchievement> achievements = new List<AGSAchievement>();
}

public class AGSUpdateAchievementResponse : AGSRequestResponse
{
	public string achievementId;
}

// Some events are declared for the game's handlers only: no service here ever raises them.
#pragma warning disable CS0067
public class AGSClient
{
	internal const string m_ksNotReady = "GameCircle service is not available on this device";

	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		if (ServiceNotReadyEvent != null)
		{
			ServiceNotReadyEvent(m_ksNotReady);
		}
	}

	public static bool IsServiceReady()
	{
		return false;
	}
}

public class AGSAchievementsClient
{
	public static event Action<AGSUpdateAchievementResponse> UpdateAchievementCompleted;
	public static event Action<AGSRequestAchievementsResponse> RequestAchievementsCompleted;

	public static void UpdateAchievementProgress(string achievementId, float progress, int userData = 0)
	{
		if (UpdateAchievementCompleted != null)
		{
			UpdateAchievementCompleted(new AGSUpdateAchievementResponse { achievementId = achievementId, error = AGSClient.m_ksNotReady, userData = userData });
		}
	}

	public static void RequestAchievements(int userData = 0)
	{
		if (RequestAchievementsCompleted != null)
		{
			RequestAchievementsCompleted(new AGSRequestAchievementsResponse { error = AGSClient.m_ksNotReady, userData = userData });
		}
	}

	public static void ShowAchievementsOverlay()
	{
		Debug.Log("GameCircle - the achievements overlay is not available: " + AGSClient.m_ksNotReady);
	}
}

/// <summary>
/// Talks to a Whispersync Java object. There is no Java VM (and nothing in the game syncs): a call
/// does nothing and answers the default value of its return type, as AndroidJavaObject does.
/// </summary>
public class AmazonJavaWrapper : IDisposable
{
	public AmazonJavaWrapper()
	{
	}

	public AmazonJavaWrapper(AndroidJavaObject o)
	{
	}

	public void Dispose()
	{
	}

	public void Call(string method, params object[] args)
	{
	}

	public T Call<T>(string method, params object[] args)
	{
		return default(T);
	}
}

public class AGSSyncable : IDisposable
{
	protected enum SyncableMethod
	{
		getStringSet
	}

	protected AmazonJavaWrapper javaObject;

	public AGSSyncable(AmazonJavaWrapper javaObject)
	{
		this.javaObject = javaObject;
	}

	public AGSSyncable(AndroidJavaObject javaObject)
	{
		this.javaObject = new AmazonJavaWrapper(javaObject);
	}

	public void Dispose()
	{
		javaObject.Dispose();
	}

	/// <summary>The metadata map passed along with a value; there is no Java map to make here.</summary>
	protected AndroidJavaObject DictionaryToAndroidHashMap(Dictionary<string, string> dictionary)
	{
		return null;
	}

	protected T GetAGSSyncable<T>(SyncableMethod method, string key)
	{
		AndroidJavaObject oObject = key != null ? javaObject.Call<AndroidJavaObject>(method.ToString(), key) : javaObject.Call<AndroidJavaObject>(method.ToString());
		if (oObject == null)
		{
			return default(T);
		}
		return (T)Activator.CreateInstance(typeof(T), new object[] { oObject });
	}
}

public class AGSSyncableElement : AGSSyncable
{
	public AGSSyncableElement(AmazonJavaWrapper javaObject) : base(javaObject)
	{
	}

	public AGSSyncableElement(AndroidJavaObject javaObject) : base(javaObject)
	{
	}
}

public class AGSSyncableList : AGSSyncable
{
	public AGSSyncableList(AmazonJavaWrapper javaObject) : base(javaObject)
	{
	}

	public AGSSyncableList(AndroidJavaObject javaObject) : base(javaObject)
	{
	}
}
