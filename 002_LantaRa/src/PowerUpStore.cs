using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the store/menu jobs.
public class PowerUpStore : BaseSwipeStore<ElementBaseGUI>
{
	public bool CheckIfIWasBuyingPowerUp()
	{
		return false;
	}
}
