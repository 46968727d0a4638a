using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class BaseEnemy : MonoBehaviour
{
	public EnemyManager.eEnemyType m_eEnemyType;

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
}
