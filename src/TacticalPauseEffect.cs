using UnityEngine;

/// <summary>
/// The tactical pause's look, on the board's background: its effect fades in over the effect time
/// when the tactical pause starts and, after StopEffect, fades out again. InGameGUI lets the match go
/// on once the background is back to normal.
/// </summary>
public class TacticalPauseEffect : MonoBehaviour
{
	[SerializeField]
	private GameObject m_oEffect;
	[SerializeField]
	private float m_fEffectTime;

	/// <summary>
	/// 0: normal background, 1: the whole effect.
	/// </summary>
	private float m_fAmount;
	private bool m_bEffectOn;

	private void OnEnable()
	{
		GameManager.Instance.OnTacticalPause += StartEffect;
		GameManager.Instance.OnRestartMatch += StopEffect;
	}

	private void OnDisable()
	{
		if (GameManager.IsAvailable)
		{
			GameManager.Instance.OnTacticalPause -= StartEffect;
			GameManager.Instance.OnRestartMatch -= StopEffect;
		}
	}

	private void Update()
	{
		if (!m_oEffect.activeSelf)
		{
			return;
		}

		m_fAmount = Mathf.Clamp01(m_fAmount + (m_bEffectOn ? Time.deltaTime : -Time.deltaTime) / m_fEffectTime);
		Color cEffect = m_oEffect.renderer.material.color;
		cEffect.a = m_fAmount;
		m_oEffect.renderer.material.color = cEffect;

		if (!m_bEffectOn && m_fAmount == 0.0f)
		{
			m_oEffect.SetActive(false);
		}
	}

	private void StartEffect()
	{
		m_bEffectOn = true;
		m_oEffect.SetActive(true);
	}

	public void StopEffect()
	{
		m_bEffectOn = false;
	}

	/// <summary>
	/// Seconds the effect takes to fade out from where it is now.
	/// </summary>
	public float RemainingTimeToNormalEffect()
	{
		return m_fAmount * m_fEffectTime;
	}
}
