using UnityEngine;
using System.Collections.Generic;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class PowerUpManager : PowerUpXMLManager
{
	private const int m_kiNumPowerUps = 6;

	public delegate void PowerUpEvent();

	public bool bDemoVersion;

	private PowerUpEvent[] m_aoOnLaunched = new PowerUpEvent[m_kiNumPowerUps];
	private PowerUpEvent[] m_aoOnLaunchFinished = new PowerUpEvent[m_kiNumPowerUps];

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

	public int GetNumPowerUpAvailable()
	{
		return 0;
	}

	public bool IsPowerUpAvailable(int iType)
	{
		return false;
	}

	public void SetPowerUpAvailable(int iType)
	{
	}

	public void AddPowerUp(int iType, int iCount)
	{
	}

	public int GetPowerUpNumber(int iType)
	{
		return 0;
	}

	public List<int> GetJustAvailablePowerUps()
	{
		return new List<int>();
	}

	public void NoMoreJustAvailablePowerUps(int iType)
	{
	}

	public string GetPowerUpName(int iType)
	{
		return string.Empty;
	}

	public string GetPowerUpDescription(int iType)
	{
		return string.Empty;
	}

	public Texture GetPowerUpTexture(int iType)
	{
		return null;
	}
}
