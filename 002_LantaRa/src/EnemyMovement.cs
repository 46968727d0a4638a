using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class EnemyMovement : MonoBehaviour
{
	public float GetDistanceFromCenter(bool bIsOnGround, TowerXMLManager.eTowerType eTowerType)
	{
		return 0.0f;
	}
}
