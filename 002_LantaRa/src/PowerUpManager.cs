using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's power-ups: the units owned (PU_&lt;type&gt;) and which types are available
/// (PowerUp_&lt;type index&gt;), both saved in PlayerPrefs. The launch callbacks are declared with the
/// members their callers use; launching comes with the match jobs.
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
