using UnityEngine;

/// <summary>
/// The RADIANT tower: each shot is a wave from the tower that hits every enemy in its range.
/// </summary>
public class RadiantTower : BeamTower
{
	protected override void Hit()
	{
		foreach (BaseEnemy oEnemy in EnemyManager.Instance.GetAllEnemyInRay(transform.position, m_fDefenceDistance))
		{
			oEnemy.Hurt(TowerManager.Instance.GetDamage(this));
		}
	}

	protected override Vector3 ShotEffectPosition()
	{
		return transform.position;
	}
}
