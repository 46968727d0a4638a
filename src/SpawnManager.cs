using UnityEngine;
using System.Collections.Generic;
using LantaRa;

/// <summary>
/// Runs the waves of the current level on the match clock: warns at the spawn points, spawns each
/// group's enemies and, once the last wave is out and no enemy is left, finishes the level.
/// </summary>
public class SpawnManager : Singleton<SpawnManager>
{
	public delegate void WaveEvent(int iWave);
	public event WaveEvent OnWaveStarted;

	public float fTimeWarningAnimation;

	[SerializeField] private float m_fTimeBetweenWaves = 6.0f;
	[SerializeField] private InGameGUI m_oInGameGUI = null;
	[SerializeField] private GameObject m_oFinalWaveFX = null;
	[SerializeField] private AudioSource m_oWaveAudioSource = null;
	[SerializeField] private AudioClip m_sndWave = null;
	[SerializeField] private AudioClip m_sndWaveWithLeader = null;

	/// <summary>
	/// A group of a wave still spawning: its enemies left and the clock time of the next one.
	/// </summary>
	private class SpawnJob
	{
		public LevelsManager.GroupInfo m_oGroup;
		public int m_iLeft;
		public float m_fNextSpawn;
	}

	private Dictionary<int, SpawnPoint> m_dicSpawnPoints = new Dictionary<int, SpawnPoint>();
	private List<SpawnJob> m_aoJobs = new List<SpawnJob>();
	private int m_iLastWave = -1;
	private bool m_bFinalWaveFXActive;
	private bool m_bRunning;
	private int m_iPauses;
	private float m_fClock;
	private float m_fNextWave;

	public bool FinalWaveFXActive
	{
		get { return m_bFinalWaveFXActive; }
	}

	/// <summary>
	/// Index of the last wave started, -1 before the first one.
	/// </summary>
	public int GetLastWave()
	{
		return m_iLastWave;
	}

	public bool IsLastWave()
	{
		return m_iLastWave + 1 == LevelsManager.Instance.GetNumOfWavesInLevel();
	}

	#region Unity methods
	private void OnEnable()
	{
		GameManager.Instance.OnMatchStarted += StartWaves;
		GameManager.Instance.OnMatchFinished += StopWaves;
		GameManager.Instance.OnPause += PauseWaves;
		GameManager.Instance.OnUnpause += UnpauseWaves;
		GameManager.Instance.OnTacticalPause += PauseWaves;
		GameManager.Instance.OnTacticalUnpause += UnpauseWaves;
		GameManager.Instance.OnPauseForCircleRotation += PauseWaves;
		GameManager.Instance.OnUnpauseForCircleRotation += UnpauseWaves;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (GameManager.IsAvailable)
		{
			GameManager.Instance.OnMatchStarted -= StartWaves;
			GameManager.Instance.OnMatchFinished -= StopWaves;
			GameManager.Instance.OnPause -= PauseWaves;
			GameManager.Instance.OnUnpause -= UnpauseWaves;
			GameManager.Instance.OnTacticalPause -= PauseWaves;
			GameManager.Instance.OnTacticalUnpause -= UnpauseWaves;
			GameManager.Instance.OnPauseForCircleRotation -= PauseWaves;
			GameManager.Instance.OnUnpauseForCircleRotation -= UnpauseWaves;
		}
	}

	private void Update()
	{
		// No wave comes while the enemies wait (the first level's tutorial).
		if (!m_bRunning || m_iPauses > 0 || EnemyManager.Instance.EnemiesPaused)
		{
			return;
		}

		m_fClock += Time.deltaTime;

		for (int i = m_aoJobs.Count - 1; i >= 0; i--)
		{
			SpawnJob oJob = m_aoJobs[i];
			while (oJob.m_iLeft > 0 && m_fClock >= oJob.m_fNextSpawn)
			{
				EnemyManager.Instance.SpawnEnemy(oJob.m_oGroup.m_eEnemyType, m_dicSpawnPoints[oJob.m_oGroup.m_iSpawnPoint], oJob.m_oGroup.m_bMissStep);
				oJob.m_iLeft--;
				oJob.m_fNextSpawn += oJob.m_oGroup.m_fInterval;
			}
			if (oJob.m_iLeft == 0)
			{
				m_aoJobs.RemoveAt(i);
				if (m_aoJobs.Count == 0 && !IsLastWave())
				{
					// The wave is out: the next one comes after a while, or at once with the skip.
					m_fNextWave = m_fClock + m_fTimeBetweenWaves;
					m_oInGameGUI.ShowSkip();
				}
			}
		}

		if (m_aoJobs.Count == 0)
		{
			if (!IsLastWave())
			{
				if (m_fClock >= m_fNextWave)
				{
					StartNextWave();
				}
			}
			else if (EnemyManager.Instance.GetNumEnemiesAlive() == 0)
			{
				m_bRunning = false;
				GameManager.Instance.LevelFinished();
			}
		}
	}
	#endregion

	public void RegisterSpawnPoint(SpawnPoint oSpawnPoint, int iID)
	{
		m_dicSpawnPoints[iID] = oSpawnPoint;
	}

	public void PlayWaveSound(bool bWaveWithLeader)
	{
		Singleton<SoundManager>.Instance.PlaySoundOneShot(m_oWaveAudioSource, bWaveWithLeader ? m_sndWaveWithLeader : m_sndWave);
	}

	/// <summary>
	/// The skip button: the next wave starts now.
	/// </summary>
	public void SkipToNextWave()
	{
		if (m_bRunning && m_iPauses == 0 && m_aoJobs.Count == 0 && !IsLastWave())
		{
			PlayWaveStatistics oWave = GameManager.Instance.GetPlayWaveStatistic(m_iLastWave);
			if (oWave != null)
			{
				oWave.m_bCalledEarly = true;
			}
			StartNextWave();
		}
	}

	/// <summary>
	/// Back to before the first wave (restart, next level).
	/// </summary>
	public void ResetWaves()
	{
		StopWaves();
		m_iLastWave = -1;
		m_iPauses = 0;
		m_fClock = 0.0f;
	}

	/// <summary>
	/// The first wave comes like the others: after the time between waves, or at once with the skip.
	/// </summary>
	private void StartWaves()
	{
		ResetWaves();
		m_bRunning = true;
		m_fNextWave = m_fTimeBetweenWaves;
		m_oInGameGUI.ShowSkip();
	}

	private void StopWaves()
	{
		m_bRunning = false;
		m_aoJobs.Clear();
		m_bFinalWaveFXActive = false;
		m_oFinalWaveFX.SetActive(false);
		m_oInGameGUI.HideSkipImmediately();
		foreach (SpawnPoint oSpawnPoint in m_dicSpawnPoints.Values)
		{
			oSpawnPoint.StopImmediately();
		}
	}

	private void StartNextWave()
	{
		m_iLastWave++;
		m_oInGameGUI.HideSkip();
		foreach (LevelsManager.GroupInfo oGroup in LevelsManager.Instance.GetWave(m_iLastWave))
		{
			m_dicSpawnPoints[oGroup.m_iSpawnPoint].StartSpawnAnimation(oGroup.m_fWarningTime, true, oGroup.m_bLeader, oGroup.m_bMissStep);
			m_aoJobs.Add(new SpawnJob { m_oGroup = oGroup, m_iLeft = oGroup.m_iCount, m_fNextSpawn = m_fClock + oGroup.m_fWarningTime });
		}
		if (IsLastWave())
		{
			m_bFinalWaveFXActive = true;
			m_oFinalWaveFX.SetActive(true);
		}
		Debug.Log("SpawnManager - Wave " + (m_iLastWave + 1) + "/" + LevelsManager.Instance.GetNumOfWavesInLevel());
		if (OnWaveStarted != null)
		{
			OnWaveStarted(m_iLastWave);
		}
		GameManager.Instance.OnWaveStarted(m_iLastWave);
	}

	private void PauseWaves()
	{
		m_iPauses++;
		foreach (SpawnPoint oSpawnPoint in m_dicSpawnPoints.Values)
		{
			oSpawnPoint.StopForPause();
		}
	}

	private void UnpauseWaves()
	{
		if (m_iPauses > 0)
		{
			m_iPauses--;
		}
		if (m_iPauses == 0)
		{
			foreach (SpawnPoint oSpawnPoint in m_dicSpawnPoints.Values)
			{
				oSpawnPoint.ResumeAfterPause();
			}
		}
	}
}
