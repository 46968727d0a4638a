using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class StartTowerMenu : MonoBehaviour
{
	public Texture GetTowerTextureAvailable(int iTowerType)
	{
		return null;
	}
}
