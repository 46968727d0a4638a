using UnityEngine;
using System.Collections.Generic;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class EnemyManager : Singleton<EnemyManager>
{
	public enum eEnemyType
	{
		TINYWINGS,
		ANGRYBIRD,
		MOSQUITO,
		TIGERMOSQUITO,
		HALFSTEP,
		SHORTSTEP,
		BIGFOOT,
		HEAVYWALKER,
		PIGDOG,
		BOARDOG,
		YAK,
		BIGYAK,
		IRONSHELL,
		SHELLREACTOR
	}

	public List<BaseEnemy> GetAllEnemyInRay(Vector3 v3Pos, float fRadius)
	{
		return new List<BaseEnemy>();
	}

	public void PauseForCircleRotation()
	{
	}

	public void UnPauseAfterCircleRotation(bool bStayPaused)
	{
	}

	public void UpdateUnlockedEnemies()
	{
	}
}
