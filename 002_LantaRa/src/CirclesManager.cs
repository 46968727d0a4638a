using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class CirclesManager : Singleton<CirclesManager>
{
	public bool IsAnyCircleRotating()
	{
		return false;
	}

	public void DiscardTouch()
	{
	}

	public void RestoreTouch()
	{
	}
}
