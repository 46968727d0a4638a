using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class TowerNewSelectionGUI : MonoBehaviour
{
	public bool IsActive()
	{
		return false;
	}

	public bool IsCurrentHitSlot(Slot oSlot)
	{
		return false;
	}

	public void DiscardTowerSelection()
	{
	}
}
