using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class PlayerBase : Singleton<PlayerBase>
{
	public delegate void LivesEvent();
	public event LivesEvent OnLivesChanged;

	[SerializeField]
	private AudioSource m_oUbaldoAudioSource = null;

	private int m_iCurrentPlayerLives;

	public int CurrentPlayerLives
	{
		get { return m_iCurrentPlayerLives; }
		set { m_iCurrentPlayerLives = value; }
	}

	public AudioSource UbaldoAudioSource
	{
		get { return m_oUbaldoAudioSource; }
	}

	public void ChangeNumberPlayerLives(int iLives)
	{
		m_iCurrentPlayerLives += iLives;
		if (OnLivesChanged != null)
		{
			OnLivesChanged();
		}
	}

	/// <summary>
	/// iLevel goes from 0 (common hit) to 2 (last life).
	/// </summary>
	public void DisgustedAnimation(int iLevel)
	{
	}
}
