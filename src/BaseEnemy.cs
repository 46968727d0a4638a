using UnityEngine;

/// <summary>
/// An enemy on the board: walks its spawn point's path to the centre with its EnemyMovement, takes
/// damage on its energy and, at the centre, takes lives (or gives one back for a miss-step).
/// </summary>
public class BaseEnemy : MonoBehaviour
{
	private const string m_ksWalkAnim = "Walk";

	public EnemyManager.eEnemyType m_eEnemyType;

	[SerializeField]
	private int m_iEnergy;
	/// <summary>
	/// Lives taken at the centre; -1 takes them all.
	/// </summary>
	[SerializeField]
	private int m_iLivesDamage = 1;

	private float m_fEnergyLeft;
	private bool m_bMissStep;
	private EnemyMovement m_oEnemyMovement;

	public EnemyMovement EnemyMovement
	{
		get
		{
			if (m_oEnemyMovement == null)
			{
				m_oEnemyMovement = GetComponent<EnemyMovement>();
			}
			return m_oEnemyMovement;
		}
	}

	public bool IsAlive
	{
		get { return m_fEnergyLeft > 0.0f; }
	}

	public float Energy
	{
		get { return m_fEnergyLeft; }
	}

	public void Init(SpawnPoint oSpawnPoint, bool bMissStep)
	{
		m_fEnergyLeft = m_iEnergy;
		m_bMissStep = bMissStep;
		EnemyMovement.StartPath(oSpawnPoint.GetPath());
		if (animation != null && animation.GetClip(m_ksWalkAnim) != null)
		{
			animation.Play(m_ksWalkAnim);
		}
	}

	public void Hurt(float fDamage)
	{
		if (!IsAlive)
		{
			return;
		}
		m_fEnergyLeft -= fDamage;
		if (!IsAlive)
		{
			EnemyManager.Instance.EnemyKilled(this);
		}
	}

	/// <summary>
	/// Called by EnemyMovement at the end of the path.
	/// </summary>
	public void ReachCenter()
	{
		if (m_bMissStep)
		{
			GameManager.Instance.MissStepHitCenter();
		}
		else
		{
			GameManager.Instance.EnemyReachCenter(m_iLivesDamage);
		}
		EnemyManager.Instance.RemoveEnemy(this);
	}

	/// <summary>
	/// The walk stops and goes on with the match.
	/// </summary>
	public void SetPaused(bool bPaused)
	{
		if (animation != null && animation[m_ksWalkAnim] != null)
		{
			animation[m_ksWalkAnim].speed = bPaused ? 0.0f : 1.0f;
		}
	}

	/// <summary>
	/// What the enemy pays when it is killed.
	/// </summary>
	[SerializeField]
	private int m_iMoney;

	public int Money
	{
		get { return m_iMoney; }
	}
}
