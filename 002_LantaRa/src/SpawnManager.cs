using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class SpawnManager : Singleton<SpawnManager>
{
	public delegate void WaveEvent(int iWave);
	public event WaveEvent OnWaveStarted;

	public float fTimeWarningAnimation;

	private int m_iLastWave = -1;
	private bool m_bFinalWaveFXActive;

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

	public void RegisterSpawnPoint(SpawnPoint oSpawnPoint, int iID)
	{
	}

	public void PlayWaveSound(bool bWaveWithLeader)
	{
	}
}
