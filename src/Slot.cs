using UnityEngine;

/// <summary>
/// A place for one tower on a circle. Tapped (CirclesManager), it opens the tower selection on
/// itself; its image shows while it is empty.
/// </summary>
public class Slot : MonoBehaviour
{
	[SerializeField]
	private GameObject m_oSlotImage = null;

	[SerializeField]
	private TowerNewSelectionGUI m_oTowerSelection = null;

	private BaseTower m_oTower;

	public BaseTower Tower
	{
		get { return m_oTower; }
	}

	public void Tapped()
	{
		m_oTowerSelection.ShowTowerSelection(this);
	}

	/// <summary>
	/// A tower is built here: the slot's image hides under it.
	/// </summary>
	public void SetTower(BaseTower oTower)
	{
		m_oTower = oTower;
		m_oSlotImage.SetActive(false);
	}

	/// <summary>
	/// The slot's tower is gone.
	/// </summary>
	public void Reset()
	{
		m_oTower = null;
	}

	public void Show()
	{
		m_oSlotImage.SetActive(true);
	}
}
