using UnityEngine;
using LantaRa;

/// <summary>
/// Holds the game's stores, set in the scene.
/// </summary>
public class StoreManager : Singleton<StoreManager>
{
	public MainStore		m_oMainStore;
	public InMatchStore		m_oInMatchStore;
	public TowerStore		m_oTowerStore;
	public PowerUpStore		m_oPowerUpStore;
}
