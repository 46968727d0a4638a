using UnityEngine;
using LantaRa;

/// <summary>
/// The centre of the board, the character the enemies walk to: keeps the player's lives and
/// shows each hit.
/// </summary>
public class PlayerBase : Singleton<PlayerBase>
{
	private const string m_ksDisgustedAnim = "Disgusted_";

	public delegate void LivesEvent();
	public event LivesEvent OnLivesChanged;

	[SerializeField]
	private AudioSource m_oUbaldoAudioSource = null;

	private int m_iCurrentPlayerLives;

	public int CurrentPlayerLives
	{
		get { return m_iCurrentPlayerLives; }
		set
		{
			m_iCurrentPlayerLives = value;
			if (OnLivesChanged != null)
			{
				OnLivesChanged();
			}
		}
	}

	public AudioSource UbaldoAudioSource
	{
		get { return m_oUbaldoAudioSource; }
	}

	public void ChangeNumberPlayerLives(int iLives)
	{
		CurrentPlayerLives = m_iCurrentPlayerLives + iLives;
	}

	/// <summary>
	/// iLevel goes from 0 (common hit) to 2 (last life).
	/// </summary>
	public void DisgustedAnimation(int iLevel)
	{
		animation.Play(m_ksDisgustedAnim + iLevel, PlayMode.StopAll);
	}
}
