/*
 * Android TwitterBase implementation that forwards init, login, posting and login checks to the
 * TwitterAndroid plugin. Its composer opens a fixed Twitter account page through EtceteraCalls.
 */
using UnityEngine;

public class TwitterAndroidOS : TwitterBase
{
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public override void Init(string sConsumerKey, string sConsumerSecret)
	{
		TwitterAndroid.init(sConsumerKey, sConsumerSecret, "sleepattacktwitterplugin");
	}

	/// <summary>
	/// Shows the login dialog only when the plugin reports no logged-in user.
	/// </summary>
	public override void Login()
	{
		if(!TwitterAndroid.isLoggedIn())
		{
			TwitterAndroid.showLoginDialog(false);
		}
	}

	protected override void InternalPostTweet(string sPost)
	{
		TwitterAndroid.postStatusUpdate(sPost);
	}
	
	/// <summary>
	/// Opens the fixed account page through EtceteraCalls rather than building a tweet from the
	/// text.
	/// </summary>
	public override void ShowTweetComposer(string sText)
	{
		string tweetComposerUrl = "https://twitter.com/ExampleGameAccount";
		
		EtceteraCalls.Instance.ShowWebPage(tweetComposerUrl, false);
	}

	public override bool IsLoggedIn()
	{
		return TwitterAndroid.isLoggedIn();
	}
}
