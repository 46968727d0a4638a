/*
 * Reads the towers' data from a Resources text asset into m_aoTowerInfo, one TowerInfo per
 * eTowerType, parsing every number with the invariant culture. The later getters all index that
 * array, so Init has to have run before any of them is called. A tower's state comes from
 * PlayerPrefs, with the data's start state as the default. Names and descriptions are keys that
 * are looked up in the towers sheet through Language.
 */
using UnityEngine;
using System.Globalization;
using System.Xml;
using LantaRa;

/// <summary>
/// The towers' data, read from Resources/Towers.xml: one Tower element per eTowerType with its
/// upgrades. A tower's state is the saved TS_&lt;type&gt; or, until one is saved, the data's start state.
/// </summary>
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
		public float m_fDamageMultiplier;
	}

	public class TowerInfo
	{
		public string m_sName;
		public string m_sDescription;
		public string m_sUnlockDescription;
		public int m_iCost;
		public float m_fShootFrequency;
		public float m_fDefenceDistance;
		/// <summary>
		/// Index 0 is the base damage.
		/// </summary>
		public float[] m_afDamage;
		public TowerUpgradeInfo[] m_aoUpgrades;
		public float m_fProjectileSpeed;
		public string m_sProjectilePrefab;
		public eTowerState m_eStartState;
	}

	private const string m_ksDataFile = "Towers";
	private const string m_ksTowerState = "TS_";

	public TowerInfo[] m_aoTowerInfo;

	protected override void Init()
	{
		XmlDocument oXml = new XmlDocument();
		oXml.LoadXml((Resources.Load(m_ksDataFile) as TextAsset).text);
		XmlNodeList aoTowers = oXml.DocumentElement.SelectNodes("Tower");
		// The array is sized by the number of Tower elements, but each entry is stored at the
		// index of its Type attribute rather than in document order. A type given twice keeps the
		// later entry.
		m_aoTowerInfo = new TowerInfo[aoTowers.Count];
		foreach (XmlElement oTower in aoTowers)
		{
			TowerInfo oInfo = new TowerInfo();
			oInfo.m_sName = oTower.GetAttribute("Name");
			oInfo.m_sDescription = oTower.GetAttribute("Description");
			oInfo.m_sUnlockDescription = oTower.GetAttribute("Unlock");
			oInfo.m_iCost = int.Parse(oTower.GetAttribute("Cost"), CultureInfo.InvariantCulture);
			oInfo.m_fShootFrequency = ToFloat(oTower.GetAttribute("ShotFrequency"));
			oInfo.m_fDefenceDistance = ToFloat(oTower.GetAttribute("DefenceDistance"));
			// Damage is a space-separated list, so "10 15" gives [10, 15]. A double space leaves
			// an empty entry, which makes float.Parse throw.
			oInfo.m_afDamage = System.Array.ConvertAll(oTower.GetAttribute("Damage").Split(' '), ToFloat);
			oInfo.m_fProjectileSpeed = ToFloat(oTower.GetAttribute("ProjectileSpeed"));
			oInfo.m_sProjectilePrefab = oTower.GetAttribute("Projectile");
			// Enum.Parse is case-sensitive and throws on a name that is not in eTowerState.
			oInfo.m_eStartState = (eTowerState)System.Enum.Parse(typeof(eTowerState), oTower.GetAttribute("State"));

			XmlNodeList aoUpgrades = oTower.SelectNodes("Upgrade");
			oInfo.m_aoUpgrades = new TowerUpgradeInfo[aoUpgrades.Count];
			// Upgrades keep their document order, so upgrade i is the tower's (i+1)th level.
			for (int i = 0; i < aoUpgrades.Count; i++)
			{
				XmlElement oUpgrade = (XmlElement)aoUpgrades[i];
				oInfo.m_aoUpgrades[i] = new TowerUpgradeInfo();
				oInfo.m_aoUpgrades[i].m_iCost = int.Parse(oUpgrade.GetAttribute("Cost"), CultureInfo.InvariantCulture);
				oInfo.m_aoUpgrades[i].m_fShootDistance = ToFloat(oUpgrade.GetAttribute("ShotDistance"));
				oInfo.m_aoUpgrades[i].m_fDamageMultiplier = ToFloat(oUpgrade.GetAttribute("DamageMultiplier"));
			}

			m_aoTowerInfo[(int)System.Enum.Parse(typeof(eTowerType), oTower.GetAttribute("Type"))] = oInfo;
		}
	}

	/// <summary>
	/// With the invariant culture, "0.5" parses the same way whatever the device's locale.
	/// </summary>
	private static float ToFloat(string sValue)
	{
		return float.Parse(sValue, CultureInfo.InvariantCulture);
	}

	public eTowerState GetTowerState(int iTowerType)
	{
		// The key is built from the enum name, so type 3 reads "TS_STOP", the same key TowerStore
		// writes.
		return (eTowerState)PlayerPrefs.GetInt(m_ksTowerState + (eTowerType)iTowerType, (int)m_aoTowerInfo[iTowerType].m_eStartState);
	}

	public string GetName(int iTowerType)
	{
		return Language.Get(m_aoTowerInfo[iTowerType].m_sName, GameManager.sk_sTOWERS_SHEET);
	}

	public string GetUnlockDescription(int iTowerType)
	{
		return Language.Get(m_aoTowerInfo[iTowerType].m_sUnlockDescription, GameManager.sk_sTOWERS_SHEET);
	}

	public string GetLongDescription(int iTowerType)
	{
		return Language.Get(m_aoTowerInfo[iTowerType].m_sDescription, GameManager.sk_sTOWERS_SHEET);
	}
}
