using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's power-ups: the units owned (PU_&lt;type&gt;) and which types are available
/// (PowerUp_&lt;type index&gt;), both saved in PlayerPrefs; launching one in the match.
/// </summary>
public class PowerUpManager : PowerUpXMLManager
{
	private const int m_kiNumPowerUps = 6;
	private const string m_ksPowerUpNumber = "PU_";
	private const string m_ksPowerUpAvailable = "PowerUp_";
	private const string m_ksTexturePath = "GUI/PowerUps/";

	public delegate void PowerUpEvent();

	public bool bDemoVersion;

	private PowerUpEvent[] m_aoOnLaunched = new PowerUpEvent[m_kiNumPowerUps];
	private PowerUpEvent[] m_aoOnLaunchFinished = new PowerUpEvent[m_kiNumPowerUps];

	private List<int> m_liJustAvailable = new List<int>();

	private TimerUtils m_oLaunchTimer;
	private int m_iRunningPowerUp = -1;

	protected override void Init()
	{
		base.Init();
		m_oLaunchTimer = gameObject.AddComponent<TimerUtils>();
	}

	#region Launch callbacks

	public void RegisterLaunched(int iType, PowerUpEvent oCallback)
	{
		m_aoOnLaunched[iType] += oCallback;
	}

	public void RegisterLaunched(ePowerUpType eType, PowerUpEvent oCallback)
	{
		RegisterLaunched((int)eType, oCallback);
	}

	public void RegisterLaunchFinished(int iType, PowerUpEvent oCallback)
	{
		m_aoOnLaunchFinished[iType] += oCallback;
	}

	public void RegisterLaunchFinished(ePowerUpType eType, PowerUpEvent oCallback)
	{
		RegisterLaunchFinished((int)eType, oCallback);
	}

	public void DeregisterLaunched(int iType, PowerUpEvent oCallback)
	{
		m_aoOnLaunched[iType] -= oCallback;
	}

	public void DeregisterLaunched(ePowerUpType eType, PowerUpEvent oCallback)
	{
		DeregisterLaunched((int)eType, oCallback);
	}

	public void DeregisterLaunchFinished(int iType, PowerUpEvent oCallback)
	{
		m_aoOnLaunchFinished[iType] -= oCallback;
	}

	public void DeregisterLaunchFinished(ePowerUpType eType, PowerUpEvent oCallback)
	{
		DeregisterLaunchFinished((int)eType, oCallback);
	}

	#endregion

	#region Launching

	/// <summary>
	/// The power-up running now, -1 when none is.
	/// </summary>
	public int RunningPowerUp
	{
		get { return m_iRunningPowerUp; }
	}

	/// <summary>
	/// Spends a unit of the power-up and runs it for its duration: the launched callbacks now, the
	/// finished ones at its end. One power-up runs at a time.
	/// </summary>
	public bool LaunchPowerUp(int iType)
	{
		if (m_iRunningPowerUp >= 0 || GetPowerUpNumber(iType) == 0)
		{
			return false;
		}

		AddPowerUp(iType, -1);
		m_iRunningPowerUp = iType;
		m_oLaunchTimer.Start(m_aoPowerUpInfo[iType].m_fDuration, LaunchFinished);
		if (iType == (int)ePowerUpType.LEVEL_UP)
		{
			UpgradeTowers(true);
		}
		Debug.Log("PowerUpManager - " + (ePowerUpType)iType + " launched, " + GetPowerUpNumber(iType) + " left");
		if (m_aoOnLaunched[iType] != null)
		{
			m_aoOnLaunched[iType]();
		}
		return true;
	}

	private void LaunchFinished()
	{
		int iType = m_iRunningPowerUp;
		m_iRunningPowerUp = -1;
		if (iType == (int)ePowerUpType.LEVEL_UP)
		{
			UpgradeTowers(false);
		}
		Debug.Log("PowerUpManager - " + (ePowerUpType)iType + " finished");
		if (m_aoOnLaunchFinished[iType] != null)
		{
			m_aoOnLaunchFinished[iType]();
		}
	}

	/// <summary>
	/// The running power-up's time stops while the match is paused.
	/// </summary>
	public void PauseLaunch()
	{
		m_oLaunchTimer.Pause();
	}

	public void UnPauseLaunch()
	{
		m_oLaunchTimer.UnPause();
	}

	/// <summary>
	/// LEVEL_UP: the towers on the board count as upgraded while it runs.
	/// </summary>
	private void UpgradeTowers(bool bUpgrade)
	{
		foreach (BaseTower oTower in FindObjectsOfType(typeof(BaseTower)))
		{
			oTower.TemporaryUpgrade(bUpgrade && oTower.IsActive());
		}
	}

	#endregion

	/// <summary>
	/// Units owned of the power-ups that are available.
	/// </summary>
	public int GetNumPowerUpAvailable()
	{
		int iNum = 0;
		for (int i = 0; i < m_kiNumPowerUps; i++)
		{
			if (IsPowerUpAvailable(i))
			{
				iNum += GetPowerUpNumber(i);
			}
		}
		return iNum;
	}

	public bool IsPowerUpAvailable(int iType)
	{
		return PlayerPrefs.GetInt(m_ksPowerUpAvailable + iType, 0) != 0;
	}

	/// <summary>
	/// Also puts the type on the just-available list, until NoMoreJustAvailablePowerUps.
	/// </summary>
	public void SetPowerUpAvailable(int iType)
	{
		PlayerPrefs.SetInt(m_ksPowerUpAvailable + iType, 1);
		PlayerPrefs.Save();
		if (!m_liJustAvailable.Contains(iType))
		{
			m_liJustAvailable.Add(iType);
		}
	}

	public void AddPowerUp(int iType, int iCount)
	{
		PlayerPrefs.SetInt(m_ksPowerUpNumber + (ePowerUpType)iType, GetPowerUpNumber(iType) + iCount);
		PlayerPrefs.Save();
	}

	public int GetPowerUpNumber(int iType)
	{
		return PlayerPrefs.GetInt(m_ksPowerUpNumber + (ePowerUpType)iType, 0);
	}

	public List<int> GetJustAvailablePowerUps()
	{
		return m_liJustAvailable;
	}

	public void NoMoreJustAvailablePowerUps(int iType)
	{
		m_liJustAvailable.Remove(iType);
	}

	public string GetPowerUpName(int iType)
	{
		return Language.Get(m_aoPowerUpInfo[iType].m_sName, GameManager.sk_sPU_SHEET);
	}

	public string GetPowerUpDescription(int iType)
	{
		return Language.Get(m_aoPowerUpInfo[iType].m_sDescription, GameManager.sk_sPU_SHEET);
	}

	public Texture GetPowerUpTexture(int iType)
	{
		return Resources.Load(m_ksTexturePath + (ePowerUpType)iType, typeof(Texture)) as Texture;
	}
}
