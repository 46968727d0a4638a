using UnityEngine;
using System.Collections.Generic;
using LantaRa;

/// <summary>
/// Pools the sound and particle effects, one pool per SFXEnum value, made from the effect prefabs.
/// Play returns the instance id that the other calls take; an instance is free again once its
/// clip and sound have ended.
/// </summary>
public class SFXManager : Singleton<SFXManager>
{
	[System.Serializable]
	public class SFXInfo
	{
		public SFXEnum m_eSFX;
		public GameObject m_oPrefab;
		public int m_iPoolSize;
	}

	[SerializeField] private SFXInfo[] m_aoSFX = null;

	private Dictionary<SFXEnum, GameObject[]> m_dicPools = new Dictionary<SFXEnum, GameObject[]>();
	private HashSet<GameObject> m_aoPaused = new HashSet<GameObject>();
	private Dictionary<SFXEnum, int> m_dicLastPlayed = new Dictionary<SFXEnum, int>();

	private GameObject[] GetPool(SFXEnum eSFX)
	{
		GameObject[] aoPool;
		if (!m_dicPools.TryGetValue(eSFX, out aoPool))
		{
			SFXInfo oInfo = System.Array.Find(m_aoSFX, s => s.m_eSFX == eSFX);
			aoPool = new GameObject[oInfo == null ? 0 : oInfo.m_iPoolSize];
			for (int i = 0; i < aoPool.Length; i++)
			{
				aoPool[i] = (GameObject)Instantiate(oInfo.m_oPrefab);
				aoPool[i].transform.parent = transform;
				aoPool[i].SetActive(false);
			}
			m_dicPools[eSFX] = aoPool;
		}
		return aoPool;
	}

	/// <summary>
	/// Plays an instance of the effect and returns its id.
	/// </summary>
	public int Play(SFXEnum eSFX, bool bLoop)
	{
		GameObject[] aoPool = GetPool(eSFX);
		int iID = System.Array.FindIndex(aoPool, o => !o.activeSelf);
		if (iID < 0)
		{
			// All instances are busy (sounds play in real time, so they overlap at a high game
			// speed): the one after the last played starts again.
			if (aoPool.Length == 0)
			{
				return -1;
			}
			m_dicLastPlayed.TryGetValue(eSFX, out iID);
			iID = (iID + 1) % aoPool.Length;
		}
		m_dicLastPlayed[eSFX] = iID;
		GameObject oSFX = aoPool[iID];
		m_aoPaused.Remove(oSFX);
		oSFX.SetActive(true);
		if (oSFX.animation != null)
		{
			oSFX.animation.wrapMode = bLoop ? WrapMode.Loop : WrapMode.Once;
			oSFX.animation.Play();
		}
		if (oSFX.audio != null)
		{
			oSFX.audio.loop = bLoop;
			oSFX.audio.Play();
		}
		return iID;
	}

	public int Play(SFXEnum eSFX, Vector3 v3Pos, bool bLoop)
	{
		int iID = Play(eSFX, bLoop);
		if (iID >= 0)
		{
			GetSFX(eSFX, iID).transform.position = v3Pos;
		}
		return iID;
	}

	public GameObject GetSFX(SFXEnum eSFX, int iID)
	{
		GameObject[] aoPool = GetPool(eSFX);
		return iID >= 0 && iID < aoPool.Length ? aoPool[iID] : null;
	}

	public GameObject[] GetAllSFX(SFXEnum eSFX)
	{
		return GetPool(eSFX);
	}

	public bool IsPlaying(SFXEnum eSFX, int iID)
	{
		GameObject oSFX = GetSFX(eSFX, iID);
		return oSFX != null && oSFX.activeSelf;
	}

	public void Pause(SFXEnum eSFX, int iID)
	{
		GameObject oSFX = GetSFX(eSFX, iID);
		if (oSFX != null && oSFX.activeSelf && m_aoPaused.Add(oSFX) && oSFX.audio != null)
		{
			oSFX.audio.Pause();
		}
	}

	public void Unpause(SFXEnum eSFX, int iID)
	{
		GameObject oSFX = GetSFX(eSFX, iID);
		if (oSFX != null && m_aoPaused.Remove(oSFX) && oSFX.audio != null)
		{
			oSFX.audio.Play();
		}
	}

	public void PauseAll(SFXEnum eSFX, bool bNow)
	{
		for (int i = 0; i < GetPool(eSFX).Length; i++)
		{
			Pause(eSFX, i);
		}
	}

	public void UnpauseAll(SFXEnum eSFX, bool bNow)
	{
		for (int i = 0; i < GetPool(eSFX).Length; i++)
		{
			Unpause(eSFX, i);
		}
	}

	/// <summary>
	/// bNow: the instances stop at once; otherwise they end their clip and sound first.
	/// </summary>
	public void StopAll(SFXEnum eSFX, bool bNow)
	{
		foreach (GameObject oSFX in GetPool(eSFX))
		{
			m_aoPaused.Remove(oSFX);
			if (oSFX.animation != null)
			{
				oSFX.animation.wrapMode = WrapMode.Once;
			}
			if (oSFX.audio != null)
			{
				oSFX.audio.loop = false;
			}
			if (bNow)
			{
				oSFX.SetActive(false);
			}
		}
	}

	private void Update()
	{
		foreach (GameObject[] aoPool in m_dicPools.Values)
		{
			foreach (GameObject oSFX in aoPool)
			{
				if (oSFX.activeSelf && !m_aoPaused.Contains(oSFX)
				    && (oSFX.animation == null || !oSFX.animation.isPlaying)
				    && (oSFX.audio == null || !oSFX.audio.isPlaying))
				{
					oSFX.SetActive(false);
				}
			}
		}
	}
}
