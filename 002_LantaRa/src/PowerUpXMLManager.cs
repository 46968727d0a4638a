using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
/// The power-up types are declared here once; PowerUpManager derives from this class, so
/// PowerUpManager.ePowerUpType names the same enum.
public class PowerUpXMLManager : Singleton<PowerUpManager>
{
	public enum ePowerUpType
	{
		FREEZE_TOWER,
		TACTICAL,
		CENTRIFUGE,
		REWIND,
		LEVEL_UP,
		GOODNIGHT
	}
}
