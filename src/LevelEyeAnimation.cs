/*
 * Plays an eye animation on a level icon, choosing at random between a transform animation on this
 * object and a texture animation on its first child. The texture animation is a dfSpriteAnimation
 * when DFSGUISettings.UsingDF is set, and an AnimationManager otherwise. Each transform animation
 * schedules CheckRandomPlay after its clip length through TimerUtils, and each texture animation's
 * completion event starts the transform animation, so the cycle keeps going.
 */
using UnityEngine;

public class LevelEyeAnimation : MonoBehaviour 
{
    
	private const float mk_fChildYOffset = 0.027f;
	/// <summary>
	/// The same shift is used in both modes: local units without DF, and DF Position units with it.
	/// </summary>
	private const float mk_fChildYOffsetDF = 25f;

	private AnimationManager m_oEyeAnimation;
	private dfSpriteAnimation m_oEyeAnimationDF;

	private TimerUtils m_oTimer;

	// Use this for initialization
	void Start () 
	{
        
	    if (DFSGUISettings.UsingDF)
	    {
	        m_oEyeAnimationDF = transform.GetChild(0).GetComponent<dfSpriteAnimation>();
			// Completion of the texture animation always leads into the transform animation.
			m_oEyeAnimationDF.AnimationCompleted += PlayTransformAnimation;
	    }
	    else
	    {
	        m_oEyeAnimation = transform.GetChild(0).GetComponent<AnimationManager>();
	        m_oEyeAnimation.OnAnimFinished += PlayTransformAnimation;
	    }
		
	    Vector3 v3Pos;
	    // The object's y is lowered by the offset and each child's y is raised by it, which
	    // counters the object's shift for its children.
	    if (DFSGUISettings.UsingDF)
	    {
	        dfSprite parentEye = GetComponent<dfSprite>();
	        v3Pos = parentEye.Position;
	        v3Pos.y -= mk_fChildYOffsetDF;
	        parentEye.Position = v3Pos;

	        for (int i = 0; i < transform.childCount; ++i)
	        {
	            var child = transform.GetChild(i);
	            var aux = child.GetComponent<dfSprite>().Position;
	            aux.y += mk_fChildYOffsetDF;
	            child.GetComponent<dfSprite>().Position = aux;
	        }

	    }
	    else
	    {
	        v3Pos = transform.localPosition;
	        v3Pos.y -= mk_fChildYOffset;
	        transform.localPosition = v3Pos;

	        for (int i = 0; i < transform.childCount; ++i)
	        {
	            Transform child = transform.GetChild(i);
	            Vector3 childPos = child.localPosition;
	            childPos.y += mk_fChildYOffset;
	            child.localPosition = childPos;
	        }
	    }
		// Added at run time; this timer drives each repeat of CheckRandomPlay.
		m_oTimer = gameObject.AddComponent<TimerUtils>();
		CheckRandomPlay();
	}
	
	// Update is called once per frame
	void Update () 
	{
	    
	}

	private void CheckRandomPlay()
	{
		// Random.value lies between 0 and 1, so each branch has roughly even odds.
		float fProbability = Random.value;
		if (DFSGUISettings.UsingDF)
		{
            // With DF, nothing new starts while the sprite animation is still playing; its
            // completion event continues the cycle instead.
            if (!m_oEyeAnimationDF.IsPlaying)
                {
                    if (fProbability >= 0.5f)
                        PlayTransformAnimation();
                    else
                    {
                        animation.Stop();
                        PlayTextureAnim();
                    }
                }
		}
		else
		{
			if (fProbability >= 0.5f)
				PlayTransformAnimation();
			else
			{
				// The transform animation is stopped before the texture animation starts.
				animation.Stop();
				PlayTextureAnim();
			}
		}
	}

	private void PlayTransformAnimation()
	{
		animation.Play();
		// CheckRandomPlay runs again once the clip's length has passed.
		m_oTimer.Start(animation.clip.length, CheckRandomPlay);
	}

    /// <summary>
    /// Matches the signature of dfSpriteAnimation.AnimationCompleted.
    /// </summary>
    private void PlayTransformAnimation(dfTweenPlayableBase sender)
    {
        PlayTransformAnimation();
    }

	private void PlayTextureAnim()
	{
        if (DFSGUISettings.UsingDF)
        {
            m_oEyeAnimationDF.Play();
        }
        else
            m_oEyeAnimation.PlayRandomAnimation();
	}
}
