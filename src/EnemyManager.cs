using UnityEngine;
using System.Collections.Generic;
using LantaRa;

/// <summary>
/// The enemies on the board: spawns them from their prefabs, finds them around a point, pauses
/// them with the match and keeps which types the player has met.
/// </summary>
public class EnemyManager : Singleton<EnemyManager>
{
	public enum eEnemyType
	{
		TINYWINGS,
		ANGRYBIRD,
		MOSQUITO,
		TIGERMOSQUITO,
		HALFSTEP,
		SHORTSTEP,
		BIGFOOT,
		HEAVYWALKER,
		PIGDOG,
		BOARDOG,
		YAK,
		BIGYAK,
		IRONSHELL,
		SHELLREACTOR
	}

	private const string m_ksEnemy = "Enemy_";

	[SerializeField] private BaseEnemy[] m_aoEnemyPrefabs = null;
	[SerializeField] private InGameGUI m_oInGameGUI = null;

	private List<BaseEnemy> m_aoEnemies = new List<BaseEnemy>();
	private List<eEnemyType> m_aeNewEnemies = new List<eEnemyType>();
	private int m_iPauses;
	private bool m_bPausedForCircleRotation;

	public bool EnemiesPaused
	{
		get { return m_iPauses > 0 || m_bPausedForCircleRotation; }
	}

	#region Unity methods
	private void OnEnable()
	{
		GameManager.Instance.OnPause += PauseEnemies;
		GameManager.Instance.OnUnpause += UnpauseEnemies;
		GameManager.Instance.OnTacticalPause += PauseEnemies;
		GameManager.Instance.OnTacticalUnpause += UnpauseEnemies;
		GameManager.Instance.OnMatchFinished += PauseEnemies;
		RegisterPowerUps();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (GameManager.IsAvailable)
		{
			GameManager.Instance.OnPause -= PauseEnemies;
			GameManager.Instance.OnUnpause -= UnpauseEnemies;
			GameManager.Instance.OnTacticalPause -= PauseEnemies;
			GameManager.Instance.OnTacticalUnpause -= UnpauseEnemies;
			GameManager.Instance.OnMatchFinished -= PauseEnemies;
		}
		DeregisterPowerUps();
	}
	#endregion

	public void SpawnEnemy(eEnemyType eType, SpawnPoint oSpawnPoint, bool bMissStep)
	{
		BaseEnemy oPrefab = System.Array.Find(m_aoEnemyPrefabs, p => p.m_eEnemyType == eType);
		BaseEnemy oEnemy = ((GameObject)Instantiate(oPrefab.gameObject)).GetComponent<BaseEnemy>();
		oEnemy.Init(oSpawnPoint, bMissStep);
		oEnemy.SetPaused(EnemiesPaused);
		m_aoEnemies.Add(oEnemy);

		// A type met for the first time is announced; its wiki entry opens once the player has read it.
		if (PlayerPrefs.GetInt(m_ksEnemy + (int)eType, 0) == 0 && !m_aeNewEnemies.Contains(eType))
		{
			m_aeNewEnemies.Add(eType);
			m_oInGameGUI.ShowNewEnemyButton((int)eType);
		}
	}

	public int GetNumEnemiesAlive()
	{
		return m_aoEnemies.Count;
	}

	public List<BaseEnemy> GetAllEnemyInRay(Vector3 v3Pos, float fRadius)
	{
		return m_aoEnemies.FindAll(e => e.IsAlive && Vector3.Distance(e.transform.position, v3Pos) <= fRadius);
	}

	public void EnemyKilled(BaseEnemy oEnemy)
	{
		PayKill(oEnemy);
		RemoveEnemy(oEnemy);
	}

	public void RemoveEnemy(BaseEnemy oEnemy)
	{
		m_aoEnemies.Remove(oEnemy);
		Destroy(oEnemy.gameObject);
	}

	public void RemoveAllEnemies()
	{
		foreach (BaseEnemy oEnemy in m_aoEnemies)
		{
			Destroy(oEnemy.gameObject);
		}
		m_aoEnemies.Clear();
		m_iPauses = 0;
		m_bPausedForCircleRotation = false;
		ComboPool.HidePool();
	}

	#region Pauses
	public void PauseForCircleRotation()
	{
		m_bPausedForCircleRotation = true;
		UpdatePause();
	}

	public void UnPauseAfterCircleRotation(bool bStayPaused)
	{
		m_bPausedForCircleRotation = bStayPaused;
		UpdatePause();
	}

	private void PauseEnemies()
	{
		m_iPauses++;
		UpdatePause();
	}

	private void UnpauseEnemies()
	{
		if (m_iPauses > 0)
		{
			m_iPauses--;
		}
		UpdatePause();
	}

	private void UpdatePause()
	{
		foreach (BaseEnemy oEnemy in m_aoEnemies)
		{
			oEnemy.SetPaused(EnemiesPaused);
		}
		PauseCombos(EnemiesPaused);
	}
	#endregion

	#region Power-ups
	private static readonly PowerUpXMLManager.ePowerUpType[] m_aePowerUpsOnEnemies =
	{
		PowerUpXMLManager.ePowerUpType.FREEZE_TOWER,
		PowerUpXMLManager.ePowerUpType.TACTICAL,
		PowerUpXMLManager.ePowerUpType.CENTRIFUGE,
		PowerUpXMLManager.ePowerUpType.REWIND,
		PowerUpXMLManager.ePowerUpType.GOODNIGHT
	};
	private float m_fSpeedFactor = 1.0f;

	/// <summary>
	/// The enemies' walking speed factor: 1, or the running power-up's value (0 stopped, -1 back along the path).
	/// </summary>
	public float SpeedFactor
	{
		get { return m_fSpeedFactor; }
	}

	private void RegisterPowerUps()
	{
		foreach (PowerUpXMLManager.ePowerUpType eType in m_aePowerUpsOnEnemies)
		{
			Singleton<PowerUpManager>.Instance.RegisterLaunched(eType, PowerUpLaunched);
			Singleton<PowerUpManager>.Instance.RegisterLaunchFinished(eType, PowerUpFinished);
		}
	}

	private void DeregisterPowerUps()
	{
		if (Singleton<PowerUpManager>.IsAvailable)
		{
			foreach (PowerUpXMLManager.ePowerUpType eType in m_aePowerUpsOnEnemies)
			{
				Singleton<PowerUpManager>.Instance.DeregisterLaunched(eType, PowerUpLaunched);
				Singleton<PowerUpManager>.Instance.DeregisterLaunchFinished(eType, PowerUpFinished);
			}
		}
	}

	/// <summary>
	/// CENTRIFUGE throws the enemies back toward the edge by its share; the others set their speed.
	/// </summary>
	private void PowerUpLaunched()
	{
		PowerUpManager oPowerUps = Singleton<PowerUpManager>.Instance;
		float fValue = oPowerUps.m_aoPowerUpInfo[oPowerUps.RunningPowerUp].m_fValue;
		if (oPowerUps.RunningPowerUp == (int)PowerUpXMLManager.ePowerUpType.CENTRIFUGE)
		{
			foreach (BaseEnemy oEnemy in m_aoEnemies)
			{
				oEnemy.EnemyMovement.ThrowBack(fValue);
			}
		}
		else
		{
			m_fSpeedFactor = fValue;
		}
	}

	private void PowerUpFinished()
	{
		m_fSpeedFactor = 1.0f;
	}
	#endregion

	/// <summary>
	/// The player has read the new enemies' card: their wiki entries open.
	/// </summary>
	public void UpdateUnlockedEnemies()
	{
		foreach (eEnemyType eType in m_aeNewEnemies)
		{
			PlayerPrefs.SetInt(m_ksEnemy + (int)eType, 1);
		}
		m_aeNewEnemies.Clear();
		PlayerPrefs.Save();
	}

	#region Kills
	/// <summary>
	/// The combo label over killed enemies (in the HUD), its pool size and the most seconds
	/// between two kills of a combo.
	/// </summary>
	[SerializeField] private GameObject m_oComboGUI = null;
	[SerializeField] private int m_iComboPoolSize = 5;
	[SerializeField] private float m_fComboTime = 1.0f;

	private ComboPool m_oComboPool;
	private int m_iCombo;
	private float m_fLastKillTime = float.NegativeInfinity;

	private ComboPool ComboPool
	{
		get
		{
			if (m_oComboPool == null)
			{
				m_oComboPool = new ComboPool(m_oComboGUI, m_iComboPoolSize);
			}
			return m_oComboPool;
		}
	}

	/// <summary>
	/// A killed enemy pays its money, with its money label; kills close together show their combo.
	/// </summary>
	private void PayKill(BaseEnemy oEnemy)
	{
		StoreManager.Instance.m_oInMatchStore.EarnMoney(oEnemy.Money);
		EnemyMoneyLabelManager.Instance.SpawnMoneyLabel(oEnemy.transform.position, oEnemy.Money);

		m_iCombo = Time.time - m_fLastKillTime <= m_fComboTime ? m_iCombo + 1 : 1;
		m_fLastKillTime = Time.time;
		if (m_iCombo > 1)
		{
			ComboPool.SetupNextElement(oEnemy.gameObject, m_iCombo);
		}
	}

	private void PauseCombos(bool bPaused)
	{
		if (bPaused)
		{
			ComboPool.PauseElements();
		}
		else
		{
			ComboPool.UnpauseElements();
		}
	}
	#endregion
}
