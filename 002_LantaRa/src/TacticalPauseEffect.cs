using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class TacticalPauseEffect : MonoBehaviour
{
	public float RemainingTimeToNormalEffect()
	{
		return 0.0f;
	}

	public void StopEffect()
	{
	}
}
