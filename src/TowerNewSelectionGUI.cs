using UnityEngine;

/// <summary>
/// The tower pop-up of a tapped slot (Ingame_TowerSelection): on an empty slot the tower types
/// that are available, with their names and costs, to build one; on a tower its next upgrade with
/// its cost, and its sale with the money back. The board takes no touch while it is open; it closes
/// once the player has built, upgraded or sold, or taps its close button.
/// </summary>
public class TowerNewSelectionGUI : MonoBehaviour
{
	[SerializeField]
	private GameObject m_oSelectionGUI = null;

	/// <summary>
	/// One a TowerXMLManager.eTowerType, with their labels.
	/// </summary>
	[SerializeField]
	private GameObject[] m_aoTowerButtons = null;

	[SerializeField]
	private sGUILabel[] m_aoTowerNameLabels = null;

	[SerializeField]
	private sGUILabel[] m_aoTowerCostLabels = null;

	[SerializeField]
	private GameObject m_oUpgradeButton = null;

	[SerializeField]
	private sGUILabel m_oUpgradeCostLabel = null;

	[SerializeField]
	private GameObject m_oSellButton = null;

	[SerializeField]
	private sGUILabel m_oRefundLabel = null;

	private Slot m_oCurrentSlot;

	private InMatchStore oInMatchStore
	{
		get { return StoreManager.Instance.m_oInMatchStore; }
	}

	public bool IsActive()
	{
		return m_oSelectionGUI.activeInHierarchy;
	}

	public bool IsCurrentHitSlot(Slot oSlot)
	{
		return m_oCurrentSlot == oSlot;
	}

	public void ShowTowerSelection(Slot oSlot)
	{
		m_oCurrentSlot = oSlot;
		m_oSelectionGUI.SetActive(true);

		BaseTower oTower = oSlot.Tower;
		for (int i = 0; i < m_aoTowerButtons.Length; i++)
		{
			m_aoTowerButtons[i].SetActive(oTower == null && TowerXMLManager.Instance.GetTowerState(i) == TowerXMLManager.eTowerState.AVAILABLE);
			m_aoTowerNameLabels[i].text = TowerXMLManager.Instance.GetName(i);
			m_aoTowerCostLabels[i].text = string.Empty + TowerManager.Instance.GetCreationTowerCost(i);
		}

		m_oSellButton.SetActive(oTower != null);
		m_oUpgradeButton.SetActive(oTower != null && oTower.CurrentUpgrade + 1 < TowerManager.Instance.GetUpgradeCount((int)oTower.eTowerType));
		if (m_oUpgradeButton.activeSelf)
		{
			m_oUpgradeCostLabel.text = string.Empty + TowerManager.Instance.GetUpgradeCost((int)oTower.eTowerType, oTower.CurrentUpgrade + 1);
		}
		if (oTower != null)
		{
			m_oRefundLabel.text = string.Empty + oTower.GetMoneyRefund();
		}
	}

	public void DiscardTowerSelection()
	{
		m_oSelectionGUI.SetActive(false);
		m_oCurrentSlot = null;
	}

	#region Buttons
	public void BuildTower(int iTowerType)
	{
		if (TowerManager.Instance.CanCreateAndUpgradeTower && oInMatchStore.CanBuyTower(iTowerType))
		{
			oInMatchStore.BuyTower(iTowerType);
			TowerManager.Instance.CreateTower(iTowerType, m_oCurrentSlot);
			DiscardTowerSelection();
		}
	}

	public void UpgradeTower()
	{
		BaseTower oTower = m_oCurrentSlot.Tower;
		int iCost = TowerManager.Instance.GetUpgradeCost((int)oTower.eTowerType, oTower.CurrentUpgrade + 1);
		if (TowerManager.Instance.CanCreateAndUpgradeTower && oInMatchStore.CanBuyUpgrade(iCost))
		{
			oInMatchStore.BuyTowerUpgrade(iCost);
			// The tower's circle closes the pop-up (SlotsManager).
			oTower.Upgrade(iCost);
		}
	}

	public void SellTower()
	{
		BaseTower oTower = m_oCurrentSlot.Tower;
		int iRefund = oTower.GetMoneyRefund();
		oTower.Deactivate();
		m_oCurrentSlot.Reset();
		m_oCurrentSlot.Show();
		oInMatchStore.EarnMoney(iRefund);
		DiscardTowerSelection();
	}
	#endregion
}
