using UnityEngine;
using System.Globalization;
using System.Xml;
using LantaRa;

/// <summary>
/// The power-ups' data, read from Resources/PowerUps.xml: one PowerUp element per ePowerUpType.
/// The power-up types are declared here once; PowerUpManager derives from this class, so
/// PowerUpManager.ePowerUpType names the same enum.
/// </summary>
public class PowerUpXMLManager : Singleton<PowerUpManager>
{
	public enum ePowerUpType
	{
		FREEZE_TOWER,
		TACTICAL,
		CENTRIFUGE,
		REWIND,
		LEVEL_UP,
		GOODNIGHT
	}

	public class PowerUpInfo
	{
		public string m_sName;
		public string m_sDescription;
		public float m_fDuration;
		/// <summary>
		/// What the power-up does while it runs; its meaning depends on the type (PowerUps.xml).
		/// </summary>
		public float m_fValue;
	}

	private const string m_ksDataFile = "PowerUps";

	public PowerUpInfo[] m_aoPowerUpInfo;

	protected override void Init()
	{
		XmlDocument oXml = new XmlDocument();
		oXml.LoadXml((Resources.Load(m_ksDataFile) as TextAsset).text);
		XmlNodeList aoPowerUps = oXml.DocumentElement.SelectNodes("PowerUp");
		m_aoPowerUpInfo = new PowerUpInfo[aoPowerUps.Count];
		foreach (XmlElement oPowerUp in aoPowerUps)
		{
			PowerUpInfo oInfo = new PowerUpInfo();
			oInfo.m_sName = oPowerUp.GetAttribute("Name");
			oInfo.m_sDescription = oPowerUp.GetAttribute("Description");
			oInfo.m_fDuration = float.Parse(oPowerUp.GetAttribute("Duration"), CultureInfo.InvariantCulture);
			oInfo.m_fValue = float.Parse(oPowerUp.GetAttribute("Value"), CultureInfo.InvariantCulture);
			m_aoPowerUpInfo[(int)System.Enum.Parse(typeof(ePowerUpType), oPowerUp.GetAttribute("Type"))] = oInfo;
		}
	}
}
