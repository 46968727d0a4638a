using UnityEngine;

/// <summary>
/// The towers of the start menu: each tower type's picture as an available tower.
/// </summary>
public class StartTowerMenu : MonoBehaviour
{
	/// <summary>
	/// One a TowerXMLManager.eTowerType.
	/// </summary>
	[SerializeField]
	private Texture[] m_atexTowerAvailable = null;

	public Texture GetTowerTextureAvailable(int iTowerType)
	{
		return m_atexTowerAvailable[iTowerType];
	}
}
