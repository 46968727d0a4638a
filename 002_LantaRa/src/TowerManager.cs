using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class TowerManager : Singleton<TowerManager>
{
	public void ResetTowers()
	{
	}

	public void TowerDeleted(BaseTower oTower)
	{
	}

	public void ActivateCreationAndUpgradeTower()
	{
	}

	public void DeactivateCreationAndUpgradeTower()
	{
	}

	public int GetCreationTowerCost(int iTowerType)
	{
		return 0;
	}

	/// <summary>
	/// An upgrade of -1 gives the distance of the tower before any upgrade.
	/// </summary>
	public float GetDefenceDistance(int iTowerType, int iUpgrade)
	{
		return 0.0f;
	}

	public float GetShotFrquency(int iTowerType)
	{
		return 0.0f;
	}

	public float GetProjectileSpeed(int iTowerType)
	{
		return 0.0f;
	}

	public int GetUpgradeCost(int iTowerType, int iUpgrade)
	{
		return 0;
	}

	public int GetUpgradeCount(int iTowerType)
	{
		return 0;
	}

	public void PlayUpgradeAudio(AudioClip oClip)
	{
	}

	public bool CanPlayShootSound()
	{
		return false;
	}
}
