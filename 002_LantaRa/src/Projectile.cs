using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class Projectile : MonoBehaviour
{
	public void ReachTarget(BaseTower oTower, BaseEnemy oTarget, Vector3 v3StartPos, float fSpeed)
	{
	}

	public void Stop()
	{
	}

	public void Pause()
	{
	}

	public void UnPause()
	{
	}

	public void PauseForCircleRot()
	{
	}

	public void UnPauseForCircleRot()
	{
	}
}
