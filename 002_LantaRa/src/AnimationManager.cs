using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class AnimationManager : MonoBehaviour
{
	public delegate void AnimationManagerEvent();
	public event AnimationManagerEvent OnAnimFinished;

	public void PlayAnimation(string sAnimName, bool bRestart)
	{
	}

	public void PlayAnimationOnPoseFrame(string sAnimName)
	{
	}

	public void PlayRandomAnimation()
	{
	}

	public void PauseAnim()
	{
	}

	public void UnPauseAnim()
	{
	}
}
