// Stand-in for the Amazon GameCircle plugin for Unity (AGSClient, AGSAchievementsClient, response
// types, and the Whispersync bases AGSSyncable/AGSSyncableElement/AGSSyncableList with the
// AmazonJavaWrapper they talk through); the real plugin is not available here.
// There is no GameCircle service on this machine: Init reports ServiceNotReadyEvent and every request
// answers with an error. There is no Java VM either: AmazonJavaWrapper keeps the values it is given
// in memory, so what is set or added can be read back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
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
/// Talks to a Whispersync Java object. With no Java VM, the "object" is kept here: "set" stores a
/// value and the as*/getValue calls read it back, "add"/"contains"/"getValues" work on a list of
/// items, and a syncable fetched by name ("getStringSet", key) is a child kept under that name.
/// </summary>
public class AmazonJavaWrapper : IDisposable
{
	private sealed class JavaValues
	{
		public object Value;
		public readonly List<object> Items = new List<object>();
		public readonly Dictionary<string, AndroidJavaObject> Children = new Dictionary<string, AndroidJavaObject>();
	}

	// The AndroidJavaObjects handed out by wrappers, with the values they stand for.
	private static readonly ConditionalWeakTable<AndroidJavaObject, JavaValues> s_oObjects = new ConditionalWeakTable<AndroidJavaObject, JavaValues>();

	private readonly JavaValues m_oValues;

	public AmazonJavaWrapper()
	{
		m_oValues = new JavaValues();
	}

	public AmazonJavaWrapper(AndroidJavaObject o)
	{
		m_oValues = o == null ? new JavaValues() : s_oObjects.GetValue(o, k => new JavaValues());
	}

	public void Dispose()
	{
	}

	public void Call(string method, params object[] args)
	{
		switch (method)
		{
			case "set":
				m_oValues.Value = args[0];
				break;
			case "add":
				m_oValues.Items.Add(args[0]);
				break;
			default:
				Debug.LogWarning("AmazonJavaWrapper - no Java method " + method + " here");
				break;
		}
	}

	public T Call<T>(string method, params object[] args)
	{
		switch (method)
		{
			case "isSet":
				return (T)(object)(m_oValues.Value != null || m_oValues.Items.Count > 0);
			case "contains":
				return (T)(object)m_oValues.Items.Contains(args[0]);
			case "getValue":
			case "asLong":
			case "asDouble":
			case "asInt":
			case "asString":
				return m_oValues.Value == null ? default(T) : (T)System.Convert.ChangeType(m_oValues.Value, typeof(T), CultureInfo.InvariantCulture);
			case "getValues":
				if (typeof(T) == typeof(AndroidJavaObject[]))
				{
					AndroidJavaObject[] aoElements = new AndroidJavaObject[m_oValues.Items.Count];
					for (int i = 0; i < aoElements.Length; i++)
					{
						aoElements[i] = NewJavaObject(new JavaValues { Value = m_oValues.Items[i] });
					}
					return (T)(object)aoElements;
				}
				// A Java collection to walk with an iterator cannot be made without a Java VM.
				return default(T);
		}
		if (typeof(T) == typeof(AndroidJavaObject))
		{
			string sName = method + (args.Length > 0 ? ":" + args[0] : "");
			AndroidJavaObject oChild;
			if (!m_oValues.Children.TryGetValue(sName, out oChild))
			{
				oChild = NewJavaObject(new JavaValues());
				m_oValues.Children[sName] = oChild;
			}
			return (T)(object)oChild;
		}
		Debug.LogWarning("AmazonJavaWrapper - no Java method " + method + " here");
		return default(T);
	}

	internal static AndroidJavaObject NewJavaObject(object oValues)
	{
		AndroidJavaObject oObject = new AndroidJavaObject("java.lang.Object");
		if (oValues is JavaValues)
		{
			s_oObjects.Add(oObject, (JavaValues)oValues);
		}
		return oObject;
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

	/// <summary>The metadata map passed along with a value; nothing reads it back here.</summary>
	protected AndroidJavaObject DictionaryToAndroidHashMap(Dictionary<string, string> dictionary)
	{
		return AmazonJavaWrapper.NewJavaObject(null);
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
