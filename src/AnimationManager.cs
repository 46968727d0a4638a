using UnityEngine;

/// <summary>
/// Plays the named clips of its object's Animation, pauses and resumes them and tells when a
/// played clip has ended.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	public delegate void AnimationManagerEvent();
	public event AnimationManagerEvent OnAnimFinished;

	private string m_sCurrentAnim;
	private bool m_bPaused;

	public void PlayAnimation(string sAnimName, bool bRestart)
	{
		if (bRestart || m_sCurrentAnim != sAnimName || !animation.isPlaying)
		{
			animation.Stop();
			animation.Play(sAnimName);
		}
		m_sCurrentAnim = sAnimName;
		SetSpeed();
	}

	/// <summary>
	/// Shows the clip's first frame, without playing it.
	/// </summary>
	public void PlayAnimationOnPoseFrame(string sAnimName)
	{
		animation.Stop();
		AnimationState oState = animation[sAnimName];
		if (oState != null)
		{
			oState.time = 0.0f;
			oState.enabled = true;
			animation.Sample();
			oState.enabled = false;
		}
		m_sCurrentAnim = null;
	}

	public void PlayRandomAnimation()
	{
		int iClip = Random.Range(0, animation.GetClipCount());
		foreach (AnimationState oState in animation)
		{
			if (iClip-- == 0)
			{
				PlayAnimation(oState.name, true);
			}
		}
	}

	public void PauseAnim()
	{
		m_bPaused = true;
		SetSpeed();
	}

	public void UnPauseAnim()
	{
		m_bPaused = false;
		SetSpeed();
	}

	private void SetSpeed()
	{
		if (m_sCurrentAnim != null && animation[m_sCurrentAnim] != null)
		{
			animation[m_sCurrentAnim].speed = m_bPaused ? 0.0f : 1.0f;
		}
	}

	private void Update()
	{
		if (m_sCurrentAnim != null && !m_bPaused && !animation.IsPlaying(m_sCurrentAnim))
		{
			m_sCurrentAnim = null;
			if (OnAnimFinished != null)
			{
				OnAnimFinished();
			}
		}
	}
}
