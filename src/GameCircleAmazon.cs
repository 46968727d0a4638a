/*
 * Wraps the AGS client for achievements only. Init starts it with leaderboards and Whispersync
 * off. When the ready event fires, it requests the achievement list, caches the result, marks the
 * service available and sets the stored AchConfirmed flag. Event handlers are attached in OnEnable
 * and detached at application quit. Title and description lookups search the cache using the enum
 * member's name as the ID.
 */
using UnityEngine;
using System.Collections.Generic;
using LantaRa;

public class GameCircleAmazon : Singleton<GameCircleAmazon>
{
	/// <summary>
	/// PlayerPrefs key; PlayGameServicesAndroid writes the same key string, so both services set
	/// one shared stored flag.
	/// </summary>
	private const string m_ksAchConfirmed = "AchConfirmed";
	
	/// <summary>
	/// Passed to AGSClient.Init in the order leaderboards, achievements, Whispersync.
	/// </summary>
	private static bool m_bSupportsLeaderboards = false;
	private static bool m_bSupportsAchievements = true;
	private static bool m_bSupportsWhispersync = false;
	private static bool m_bIsAvailable = false;
	
	/// <summary>
	/// Replaced by the list from a successful request; until then it is empty, so both lookups
	/// return empty strings.
	/// </summary>
	private List<AGSAchievement> m_aoAchievements = new List<AGSAchievement>();
	
	void OnEnable()
	{
		AGSClient.ServiceReadyEvent += ServiceReady;
		AGSClient.ServiceNotReadyEvent += ServiceNotReady;
		AGSAchievementsClient.UpdateAchievementCompleted += UpdateAchievement;
		AGSAchievementsClient.RequestAchievementsCompleted += RequestAchievements;
	}
	
	protected override void OnApplicationQuit()
	{
		AGSClient.ServiceReadyEvent -= ServiceReady;
		AGSClient.ServiceNotReadyEvent -= ServiceNotReady;
		AGSAchievementsClient.UpdateAchievementCompleted -= UpdateAchievement;
		AGSAchievementsClient.RequestAchievementsCompleted -= RequestAchievements;
	}
	
	public void Init()
	{
		AGSClient.Init(m_bSupportsLeaderboards, m_bSupportsAchievements, m_bSupportsWhispersync);
	}
	
	/// <summary>
	/// When the service is not ready, calls Init instead of showing the overlay; a later call can
	/// show it once ServiceReady has fired.
	/// </summary>
	public void ShowAchievement()
	{
	    if (AGSClient.IsServiceReady())
		{
			AGSAchievementsClient.ShowAchievementsOverlay();
		}
		else
		{
			Init();
		}
	}

	
	/// <summary>
	/// Uses the enum member's name as the achievement ID and 100f as full progress; skipped
	/// silently when the service is not ready.
	/// </summary>
	public void SetAchievementDone(AchievementType eAchievementType)
	{
		if (AGSClient.IsServiceReady())
		{
			AGSAchievementsClient.UpdateAchievementProgress(eAchievementType.ToString(), 100f, 0);
		}
	}
	
	/// <summary>
	/// Linear search by ID; returns the first match's title, or an empty string when the list is
	/// empty or has no match.
	/// </summary>
	public string GetNameAchievement(AchievementType eType)
	{
		string sAchievementId = eType.ToString();
		
		for (int i = 0; i < m_aoAchievements.Count; ++i)
		{
			if (m_aoAchievements[i].id.Equals(sAchievementId))
			{
				return m_aoAchievements[i].title;
			}
		}	

		return string.Empty;
	}
	
	public string GetDescriptionAchievement(AchievementType eType)
	{
		string sAchievementId = eType.ToString();
		
		for (int i = 0; i < m_aoAchievements.Count; ++i)
		{
			if (m_aoAchievements[i].id.Equals(sAchievementId))
			{
				return m_aoAchievements[i].description;
			}
		}	

		return string.Empty;
	}
	
	/// <summary>
	/// Requests the achievement list on every ready event, but writes the confirmation flag only if
	/// it is not already 1.
	/// </summary>
	private void ServiceReady()
	{
		AGSAchievementsClient.RequestAchievements(0);

		if (PlayerPrefs.GetInt(m_ksAchConfirmed, 0) != 1) 
		{
			PlayerPrefs.SetInt(m_ksAchConfirmed, 1);
			PlayerPrefs.Save();
		}
		m_bIsAvailable = true;
	}
	
	private void ServiceNotReady(string error)
	{
		Debug.Log("ServiceNotReady: " + error);
	}
	
	private void RequestAchievements(AGSRequestAchievementsResponse oResponse)
	{
		if (oResponse.IsError())
		{
			RequestAchievementsFailed(oResponse.error);
		}
		else
		{
			RequestAchievementsSucceeded(oResponse.achievements);
		}
	}
	
	/// <summary>
	/// Retries at once after each failure, so requests keep repeating while they keep failing.
	/// </summary>
	private void RequestAchievementsFailed(string error)
	{
		Debug.Log("RequestAchievementsFailed: " + error);
		AGSAchievementsClient.RequestAchievements(0);
	}
	
	private void RequestAchievementsSucceeded(List<AGSAchievement> aoAchievements)
	{
		Debug.Log("RequestAchievementsSucceeded");
		m_aoAchievements = aoAchievements;
	}
	
	private void UpdateAchievement(AGSUpdateAchievementResponse oResponse)
	{
		if (oResponse.IsError())
		{
			UpdateAchievementFailed(oResponse.achievementId, oResponse.error);
		}
		else
		{
			UpdateAchievementSucceeded(oResponse.achievementId);
		}
	}
	
	private void UpdateAchievementSucceeded(string achievementId)
	{
		Debug.Log("UpdateAchievementSucceeded of achievement " + achievementId);
	}
	
	private void UpdateAchievementFailed(string achievementId, string error)
	{
		Debug.Log("UpdateAchievementFailed of achievement " + achievementId + ": " +
			error);
	}
	
	/// <summary>
	/// Becomes true on the first ServiceReady; nothing here sets it back to false.
	/// </summary>
	public bool IsGameCircleAvailable
	{
		get
		{
			return m_bIsAvailable;
		}
	}


}
