using UnityEngine;

/// <summary>
/// Base of the platform Twitter implementations. Every call does nothing here, and nobody is
/// logged in.
/// </summary>
public class TwitterBase : MonoBehaviour
{
	public virtual void Init(string sConsumerKey, string sConsumerSecret)
	{
	}

	public virtual void Login()
	{
	}

	public virtual bool IsLoggedIn()
	{
		return false;
	}

	public virtual void ShowTweetComposer(string sText)
	{
	}

	public void PostTweet(string sPost)
	{
		InternalPostTweet(sPost);
	}

	protected virtual void InternalPostTweet(string sPost)
	{
	}
}
