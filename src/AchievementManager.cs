using UnityEngine;
using LantaRa;

public class AchievementManager
{
	private const string m_ksConnecting   			= "ADV_CONNECTING";
	private const string m_ksOops         			= "ADV_OPS";
	private const string m_ksErrorProcess 			= "ADV_ERROR_PROCESS";
	private const string m_ksBlank		  			= "ADV_BLANK";
	private static bool  m_bExplicitAchievementAuthentication 	= false;
	private static bool  m_bExplicitLeaderboardAuthentication 	= false;
	
	static string mk_Achievement 			= "Achievement_";
	
	public static void Init()
	{
#if UNITY_IPHONE
#elif UNITY_ANDROID
		AchievementAndroid.Init();
#elif UNITY_STANDALONE //PC version in Unity Editor and Native Context in build PC
#else
#endif
	}
		
	public static void ShowAchievement()
	{
#if UNITY_IPHONE 
#elif UNITY_ANDROID
		if(IsAuthenticated()) AchievementAndroid.ShowAchievement();
		else
		{
			m_bExplicitAchievementAuthentication = true;
			AchievementAndroid.Authenticate();
		}
#elif UNITY_STANDALONE
		Debug.Log("AchievementManager _ ShowAchievement using PC");
#else
#endif
	}

	public static void ShowLeaderboard()
	{
#if UNITY_IPHONE
#elif UNITY_ANDROID
		
		if(IsAuthenticated()) AchievementAndroid.ShowLeaderboard();
		else
		{
			m_bExplicitLeaderboardAuthentication = true;
			AchievementAndroid.Authenticate();
		}		
		
#elif UNITY_STANDALONE 
		Debug.Log("AchievementManager _ ShowLeaderboard using PC");
#else
#endif
	}
	
	public static bool SetAchievementDone(AchievementType eAchievementType)
	{
		
		Debug.Log("SetAchievementDone called: " + eAchievementType.ToString());
		if(IsAchievementDone(eAchievementType) == false)
		{
		
			Debug.Log("2 SetAchievementDone called: " + eAchievementType.ToString());

#if UNITY_IPHONE
#elif UNITY_ANDROID		
			int iAchievement = (int)eAchievementType;
			PlayerPrefs.SetInt(mk_Achievement + iAchievement, 1);
			PlayerPrefs.Save();
			
			FacebookCalls.PublishAchievement(eAchievementType);
			AchievementAndroid.SetAchievementDone(eAchievementType);
			
			Singleton<Twitter>.Instance.TweetAchievement(eAchievementType);
			
			return true;
#elif UNITY_STANDALONE 
			Debug.Log("AchievementManager _ SetAchievementDone using PC");
#else
#endif
		}
		
		return false;
	}
	
	public static bool IsAchievementDone(AchievementType eAchievementType)
	{
		int iAchievement = (int)eAchievementType;
		return PlayerPrefs.GetInt(mk_Achievement + iAchievement, 0) == 1;
	}

    	
	public static bool IsAuthenticated()
	{
#if UNITY_IPHONE
		return false;
#elif UNITY_ANDROID
		return AchievementAndroid.IsAuthenticated();
#elif UNITY_STANDALONE
		Debug.Log("AchievementManager _ IsAuthenticated using PC");
		return false;
#else
		return false;
#endif
	}
	
	public static void ReportScoreOnLeaderboard(int iScore)
	{
#if UNITY_IPHONE
#elif UNITY_ANDROID
		AchievementAndroid.ReportLeaderboardScore(iScore);
#elif UNITY_STANDALONE 
		Debug.Log("AchievementManager _ ReportScoreOnLeaderboard using PC");
#else
#endif
	}
		
	public static void AuthenticationFailed()
	{
#if UNITY_IPHONE
#elif UNITY_ANDROID
		if(m_bExplicitAchievementAuthentication)
		{
			GameObject oCommon = GameObject.Find("SGUI_Common");
			AdviceManager oAdviceManager = oCommon != null ? oCommon.GetComponent<AdviceManager>() : null;	
			if(oAdviceManager == null)
			{
				Debug.LogError("AchievementManager: could not find AdviceManager");
				m_bExplicitAchievementAuthentication = false;
				m_bExplicitLeaderboardAuthentication = false;
				return;
			}
			
			oAdviceManager.DiscardAdvice();
			oAdviceManager.ShowAdviceConfirm(Language.Get(m_ksOops, GameManager.sk_sTUTADV_SHEET),
												Language.Get(m_ksErrorProcess, GameManager.sk_sTUTADV_SHEET),
												new AdviceManager.AdviceEvent(oAdviceManager.DiscardAdvice));
		}
		
		m_bExplicitAchievementAuthentication = false;
		
		
		if(m_bExplicitLeaderboardAuthentication)
		{
			GameObject oCommon = GameObject.Find("SGUI_Common");
			AdviceManager oAdviceManager = oCommon != null ? oCommon.GetComponent<AdviceManager>() : null;	
			if(oAdviceManager == null)
			{
				Debug.LogError("AchievementManager: could not find AdviceManager");
				m_bExplicitAchievementAuthentication = false;
				m_bExplicitLeaderboardAuthentication = false;
				return;
			}
			
			oAdviceManager.DiscardAdvice();
			oAdviceManager.ShowAdviceConfirm(Language.Get(m_ksOops, GameManager.sk_sTUTADV_SHEET),
												Language.Get(m_ksErrorProcess, GameManager.sk_sTUTADV_SHEET),
												new AdviceManager.AdviceEvent(oAdviceManager.DiscardAdvice));
		}
		
		m_bExplicitLeaderboardAuthentication = false;
		
		
#elif UNITY_STANDALONE 
		Debug.Log("AchievementManager _ AuthenticationFailed using PC");
#else
#endif


	}
	
	public static void AuthenticationPassed()
	{
#if UNITY_IPHONE
#elif UNITY_ANDROID
		if(m_bExplicitAchievementAuthentication)
			AchievementAndroid.ShowAchievement();
		
		if(m_bExplicitLeaderboardAuthentication)
			AchievementAndroid.ShowLeaderboard();
			
		m_bExplicitLeaderboardAuthentication = false;
		m_bExplicitAchievementAuthentication = false;
		
#elif UNITY_STANDALONE 
		Debug.Log("AchievementManager _ AuthenticationPassed using PC");
#else
#endif
	}
	
	public static void ShowAchievementsConnecting()
	{
#if UNITY_IPHONE
#elif UNITY_ANDROID
		GameObject oCommon = GameObject.Find("SGUI_Common");
		AdviceManager oAdviceManager = oCommon != null ? oCommon.GetComponent<AdviceManager>() : null;	
		if(oAdviceManager == null)
		{
			Debug.LogError("AchievementManager: could not find AdviceManager");
			return;
		}
		
		oAdviceManager.DiscardAdvice();
		oAdviceManager.ShowAdviceWait(Language.Get(m_ksBlank, GameManager.sk_sTUTADV_SHEET),
											Language.Get(m_ksConnecting, GameManager.sk_sTUTADV_SHEET));	
#elif UNITY_STANDALONE 
		Debug.Log("AchievementManager _ ShowAchievementsConnecting using PC");
#else
#endif
	}
}
