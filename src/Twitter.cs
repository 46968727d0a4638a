/*
 * Front-end singleton for Twitter sharing that delegates to a TwitterBase implementation, which
 * Start creates by adding a TwitterAndroidOS component. The implementation field is null until
 * Start runs, so public calls depend on it. Tweets are built from localized templates, and each
 * composer or post call records an Adjust event first.
 */
using UnityEngine;
using LantaRa;

public class Twitter : Singleton<Twitter>
{
	private TwitterBase m_oTwitterImplementation;
	
	private const string mk_ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
	private const string mk_ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
		
		m_oTwitterImplementation = gameObject.AddComponent<TwitterAndroidOS>();
		
		m_oTwitterImplementation.Init(mk_ConsumerKey, mk_ConsumerSecret);
	}

	void Update()
	{
		
	}

	public void Login()
	{
		m_oTwitterImplementation.Login();
	}
	
	public bool IsLogged()
	{
		return m_oTwitterImplementation.IsLoggedIn();
	}
	
	public void ShowTweetComposer(string sText)
	{
		Adjust.trackEvent("kjcntw");
		m_oTwitterImplementation.ShowTweetComposer(sText);
	}

	public void TweetAchievement(AchievementType eAchievementType)
	{
		string sName = string.Empty;
		string sTweet = string.Empty;

		// The name comes from Play Games metadata and is empty before authentication, so [1] is
		// then replaced by empty text.
		sName = 	PlayGameServicesAndroid.Instance.GetNameAchievement(eAchievementType);
		
		// Random.value lies in [0, 1], so each of the two templates is chosen about half the time.
		if (Random.value < 0.5f)
		{
			sTweet = Language.Get("SHARE_ACHIEVEMENT", GameManager.sk_sSOCIAL_SHEET);	
		}
		else
		{
			sTweet = Language.Get("SHARE_ACHIEVEMENT_2", GameManager.sk_sSOCIAL_SHEET);	
		}
		sTweet = sTweet.Replace("[1]", sName);

		Adjust.trackEvent("kjcntw");
		m_oTwitterImplementation.PostTweet(sTweet);
	}
	
	/// <summary>
	/// STOP gets the ice-tower text, and every other tower type gets the laser-tower text.
	/// </summary>
	public void TweetTower(TowerXMLManager.eTowerType eTowerType)
	{
		string sTweet = string.Empty;
		
		if (eTowerType == TowerXMLManager.eTowerType.STOP)
		{
			sTweet = Language.Get("SHARE_TOW_ICE", GameManager.sk_sSOCIAL_SHEET);	
		}
		else
		{
			sTweet = Language.Get("SHARE_TOW_LASER", GameManager.sk_sSOCIAL_SHEET);	
		}
		
		Adjust.trackEvent("kjcntw");
		m_oTwitterImplementation.PostTweet(sTweet);
	}
}
