using UnityEngine;

/// <summary>
/// The slots of a circle (on the circle's object). When a tower on one of them goes up a level, a
/// tower selection open on that slot closes, as it does when the tower is destroyed.
/// </summary>
public class SlotsManager : MonoBehaviour
{
	[SerializeField]
	private Slot[] m_aoSlots = null;

	[SerializeField]
	private TowerNewSelectionGUI m_oTowerSelection = null;

	public void TowerHasUpgraded()
	{
		foreach (Slot oSlot in m_aoSlots)
		{
			if (m_oTowerSelection.IsActive() && m_oTowerSelection.IsCurrentHitSlot(oSlot))
			{
				m_oTowerSelection.DiscardTowerSelection();
			}
		}
	}
}
