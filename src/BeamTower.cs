using UnityEngine;
using LantaRa;

/// <summary>
/// A tower without projectiles (ZAPPER, LASER, and RADIANT through its subclass): each shot hits
/// at once, and the shot effect shows while the tower has a target.
/// </summary>
public class BeamTower : BaseTower
{
	[SerializeField]
	protected GameObject m_oShotEffect = null;

	public override void Update()
	{
		base.Update();
		// The target is dropped when it leaves the range, and is null once it has died.
		if (m_oCurrentTarget == null)
		{
			m_oShotEffect.SetActive(false);
		}
		else if (m_oShotEffect.activeSelf)
		{
			m_oShotEffect.transform.position = ShotEffectPosition();
		}
	}

	protected override void Shoot()
	{
		Hit();
		m_oShotEffect.SetActive(true);
		m_oShotEffect.transform.position = ShotEffectPosition();

		if (ma_sndTowerShot.Length > 0 && (eTowerType != TowerXMLManager.eTowerType.ZAPPER || TowerManager.Instance.CanPlayShootSound()))
		{
			Singleton<SoundManager>.Instance.PlaySound(oTowerAudioSource, ma_sndTowerShot[m_oTowerShotRndUtils.GetNextRandom()]);
		}

		if (m_sShotAnimName != string.Empty && m_oAnimManager != null)
		{
			m_oAnimManager.PlayAnimation(m_sShotAnimName + (CurrentUpgrade + 1), true);
		}
	}

	/// <summary>
	/// The zap or the beam hits the target.
	/// </summary>
	protected virtual void Hit()
	{
		m_oCurrentTarget.Hurt(TowerManager.Instance.GetDamage(this));
	}

	/// <summary>
	/// The zap or the beam is on the target.
	/// </summary>
	protected virtual Vector3 ShotEffectPosition()
	{
		return m_oCurrentTarget.transform.position;
	}
}
