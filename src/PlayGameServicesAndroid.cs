/*
 * Wraps Google Play Game Services: silent sign-in at Init, achievement unlocks, a single all-time
 * leaderboard and the achievement overlay. The constructor maps each AchievementType to a service
 * ID. Unlocking and the name and description lookups go through that map, and the lookups search
 * metadata fetched once the player authenticates. Handlers attach in OnEnable and detach in
 * OnDisable, and authentication results are forwarded to AchievementManager. IsAuthenticated gates
 * each public action and also starts loading the profile image until one has loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LantaRa;

public class PlayGameServicesAndroid : Singleton<PlayGameServicesAndroid>
{
	/// <summary>
	/// Leaderboard ID shared by ShowLeaderboard and ReportLeaderboard.
	/// </summary>
	private const string m_ksLeaderboardScore = "CgkIn6-Km-gMEAIQRw";
	/// <summary>
	/// Same PlayerPrefs key string as GameCircleAmazon, so both write one stored flag.
	/// </summary>
	private const string m_ksAchConfirmed = "AchConfirmed";
	
	/// <summary>
	/// Once set by the license event it is never cleared, so IsAuthenticated returns false for the
	/// rest of this object's life.
	/// </summary>
	private bool m_bLicenseCheckFailed = false;
	/// <summary>
	/// Set only by the profile image event; until then every IsAuthenticated call requests the
	/// image again.
	/// </summary>
	private bool m_bProfileImageLoaded = false;
	
	/// <summary>
	/// Stays empty until authentication succeeds, so name and description lookups return empty
	/// strings before that.
	/// </summary>
	private List<GPGAchievementMetadata> m_aoAchievementMetadata;

	/// <summary>
	/// Built once in the constructor; indexing it with a type that was never added throws
	/// KeyNotFoundException in UnlockAchievement and both lookups.
	/// </summary>
	private Dictionary<AchievementType, string> dicEnumToID;

	public PlayGameServicesAndroid() : base()
	{
		m_aoAchievementMetadata = new List<GPGAchievementMetadata>();

		Dictionary<AchievementType, string> mDic = new Dictionary<AchievementType, string>();
		
		// Dictionary.Add throws ArgumentException on a repeated key, so each AchievementType can
		// appear only once; every tier suffix (_0, _1, _2) gets its own ID.
		mDic.Add(AchievementType.STARS1					, "CgkIn6-Km-gMEAIQAQ");
		mDic.Add(AchievementType.STARS2					, "CgkIn6-Km-gMEAIQAg");
		mDic.Add(AchievementType.STARS3					, "CgkIn6-Km-gMEAIQAw");
		mDic.Add(AchievementType.WORLD1INTIME			, "CgkIn6-Km-gMEAIQBA");
		mDic.Add(AchievementType.WORLD2INTIME			, "CgkIn6-Km-gMEAIQBQ");
		mDic.Add(AchievementType.WORLD3INTIME			, "CgkIn6-Km-gMEAIQBg");
		mDic.Add(AchievementType.ONCEWEEK				, "CgkIn6-Km-gMEAIQBw");
		mDic.Add(AchievementType.ONELEVELINTIME			, "CgkIn6-Km-gMEAIQCA");
		mDic.Add(AchievementType.KILLHALFSTEPS_0		, "CgkIn6-Km-gMEAIQSA");
		mDic.Add(AchievementType.KILLSHORTSTEPS_0		, "CgkIn6-Km-gMEAIQCw");
		mDic.Add(AchievementType.KILLBIGFOOT_0			, "CgkIn6-Km-gMEAIQDg");
		mDic.Add(AchievementType.KILLHEAVYWALKERS_0		, "CgkIn6-Km-gMEAIQEQ");
		mDic.Add(AchievementType.KILLPIGDOGS_0			, "CgkIn6-Km-gMEAIQFA");
		mDic.Add(AchievementType.KILLBOARDOGS_0			, "CgkIn6-Km-gMEAIQFw");
		mDic.Add(AchievementType.KILLYAKS_0				, "CgkIn6-Km-gMEAIQGg");
		mDic.Add(AchievementType.KILLBIGYAKS_0			, "CgkIn6-Km-gMEAIQHQ");
		mDic.Add(AchievementType.KILLTINYWINGS_0		, "CgkIn6-Km-gMEAIQIA");
		mDic.Add(AchievementType.KILLANGRYBIRDS_0		, "CgkIn6-Km-gMEAIQIw");
		mDic.Add(AchievementType.KILLMOSQUITOS_0		, "CgkIn6-Km-gMEAIQJg");
		mDic.Add(AchievementType.KILLTIGERMOSQUITOS_0	, "CgkIn6-Km-gMEAIQKQ");
		mDic.Add(AchievementType.KILLIRONSHELLS_0		, "CgkIn6-Km-gMEAIQLA");
		mDic.Add(AchievementType.KILLSHELLREACTORS_0	, "CgkIn6-Km-gMEAIQLw");
		mDic.Add(AchievementType.ONLYBASICTOWER			, "CgkIn6-Km-gMEAIQMg");
		mDic.Add(AchievementType.ONLYPOWERTOWER			, "CgkIn6-Km-gMEAIQMw");
		mDic.Add(AchievementType.ONLYWAVEGENERATOR		, "CgkIn6-Km-gMEAIQNA");
		mDic.Add(AchievementType.NOSLOWTOWER			, "CgkIn6-Km-gMEAIQNQ");
		mDic.Add(AchievementType.ONLYLASERTOWER			, "CgkIn6-Km-gMEAIQNg");
		mDic.Add(AchievementType.KILLTOTENEMIESINTIME	, "CgkIn6-Km-gMEAIQNw");
		mDic.Add(AchievementType.MANYREWIND				, "CgkIn6-Km-gMEAIQOQ");
		mDic.Add(AchievementType.MANYFREEZINGPOWER		, "CgkIn6-Km-gMEAIQOg");
		mDic.Add(AchievementType.MANYGOODNIGHT			, "CgkIn6-Km-gMEAIQOw");
		mDic.Add(AchievementType.MANYLEVELUP			, "CgkIn6-Km-gMEAIQPA");
		mDic.Add(AchievementType.MANYCENTRIFUGE			, "CgkIn6-Km-gMEAIQPQ");
		mDic.Add(AchievementType.NOTOWERS				, "CgkIn6-Km-gMEAIQPg");
		mDic.Add(AchievementType.CATCHSPECIALELEMENTS	, "CgkIn6-Km-gMEAIQPw");
		mDic.Add(AchievementType.COINSBYENEMIES			, "CgkIn6-Km-gMEAIQQA");
		mDic.Add(AchievementType.ONELEVELWITHCOMBOS		, "CgkIn6-Km-gMEAIQQQ");
		mDic.Add(AchievementType.ONECOMBOWITHENEMIES	, "CgkIn6-Km-gMEAIQQg");
		mDic.Add(AchievementType.ONELEVELWITHPOINTS		, "CgkIn6-Km-gMEAIQQw");
		mDic.Add(AchievementType.FIRERAINFORENEMIES_0	, "CgkIn6-Km-gMEAIQRA");
		mDic.Add(AchievementType.KILLHALFSTEPS_1		, "CgkIn6-Km-gMEAIQCQ");
		mDic.Add(AchievementType.KILLHALFSTEPS_2		, "CgkIn6-Km-gMEAIQCg");
		mDic.Add(AchievementType.KILLSHORTSTEPS_1		, "CgkIn6-Km-gMEAIQDA");
		mDic.Add(AchievementType.KILLSHORTSTEPS_2		, "CgkIn6-Km-gMEAIQDQ");
		mDic.Add(AchievementType.KILLBIGFOOT_1			, "CgkIn6-Km-gMEAIQDw");
		mDic.Add(AchievementType.KILLBIGFOOT_2			, "CgkIn6-Km-gMEAIQEA");
		mDic.Add(AchievementType.KILLHEAVYWALKERS_1		, "CgkIn6-Km-gMEAIQEg");
		mDic.Add(AchievementType.KILLHEAVYWALKERS_2		, "CgkIn6-Km-gMEAIQEw");
		mDic.Add(AchievementType.KILLPIGDOGS_1			, "CgkIn6-Km-gMEAIQFQ");
		mDic.Add(AchievementType.KILLPIGDOGS_2			, "CgkIn6-Km-gMEAIQFg");
		mDic.Add(AchievementType.KILLBOARDOGS_1			, "CgkIn6-Km-gMEAIQGA");
		mDic.Add(AchievementType.KILLBOARDOGS_2			, "CgkIn6-Km-gMEAIQGQ");
		mDic.Add(AchievementType.KILLYAKS_1				, "CgkIn6-Km-gMEAIQGw");
		mDic.Add(AchievementType.KILLYAKS_2				, "CgkIn6-Km-gMEAIQHA");
		mDic.Add(AchievementType.KILLBIGYAKS_1			, "CgkIn6-Km-gMEAIQHg");
		mDic.Add(AchievementType.KILLBIGYAKS_2			, "CgkIn6-Km-gMEAIQHw");
		mDic.Add(AchievementType.KILLTINYWINGS_1		, "CgkIn6-Km-gMEAIQIQ");
		mDic.Add(AchievementType.KILLTINYWINGS_2		, "CgkIn6-Km-gMEAIQIg");
		mDic.Add(AchievementType.KILLANGRYBIRDS_1		, "CgkIn6-Km-gMEAIQJA");
		mDic.Add(AchievementType.KILLANGRYBIRDS_2		, "CgkIn6-Km-gMEAIQJQ");
		mDic.Add(AchievementType.KILLMOSQUITOS_1		, "CgkIn6-Km-gMEAIQJw");
		mDic.Add(AchievementType.KILLMOSQUITOS_2		, "CgkIn6-Km-gMEAIQKA");
		mDic.Add(AchievementType.KILLTIGERMOSQUITOS_1	, "CgkIn6-Km-gMEAIQKg");
		mDic.Add(AchievementType.KILLTIGERMOSQUITOS_2	, "CgkIn6-Km-gMEAIQKw");
		mDic.Add(AchievementType.KILLIRONSHELLS_1		, "CgkIn6-Km-gMEAIQLQ");
		mDic.Add(AchievementType.KILLIRONSHELLS_2		, "CgkIn6-Km-gMEAIQLg");
		mDic.Add(AchievementType.KILLSHELLREACTORS_1	, "CgkIn6-Km-gMEAIQMA");
		mDic.Add(AchievementType.KILLSHELLREACTORS_2	, "CgkIn6-Km-gMEAIQMQ");
		mDic.Add(AchievementType.FIRERAINFORENEMIES_1	, "CgkIn6-Km-gMEAIQRQ");
		mDic.Add(AchievementType.SKIPALLWAVES			, "CgkIn6-Km-gMEAIQRg");
		
		dicEnumToID = mDic;
	}
	
	/// <summary>
	/// Subscribes to the authentication, profile image, license, data reload and unlock events;
	/// their handlers update the flags and metadata used below.
	/// </summary>
	private void OnEnable()
	{
		//Listen for event when player authenticated on Play Games Services
        GPGManager.authenticationSucceededEvent += OnPlayerAuthenticated;
		//Listen for event when authentication on Play Games Services fails
        GPGManager.authenticationFailedEvent += OnPlayerFailedToAuthenticate;
		//Listen for event when profile image loaded
		GPGManager.profileImageLoadedAtPathEvent += OnProfileImageLoaded;
		//Listen for event when license check failed
        GPGManager.licenseCheckFailedEvent += OnLicenseCheckFailed;

        GPGManager.reloadDataForKeyFailedEvent += OnReloadDataFailed;
        GPGManager.reloadDataForKeySucceededEvent += OnReloadDataSuccess;
        
		GPGManager.unlockAchievementSucceededEvent += OnUnlockAchievementSuccess;
		GPGManager.unlockAchievementFailedEvent += OnUnlockAchievementFailed;
	}

	protected override void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= OnPlayerAuthenticated;
		GPGManager.authenticationFailedEvent -= OnPlayerFailedToAuthenticate;
		GPGManager.profileImageLoadedAtPathEvent -= OnProfileImageLoaded;
		GPGManager.licenseCheckFailedEvent -= OnLicenseCheckFailed;
		
		 GPGManager.reloadDataForKeyFailedEvent -= OnReloadDataFailed;
         GPGManager.reloadDataForKeySucceededEvent -= OnReloadDataSuccess;
        
		GPGManager.unlockAchievementSucceededEvent -= OnUnlockAchievementSuccess;
		GPGManager.unlockAchievementFailedEvent -= OnUnlockAchievementFailed;
	}
	
	/// <summary>
	/// Keeps this object across scene loads and turns off plugin debug logging. It then tries
	/// sign-in without UI, and the result arrives through the authentication events.
	/// </summary>
	public void Init()
	{
		DontDestroyOnLoad(this.gameObject);
		
		PlayGameServices.enableDebugLog(false);
		
		PlayGameServices.attemptSilentAuthentication();
	}
	
	/// <summary>
	/// Interactive sign-in, as opposed to the silent attempt made in Init.
	/// </summary>
	public void Authenticate()
	{
		PlayGameServices.authenticate();
	}
	
	public void ShowAchievement()
	{
		if (IsAuthenticated())
		{
			PlayGameServices.showAchievements();
		}
	}
	
	public void ShowLeaderboard()
	{
		if (IsAuthenticated())
		{
			PlayGameServices.showLeaderboard(m_ksLeaderboardScore, GPGLeaderboardTimeScope.AllTime);
		}
	}
	
	/// <summary>
	/// Drops the score without notice when IsAuthenticated is false.
	/// </summary>
	public void ReportLeaderboard(int iScore)
	{
		if (IsAuthenticated())
		{
			PlayGameServices.submitScore(m_ksLeaderboardScore, iScore);
		}
	}
	
	/// <summary>
	/// Converts the enum to its service ID through the constructor's map before unlocking.
	/// </summary>
	public void UnlockAchievement(AchievementType eAchievement)
	{
		if (IsAuthenticated())
		{
			PlayGameServices.unlockAchievement(dicEnumToID[eAchievement], true);
		}
	}
	
	private void OnUnlockAchievementSuccess(string sAchId,bool bIsNew){
		Debug.Log("Unlock achievement " + sAchId + " has been reported");
	}

	private void OnUnlockAchievementFailed(string sAchId,string sError){
		Debug.Log("Error on reporting unlock achievement " + sAchId);
	}

	/// <summary>
	/// Notifies AchievementManager first, then replaces the metadata with the full list, then sets
	/// the shared confirmation flag if it is not already 1.
	/// </summary>
	private void OnPlayerAuthenticated(string sParam)
	{
		Debug.Log("Player authenticated on Play Game Services");
		
		AchievementManager.AuthenticationPassed();	
	
		m_aoAchievementMetadata = PlayGameServices.getAllAchievementMetadata();

		if (PlayerPrefs.GetInt(m_ksAchConfirmed, 0) != 1) 
		{
			PlayerPrefs.SetInt(m_ksAchConfirmed, 1);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Maps the enum to its ID, then searches the metadata linearly; returns an empty string before
	/// authentication or when no entry matches.
	/// </summary>
	public string GetNameAchievement(AchievementType eType)
	{
		string sAchievementId = dicEnumToID[eType];

		for (int i = 0; i < m_aoAchievementMetadata.Count; ++i)
		{
			if (m_aoAchievementMetadata[i].achievementId.Equals(sAchievementId))
			{
				return m_aoAchievementMetadata[i].name;
			}
		}	

		return string.Empty;
	}
	
	/// <summary>
	/// Same search as GetNameAchievement, returning the description field instead.
	/// </summary>
	public string GetDescriptionAchievement(AchievementType eType)
	{
		string sAchievementId = dicEnumToID[eType];
		
		for (int i = 0; i < m_aoAchievementMetadata.Count; ++i)
		{
			if (m_aoAchievementMetadata[i].achievementId.Equals(sAchievementId))
			{
				return m_aoAchievementMetadata[i].achievementDescription;
			}
		}	

		return string.Empty;
	}
	
	/// <summary>
	/// Logs the error and forwards the failure to AchievementManager; no retry is made here.
	/// </summary>
	private void OnPlayerFailedToAuthenticate(string sError)
	{
		Debug.Log("Error of player authentication on Play Game Services - " + sError);
		
		AchievementManager.AuthenticationFailed();			
	}
	
	 private void OnLicenseCheckFailed(){
		Debug.Log("License Check Failed");

		m_bLicenseCheckFailed = true;
	}
	
	private void OnProfileImageLoaded(string sPath){
		Debug.Log("Profile Image Loaded");
		
		m_bProfileImageLoaded = true;
	}

	private void OnReloadDataSuccess(string sParam)
	{
	}
	
	/// <summary>
	/// Answers a failed data reload by starting interactive authentication.
	/// </summary>
	private void OnReloadDataFailed(string sError)
	{
		Debug.Log("Reload Data Failed");
		
		Authenticate();
	}
	
	/// <summary>
	/// Returns false when signed out or after a license failure, and true otherwise. While no
	/// profile image has loaded, each true result also requests the local player's avatar, if it
	/// has a URL.
	/// </summary>
	public bool IsAuthenticated()
	{
		if(PlayGameServices.isSignedIn() == false ||
		   m_bLicenseCheckFailed)
		{
			return false;
		}
		
		if (m_bProfileImageLoaded == false) 
		{
			GPGPlayerInfo localPlayerInfo = PlayGameServices.getLocalPlayerInfo();

			if(localPlayerInfo.avatarUrl != null)
			{
				PlayGameServices.loadProfileImageForUri(localPlayerInfo.avatarUrl);
			}
		}
		return true;
	}
}
