// Host part of the scenes (not game code): the enemies as the scenes hold them. In Unity each enemy
// was a prefab with its numbers in the inspector, and the wiki's entries repeated them; both builders
// read this one table.
using System;

public static partial class SceneBuilders
{
	/// <summary>An enemy prefab's inspector numbers: energy, lives it takes at the centre (-1 all), barrier (0..10), speed (units a second), money it pays when killed.</summary>
	public struct EnemyStats
	{
		public EnemyManager.eEnemyType m_eType;
		public bool m_bFlying;
		public int m_iEnergy;
		public int m_iDamage;
		public float m_fBarrier;
		public float m_fSpeed;
		public int m_iMoney;

		public EnemyStats(EnemyManager.eEnemyType eType, bool bFlying, int iEnergy, int iDamage, float fBarrier, float fSpeed, int iMoney)
		{
			m_eType = eType;
			m_bFlying = bFlying;
			m_iEnergy = iEnergy;
			m_iDamage = iDamage;
			m_fBarrier = fBarrier;
			m_fSpeed = fSpeed;
			m_iMoney = iMoney;
		}
	}

	public static readonly EnemyStats[] m_aoEnemyStats =
	{
		new EnemyStats(EnemyManager.eEnemyType.TINYWINGS, true, 3, 1, 0f, 0.30f, 4),
		new EnemyStats(EnemyManager.eEnemyType.ANGRYBIRD, true, 6, 1, 1f, 0.36f, 7),
		new EnemyStats(EnemyManager.eEnemyType.MOSQUITO, true, 4, 1, 0f, 0.42f, 5),
		new EnemyStats(EnemyManager.eEnemyType.TIGERMOSQUITO, true, 10, 2, 2f, 0.38f, 12),
		new EnemyStats(EnemyManager.eEnemyType.HALFSTEP, false, 5, 1, 0f, 0.20f, 5),
		new EnemyStats(EnemyManager.eEnemyType.SHORTSTEP, false, 8, 1, 1f, 0.24f, 8),
		new EnemyStats(EnemyManager.eEnemyType.BIGFOOT, false, 30, 3, 4f, 0.12f, 25),
		new EnemyStats(EnemyManager.eEnemyType.HEAVYWALKER, false, 60, -1, 8f, 0.08f, 50),
		new EnemyStats(EnemyManager.eEnemyType.PIGDOG, false, 12, 1, 2f, 0.30f, 12),
		new EnemyStats(EnemyManager.eEnemyType.BOARDOG, false, 18, 2, 3f, 0.28f, 16),
		new EnemyStats(EnemyManager.eEnemyType.YAK, false, 25, 2, 5f, 0.16f, 20),
		new EnemyStats(EnemyManager.eEnemyType.BIGYAK, false, 45, 3, 7f, 0.14f, 35),
		new EnemyStats(EnemyManager.eEnemyType.IRONSHELL, false, 35, 2, 10f, 0.12f, 30),
		new EnemyStats(EnemyManager.eEnemyType.SHELLREACTOR, false, 50, 3, 9f, 0.15f, 40),
	};
}
