using UnityEngine;

/// <summary>
/// A tower's shot, from the tower's pool: flies from the tower to its target at the given speed,
/// hurts it by the tower's damage (a slowing shot also slows it down) and goes back to the pool.
/// A target that dies on the way ends the flight. It stops with the tower's pauses.
/// </summary>
public class Projectile : MonoBehaviour
{
	/// <summary>
	/// The target's speed is multiplied by the factor for that many seconds; no time, no slowing.
	/// </summary>
	[SerializeField]
	private float m_fSlowFactor = 1.0f;

	[SerializeField]
	private float m_fSlowTime = 0.0f;

	private BaseTower m_oTower;
	private BaseEnemy m_oTarget;
	private float m_fSpeed;
	private bool m_bPaused;
	private bool m_bPausedForCircleRot;

	public void ReachTarget(BaseTower oTower, BaseEnemy oTarget, Vector3 v3StartPos, float fSpeed)
	{
		m_oTower = oTower;
		m_oTarget = oTarget;
		m_fSpeed = fSpeed;
		m_bPaused = false;
		m_bPausedForCircleRot = false;
		transform.position = v3StartPos;
	}

	private void Update()
	{
		if (m_bPaused || m_bPausedForCircleRot)
		{
			return;
		}
		if (m_oTarget == null || !m_oTarget.IsAlive)
		{
			Stop();
			return;
		}

		Vector3 v3ToTarget = m_oTarget.transform.position - transform.position;
		float fStep = m_fSpeed * Time.deltaTime;
		if (v3ToTarget.magnitude > fStep)
		{
			transform.position += v3ToTarget.normalized * fStep;
			return;
		}

		if (m_fSlowTime > 0.0f)
		{
			m_oTarget.EnemyMovement.SlowDown(m_fSlowFactor, m_fSlowTime);
		}
		m_oTarget.Hurt(TowerManager.Instance.GetDamage(m_oTower));
		Stop();
	}

	public void Stop()
	{
		// The tower stops its whole pool, also the shots it never fired.
		if (m_oTower != null)
		{
			m_oTower.ProjectileStopped(this);
		}
		gameObject.SetActive(false);
	}

	public void Pause()
	{
		m_bPaused = true;
	}

	public void UnPause()
	{
		m_bPaused = false;
	}

	public void PauseForCircleRot()
	{
		m_bPausedForCircleRot = true;
	}

	public void UnPauseForCircleRot()
	{
		m_bPausedForCircleRot = false;
	}
}
