using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class TowerXMLManager : Singleton<TowerXMLManager>
{
	public enum eTowerType
	{
		ZAPPER,
		LASER,
		RADIANT,
		STOP
	}

	public enum eTowerState
	{
		LOCKED,
		BUY,
		AVAILABLE
	}

	public class TowerUpgradeInfo
	{
		public int m_iCost;
		public float m_fShootDistance;
		public float m_fDamageMultiplayer;
	}

	public class TowerInfo
	{
		public int m_iCost;
		public float m_fShootFrequency;
		public float m_fDefenceDistance;
		public float[] m_afDamage;
		public TowerUpgradeInfo[] m_aoUpgrades;
	}

	public TowerInfo[] m_aoTowerInfo;

	public eTowerState GetTowerState(int iTowerType)
	{
		return eTowerState.LOCKED;
	}

	public string GetName(int iTowerType)
	{
		return string.Empty;
	}

	public string GetUnlockDescription(int iTowerType)
	{
		return string.Empty;
	}

	public string GetLongDescription(int iTowerType)
	{
		return string.Empty;
	}
}
