using UnityEngine;
using LantaRa;

/// <summary>
/// Power-ups bought with fuel from the wiki's power-up card: the quantity picker sells units of
/// the card's power-up (Wiki.GetSelectedPowerUpType), and the card then shows the new count.
/// </summary>
public class PowerUpStore : BaseSwipeStore<ElementBaseGUI>
{
	private const int m_kiMaxUnits = 10;

	[SerializeField] private AdviceManager	m_oAdvice				= null;
	[SerializeField] private Wiki			m_oWiki					= null;
	/// <summary>
	/// Fuel price of one unit of each PowerUpManager.ePowerUpType, as the wiki card shows it.
	/// </summary>
	[SerializeField] private int[]			m_aiPowerUpFuelPrice	= null;

	private bool m_bBuyingPowerUp = false;

	/// <summary>
	/// True once after a purchase that sent the player to the fuel store for lack of fuel.
	/// </summary>
	public bool CheckIfIWasBuyingPowerUp()
	{
		bool bWasBuying = m_bBuyingPowerUp;
		m_bBuyingPowerUp = false;
		return bWasBuying;
	}

	/// <summary>
	/// The buy button of the wiki's power-up card.
	/// </summary>
	public void PowerUpButtonPressed()
	{
		m_iLastType = m_oWiki.GetSelectedPowerUpType();
		PowerUpManager oPowerUps = Singleton<PowerUpManager>.Instance;
		m_oAdvice.ShowAdvicePlusMinus(oPowerUps.GetPowerUpName(m_iLastType), oPowerUps.GetPowerUpDescription(m_iLastType), BuyPowerUps, m_oWiki.ShowSelectedAdvice,
									1, 1, m_kiMaxUnits, oPowerUps.GetPowerUpTexture(m_iLastType), m_aiPowerUpFuelPrice[m_iLastType]);
	}

	private void BuyPowerUps(int iUnits)
	{
		MainStore oMainStore = Singleton<StoreManager>.Instance.m_oMainStore;
		int iPrice = iUnits * m_aiPowerUpFuelPrice[m_iLastType];
		if (oMainStore.CanBuyWithFuel(iPrice))
		{
			oMainStore.SubtractFuel(iPrice);
			Singleton<PowerUpManager>.Instance.AddPowerUp(m_iLastType, iUnits);
			m_oWiki.ShowSelectedAdvice();
		}
		else
		{
			// Closing the fuel store asks CheckIfIWasBuyingPowerUp, which clears the wiki selection.
			m_bBuyingPowerUp = true;
			oMainStore.ShowFuelStore();
		}
	}
}
