using UnityEngine;
using System.Collections.Generic;

/// Declared with the members its callers use; its behaviour comes with the store/menu jobs.
public class TowerStore : BaseSwipeStore<ElementBaseGUI>
{
	public bool CheckIfIWasBuyingTower()
	{
		return false;
	}

	public void TowerButtonPressedOfType(int iTowerType)
	{
	}

	public List<int> GetJustUnlockedTowers()
	{
		return new List<int>();
	}

	public void NoMoreJustUnlocked(int iTowerType)
	{
	}

	public void UnlockTowerDirectly(int iTowerType)
	{
	}
}
