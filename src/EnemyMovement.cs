using UnityEngine;

/// <summary>
/// Walks an enemy along its path of waypoints, from the spawn point to the centre, at its speed.
/// </summary>
public class EnemyMovement : MonoBehaviour
{
	[SerializeField]
	private float m_fSpeed;

	private GameObject[] m_aoPath;
	private int m_iNextPoint;

	public void StartPath(GameObject[] aoPath)
	{
		m_aoPath = aoPath;
		transform.position = aoPath[0].transform.position;
		m_iNextPoint = 1;
	}

	private void Update()
	{
		if (m_aoPath == null || EnemyManager.Instance.EnemiesPaused)
		{
			return;
		}

		float fStep = m_fSpeed * EnemyManager.Instance.SpeedFactor * Time.deltaTime;
		if (fStep < 0.0f)
		{
			WalkBack(-fStep);
		}
		while (fStep > 0.0f && m_iNextPoint < m_aoPath.Length)
		{
			Vector3 v3Target = m_aoPath[m_iNextPoint].transform.position;
			float fDistance = Vector3.Distance(transform.position, v3Target);
			if (fDistance <= fStep)
			{
				transform.position = v3Target;
				fStep -= fDistance;
				m_iNextPoint++;
			}
			else
			{
				transform.position += (v3Target - transform.position).normalized * fStep;
				fStep = 0.0f;
			}
		}

		if (m_iNextPoint >= m_aoPath.Length)
		{
			m_aoPath = null;
			GetComponent<BaseEnemy>().ReachCenter();
		}
	}

	/// <summary>
	/// Throws the enemy back along its path by that share of the way it has walked.
	/// </summary>
	public void ThrowBack(float fShare)
	{
		if (m_aoPath == null)
		{
			return;
		}
		float fWalked = Vector3.Distance(m_aoPath[m_iNextPoint - 1].transform.position, transform.position);
		for (int i = 1; i < m_iNextPoint; i++)
		{
			fWalked += Vector3.Distance(m_aoPath[i - 1].transform.position, m_aoPath[i].transform.position);
		}
		WalkBack(fShare * fWalked);
	}

	/// <summary>
	/// Back along the path, no further than its first point.
	/// </summary>
	private void WalkBack(float fStep)
	{
		while (fStep > 0.0f)
		{
			Vector3 v3Target = m_aoPath[m_iNextPoint - 1].transform.position;
			float fDistance = Vector3.Distance(transform.position, v3Target);
			if (fDistance > fStep)
			{
				transform.position += (v3Target - transform.position).normalized * fStep;
				fStep = 0.0f;
			}
			else
			{
				transform.position = v3Target;
				fStep = m_iNextPoint > 1 ? fStep - fDistance : 0.0f;
				m_iNextPoint = Mathf.Max(1, m_iNextPoint - 1);
			}
		}
	}

	/// <summary>
	/// How far the enemy still is from the centre: along its path on the ground, straight for a flyer.
	/// </summary>
	public float GetDistanceFromCenter(bool bIsOnGround, TowerXMLManager.eTowerType eTowerType)
	{
		if (m_aoPath == null)
		{
			return 0.0f;
		}
		if (!bIsOnGround)
		{
			return Vector3.Distance(transform.position, m_aoPath[m_aoPath.Length - 1].transform.position);
		}
		float fDistance = Vector3.Distance(transform.position, m_aoPath[m_iNextPoint].transform.position);
		for (int i = m_iNextPoint; i + 1 < m_aoPath.Length; i++)
		{
			fDistance += Vector3.Distance(m_aoPath[i].transform.position, m_aoPath[i + 1].transform.position);
		}
		return fDistance;
	}

	private float m_fSlowTimeLeft;

	/// <summary>
	/// The enemy walks at fFactor of its speed for fTime seconds of the match; a new slow down
	/// while it is slowed starts the time again.
	/// </summary>
	public void SlowDown(float fFactor, float fTime)
	{
		bool bSlowed = m_fSlowTimeLeft > 0.0f;
		m_fSlowTimeLeft = fTime;
		if (!bSlowed)
		{
			StartCoroutine(SlowedDown(fFactor));
		}
	}

	private System.Collections.IEnumerator SlowedDown(float fFactor)
	{
		float fSpeed = m_fSpeed;
		m_fSpeed *= fFactor;
		while (m_fSlowTimeLeft > 0.0f)
		{
			if (!EnemyManager.Instance.EnemiesPaused)
			{
				m_fSlowTimeLeft -= Time.deltaTime;
			}
			yield return null;
		}
		m_fSpeed = fSpeed;
	}
}
