using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class SFXManager : Singleton<SFXManager>
{
	/// <summary>
	/// Plays an instance of the effect and returns its id.
	/// </summary>
	public int Play(SFXEnum eSFX, bool bLoop)
	{
		return -1;
	}

	public int Play(SFXEnum eSFX, Vector3 v3Pos, bool bLoop)
	{
		return -1;
	}

	public GameObject GetSFX(SFXEnum eSFX, int iID)
	{
		return null;
	}

	public GameObject[] GetAllSFX(SFXEnum eSFX)
	{
		return new GameObject[0];
	}

	public bool IsPlaying(SFXEnum eSFX, int iID)
	{
		return false;
	}

	public void Pause(SFXEnum eSFX, int iID)
	{
	}

	public void Unpause(SFXEnum eSFX, int iID)
	{
	}

	public void PauseAll(SFXEnum eSFX, bool bNow)
	{
	}

	public void UnpauseAll(SFXEnum eSFX, bool bNow)
	{
	}

	public void StopAll(SFXEnum eSFX, bool bNow)
	{
	}
}
