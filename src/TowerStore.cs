using UnityEngine;
using System.Collections.Generic;
using LantaRa;

/// <summary>
/// Towers bought with fuel from the wiki (STOP and LASER while in BUY) and towers unlocked by a
/// won level. A tower's state is saved as TS_&lt;type&gt;, as TowerXMLManager reads it.
/// </summary>
public class TowerStore : BaseSwipeStore<ElementBaseGUI>
{
	private const string m_ksTowerState = "TS_";

	[SerializeField] private AdviceManager	m_oAdvice			= null;
	/// <summary>
	/// Fuel price and picture of each TowerXMLManager.eTowerType.
	/// </summary>
	[SerializeField] private int[]			m_aiTowerFuelPrice	= null;
	[SerializeField] private Texture[]		m_atexTower			= null;

	private List<int>	m_liJustUnlocked	= new List<int>();
	private bool		m_bBuyingTower		= false;

	/// <summary>
	/// True once after a purchase that sent the player to the fuel store for lack of fuel.
	/// </summary>
	public bool CheckIfIWasBuyingTower()
	{
		bool bWasBuying = m_bBuyingTower;
		m_bBuyingTower = false;
		return bWasBuying;
	}

	public void TowerButtonPressedOfType(int iTowerType)
	{
		m_iLastType = iTowerType;
		TowerXMLManager.TowerInfo oInfo = Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[iTowerType];
		m_oAdvice.ShowTowerStoreAdvice(Singleton<TowerXMLManager>.Instance.GetName(iTowerType), m_aiTowerFuelPrice[iTowerType],
									Singleton<TowerXMLManager>.Instance.GetLongDescription(iTowerType), BuyTower, null, m_atexTower[iTowerType],
									Language.GetFontSize(oInfo.m_sName, GameManager.sk_sTOWERS_SHEET), Language.GetFontSize(oInfo.m_sDescription, GameManager.sk_sTOWERS_SHEET));
	}

	private void BuyTower()
	{
		MainStore oMainStore = Singleton<StoreManager>.Instance.m_oMainStore;
		if (oMainStore.CanBuyWithFuel(m_aiTowerFuelPrice[m_iLastType]))
		{
			oMainStore.SubtractFuel(m_aiTowerFuelPrice[m_iLastType]);
			SaveTowerAvailable(m_iLastType);
			Debug.Log("TowerStore - bought " + (TowerXMLManager.eTowerType)m_iLastType);
		}
		else
		{
			// Closing the fuel store asks CheckIfIWasBuyingTower, which clears the wiki selection.
			m_bBuyingTower = true;
			oMainStore.ShowFuelStore();
		}
	}

	private void SaveTowerAvailable(int iTowerType)
	{
		PlayerPrefs.SetInt(m_ksTowerState + (TowerXMLManager.eTowerType)iTowerType, (int)TowerXMLManager.eTowerState.AVAILABLE);
		PlayerPrefs.Save();
	}

	public List<int> GetJustUnlockedTowers()
	{
		return m_liJustUnlocked;
	}

	public void NoMoreJustUnlocked(int iTowerType)
	{
		m_liJustUnlocked.Remove(iTowerType);
	}

	/// <summary>
	/// A won level's tower: available at once and announced at the level's end (GameManager.CheckNewItems).
	/// </summary>
	public void UnlockTowerDirectly(int iTowerType)
	{
		SaveTowerAvailable(iTowerType);
		if (!m_liJustUnlocked.Contains(iTowerType))
		{
			m_liJustUnlocked.Add(iTowerType);
		}
	}
}
