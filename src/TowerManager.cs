using UnityEngine;
using System.Collections.Generic;
using LantaRa;

/// <summary>
/// The towers of the match: a pool of each type, made from its prefab as slots ask for them; the
/// towers on the board pause with the match and the circle turns. The towers' numbers come from
/// TowerXMLManager.
/// </summary>
public class TowerManager : Singleton<TowerManager>
{
	/// <summary>
	/// One a TowerXMLManager.eTowerType.
	/// </summary>
	[SerializeField]
	private BaseTower[] m_aoTowerPrefabs = null;

	/// <summary>
	/// The ground under a tower, one a tower level (the base level first).
	/// </summary>
	[SerializeField]
	private Texture[] m_aoCrackTexturesFront = null;

	[SerializeField]
	private Texture[] m_aoCrackTexturesRear = null;

	[SerializeField]
	private AudioSource m_oAudioSource = null;

	/// <summary>
	/// Seconds between two zapper shot sounds, so that many zappers do not deafen.
	/// </summary>
	[SerializeField]
	private float m_fShootSoundInterval = 0.1f;

	private List<BaseTower> m_aoTowers = new List<BaseTower>();
	private List<BaseTower> m_aoActiveTowers = new List<BaseTower>();
	private int m_iPauses;
	private int m_iCreationBlocks;
	private float m_fLastShootSound = float.NegativeInfinity;

	/// <summary>
	/// False while a tower is being destroyed.
	/// </summary>
	public bool CanCreateAndUpgradeTower
	{
		get { return m_iCreationBlocks == 0; }
	}

	#region Unity methods
	private void OnEnable()
	{
		GameManager.Instance.OnPause += PauseTowers;
		GameManager.Instance.OnUnpause += UnpauseTowers;
		GameManager.Instance.OnTacticalPause += PauseTowers;
		GameManager.Instance.OnTacticalUnpause += UnpauseTowers;
		GameManager.Instance.OnMatchFinished += PauseTowers;
		GameManager.Instance.OnPauseForCircleRotation += PauseTowersForCircleRotation;
		GameManager.Instance.OnUnpauseForCircleRotation += UnpauseTowersForCircleRotation;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (GameManager.IsAvailable)
		{
			GameManager.Instance.OnPause -= PauseTowers;
			GameManager.Instance.OnUnpause -= UnpauseTowers;
			GameManager.Instance.OnTacticalPause -= PauseTowers;
			GameManager.Instance.OnTacticalUnpause -= UnpauseTowers;
			GameManager.Instance.OnMatchFinished -= PauseTowers;
			GameManager.Instance.OnPauseForCircleRotation -= PauseTowersForCircleRotation;
			GameManager.Instance.OnUnpauseForCircleRotation -= UnpauseTowersForCircleRotation;
		}
	}
	#endregion

	#region Towers
	/// <summary>
	/// A tower of that type from the pool, built on the slot (the money is already paid).
	/// </summary>
	public BaseTower CreateTower(int iTowerType, Slot oSlot)
	{
		BaseTower oTower = m_aoTowers.Find(t => (int)t.eTowerType == iTowerType && !t.gameObject.activeSelf);
		if (oTower == null)
		{
			oTower = ((GameObject)Instantiate(m_aoTowerPrefabs[iTowerType].gameObject)).GetComponent<BaseTower>();
			m_aoTowers.Add(oTower);
		}

		oTower.transform.parent = oSlot.transform;
		oTower.transform.localPosition = Vector3.zero;
		oTower.gameObject.SetActive(true);
		oTower.TowerSlot = oSlot;
		oSlot.SetTower(oTower);
		m_aoActiveTowers.Add(oTower);
		oTower.Activate(m_aoCrackTexturesFront, m_aoCrackTexturesRear);
		return oTower;
	}

	public void TowerDeleted(BaseTower oTower)
	{
		m_aoActiveTowers.Remove(oTower);
	}

	/// <summary>
	/// Every tower leaves the board, its slot empty again.
	/// </summary>
	public void ResetTowers()
	{
		foreach (BaseTower oTower in m_aoActiveTowers.ToArray())
		{
			oTower.TowerSlot.Reset();
			oTower.TowerSlot.Show();
			oTower.Deactivate();
		}
		m_iPauses = 0;
		m_iCreationBlocks = 0;
	}

	public void ActivateCreationAndUpgradeTower()
	{
		m_iCreationBlocks--;
	}

	public void DeactivateCreationAndUpgradeTower()
	{
		m_iCreationBlocks++;
	}
	#endregion

	#region Tower data
	private TowerXMLManager.TowerInfo Info(int iTowerType)
	{
		return TowerXMLManager.Instance.m_aoTowerInfo[iTowerType];
	}

	public int GetCreationTowerCost(int iTowerType)
	{
		return Info(iTowerType).m_iCost;
	}

	/// <summary>
	/// An upgrade of -1 gives the distance of the tower before any upgrade.
	/// </summary>
	public float GetDefenceDistance(int iTowerType, int iUpgrade)
	{
		return iUpgrade < 0 ? Info(iTowerType).m_fDefenceDistance : Info(iTowerType).m_aoUpgrades[iUpgrade].m_fShootDistance;
	}

	public float GetShotFrequency(int iTowerType)
	{
		return Info(iTowerType).m_fShootFrequency;
	}

	public float GetProjectileSpeed(int iTowerType)
	{
		return Info(iTowerType).m_fProjectileSpeed;
	}

	public int GetUpgradeCost(int iTowerType, int iUpgrade)
	{
		return Info(iTowerType).m_aoUpgrades[iUpgrade].m_iCost;
	}

	public int GetUpgradeCount(int iTowerType)
	{
		return Info(iTowerType).m_aoUpgrades.Length;
	}

	/// <summary>
	/// The damage of a shot of the tower at its level, one level up while it is temporarily
	/// upgraded (as far as there are levels).
	/// </summary>
	public float GetDamage(BaseTower oTower)
	{
		TowerXMLManager.TowerInfo oInfo = Info((int)oTower.eTowerType);
		int iUpgrade = Mathf.Min(oTower.CurrentUpgrade + (oTower.IsTemporaryUpgraded() ? 1 : 0), oInfo.m_aoUpgrades.Length - 1);
		return iUpgrade < 0 ? oInfo.m_afDamage[0] : oInfo.m_afDamage[0] * oInfo.m_aoUpgrades[iUpgrade].m_fDamageMultiplier;
	}
	#endregion

	#region Sounds
	/// <summary>
	/// A tower's upgrade signal; one at a time.
	/// </summary>
	public void PlayUpgradeAudio(AudioClip oClip)
	{
		Singleton<SoundManager>.Instance.PlaySound(m_oAudioSource, oClip);
	}

	public bool CanPlayShootSound()
	{
		if (Time.time - m_fLastShootSound < m_fShootSoundInterval)
		{
			return false;
		}
		m_fLastShootSound = Time.time;
		return true;
	}
	#endregion

	#region Pauses
	private void PauseTowers()
	{
		if (m_iPauses++ == 0)
		{
			foreach (BaseTower oTower in m_aoActiveTowers)
			{
				oTower.Pause();
			}
		}
	}

	private void UnpauseTowers()
	{
		if (m_iPauses > 0 && --m_iPauses == 0)
		{
			foreach (BaseTower oTower in m_aoActiveTowers)
			{
				oTower.UnPause();
			}
		}
	}

	private void PauseTowersForCircleRotation()
	{
		foreach (BaseTower oTower in m_aoActiveTowers)
		{
			oTower.PauseForCircleRot();
		}
	}

	private void UnpauseTowersForCircleRotation()
	{
		foreach (BaseTower oTower in m_aoActiveTowers)
		{
			oTower.UnPauseForCircleRot();
		}
	}
	#endregion
}
