using UnityEngine;

/// <summary>
/// One-shot timer component: calls back once after the given seconds. A new Start replaces a
/// pending timer; Pause/UnPause freeze and resume the countdown; Discard drops it.
/// </summary>
public class TimerUtils : MonoBehaviour
{
	#region Variables
	private System.Action	m_oCallback			= null;
	private float			m_fDuration			= 0.0f;
	private float			m_fElapsed			= 0.0f;
	private bool			m_bRunning			= false;
	private bool			m_bPaused			= false;
	private bool			m_bUnscaledTime		= false;
	#endregion

	#region Properties
	/// <summary>
	/// True from Start until the callback fires or the timer is discarded, also while paused.
	/// </summary>
	public bool IsRunning
	{
		get { return m_bRunning; }
	}

	/// <summary>
	/// True after Pause until UnPause, a new Start or Discard.
	/// </summary>
	public bool IsPaused
	{
		get { return m_bPaused; }
	}
	#endregion

	#region Methods
	public void Start(float fSeconds, System.Action oCallback)
	{
		Start(fSeconds, oCallback, false);
	}

	/// <param name="bUnscaledTime">True: counts real time (Time.unscaledDeltaTime), so the timer is not affected by Time.timeScale (GUI buttons and pop-ups).</param>
	public void Start(float fSeconds, System.Action oCallback, bool bUnscaledTime)
	{
		m_oCallback = oCallback;
		m_fDuration = fSeconds;
		m_fElapsed = 0.0f;
		m_bUnscaledTime = bUnscaledTime;
		m_bPaused = false;
		m_bRunning = true;
	}

	public void Pause()
	{
		m_bPaused = true;
	}

	public void UnPause()
	{
		m_bPaused = false;
	}

	public void Discard()
	{
		m_oCallback = null;
		m_bRunning = false;
		m_bPaused = false;
		m_fElapsed = 0.0f;
	}

	/// <summary>
	/// Seconds counted since the running timer was started.
	/// </summary>
	public float GetActualTime()
	{
		return m_fElapsed;
	}

	void Update()
	{
		if (!m_bRunning || m_bPaused)
		{
			return;
		}

		m_fElapsed += m_bUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

		if (m_fElapsed >= m_fDuration)
		{
			// The state is cleared before the call, so the callback may start this timer again.
			System.Action oCallback = m_oCallback;
			m_oCallback = null;
			m_bRunning = false;

			if (oCallback != null)
			{
				oCallback();
			}
		}
	}
	#endregion
}
