using UnityEngine;
using LantaRa;

/// <summary>
/// The fuel a won level earns: one for each wave played, two for a wave called early with the
/// skip; added to the player's fuel.
/// </summary>
public class EndLevelReward : MonoBehaviour
{
	private int m_iFuelReward;

	public int FuelReward
	{
		get { return m_iFuelReward; }
	}

	public void CalculateFuelReward()
	{
		m_iFuelReward = 0;
		for (int i = 0; i < LevelsManager.Instance.GetNumOfWavesInLevel(); i++)
		{
			PlayWaveStatistics oWave = GameManager.Instance.GetPlayWaveStatistic(i);
			if (oWave != null)
			{
				m_iFuelReward += oWave.m_bCalledEarly ? 2 : 1;
			}
		}
		Singleton<StoreManager>.Instance.m_oMainStore.AddFuel(m_iFuelReward);
	}
}
