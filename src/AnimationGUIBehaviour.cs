/*
 * Moves a GUI object to a new position with iTween, either straight there or along a path built
 * from a row of slot positions, and can fade it in from its start and out toward its end.
 * TriggerAnim chooses the kind of move from m_ePositioningAnimation and hands off to
 * CreateAnimation. CreateAnimation checks whether the target is one of the slots, builds m_av3Path
 * from the start, slot and final points, and starts the tween. When a fade flag is set, IsToFade
 * starts the tween instead, with CheckFade setting opacity on each update and EndFade hiding the
 * object at the end. SetSlotsPosition must be called before any animated case, because FindIndex
 * reads the slot array.
 */
using UnityEngine;

public class AnimationGUIBehaviour : MonoBehaviour 
{
	[SerializeField]
	private string m_sAnimationGUIName;

	[SerializeField]
	private PositioningAnimation m_ePositioningAnimation;

	[SerializeField]
	private iTween.EaseType m_eEasyType;

	[SerializeField]
	private float m_fTime;

	[SerializeField]
	private bool m_bFadeAtStartAnim;

	[SerializeField]
	private float m_fDistanceFromStart;

	[SerializeField]
	private bool m_bFadeAtEndAnim;

	[SerializeField]
	private float m_fDistanceFromEnd;

	[SerializeField]
	private GameObject m_oStartPosition;

	[SerializeField]
	private GameObject m_oFinalPosition;

	/// <summary>
	/// m_av3SlotsPosition is the slot row given by SetSlotsPosition. m_av3Path is the last path
	/// CreateAnimation built, and IsToFade and CheckFade read it again while the tween runs.
	/// </summary>
	private Vector3[] m_av3SlotsPosition;
	private Vector3[] m_av3Path;

	private Vector3 m_v3NewPos;
    private Vector3 m_v3InitPosForStartFade;

	/// <summary>
	/// Index of the slot equal to m_v3NewPos, or -1 when the target is not a slot. Throughout the
	/// class, -1 selects a straight move to m_v3NewPos instead of a path.
	/// </summary>
	private int m_iIndex = -1;

    /// <summary>
    /// Passed as the parameter of iTween callbacks, which are sent by message to the whole
    /// GameObject. The name lets CheckFade and EndFade ignore callbacks meant for another
    /// AnimationGUIBehaviour on the same object.
    /// </summary>
    private class FadeParams
    {
        public string sAnimationGUIName;
        public GameObject obj;

        public FadeParams(string sAnim, GameObject objInit)
        {
            this.sAnimationGUIName = sAnim;
            this.obj = objInit;
        }
    }

    public float fTime
	{
	    get { return m_fTime; }
	}

	public iTween.EaseType eEaseType
	{
	    get { return m_eEasyType; }
	}

	public void SetSlotsPosition(Vector3[] av3SlotsPosition)
	{
		m_av3SlotsPosition = av3SlotsPosition;
	}

	/// <summary>
	/// NO_ANIMATION and unknown values place the object at once. Only the start-to-first-slot case
	/// activates obj before moving it.
	/// </summary>
	public void TriggerAnim(GameObject obj, Vector3 v3NewPos)
	{
		m_v3NewPos = v3NewPos;
		switch (m_ePositioningAnimation)
		{
			case PositioningAnimation.FROM_STARTPOSITION_TO_LAST_SLOT_THROUGH_PREVIOUS_SLOTS_TO_NEWPOSITION:
				CreateAnimation(obj, true, -1);
				break;
			case PositioningAnimation.FROM_STARTPOSITION_TO_FIRST_SLOT_THROUGH_FOLLOWING_SLOTS_TO_NEWPOSITION:
				obj.SetActive(true);
				CreateAnimation(obj, true, 1, true);
				break;
			case PositioningAnimation.FROM_SLOT_POSITION_THROUGH_FOLLOWING_SLOTS_TO_FINALPOSITION:
				CreateAnimation(obj, false, 1);
				break;
			case PositioningAnimation.FROM_SLOT_POSITION_THROUGH_PREVIOUS_SLOTS_TO_FINALPOSITION:
				CreateAnimation(obj, false, -1, false, true);
				break;
			case PositioningAnimation.NO_ANIMATION:
				obj.transform.position = v3NewPos;
				break;
			default:
				obj.transform.position = v3NewPos;
				Debug.Log("The animation " + m_ePositioningAnimation.ToString() + " is not implemented yet!");
				break;
		}
	}

	/// <summary>
	/// Linear search that stops at the first slot equal to m_v3NewPos, using Unity's Vector3
	/// equality, which tolerates tiny differences.
	/// </summary>
	private void FindIndex()
	{
		m_iIndex = -1;
		for (int i = 0; i < m_av3SlotsPosition.Length && m_iIndex == -1; i++)
		{
			if (m_av3SlotsPosition[i] == m_v3NewPos)
				m_iIndex = i;
		}
	}

	private void Fade(GameObject obj, float fAlpha)
	{
		Fade(obj, fAlpha, false);
	}

	/// <summary>
	/// Sets alpha on the first supported component found: a DF sprite or texture sprite in DF mode,
	/// otherwise an sGUILabel's color or the renderer material's color. It then recurses into every
	/// child with bDeactivate false, so only the object passed in is ever deactivated.
	/// </summary>
	private void Fade(GameObject obj, float fAlpha, bool bDeactivate)
	{
	    if (DFSGUISettings.UsingDF)
	    {
	        dfSprite spriteDF = obj.GetComponent<dfSprite>();
	        if (spriteDF != null)
	        {
	            spriteDF.Opacity = fAlpha;
	        }
		    else
		    {
		        dfTextureSprite aux = obj.GetComponent<dfTextureSprite>();
		        if (aux != null)
		        {
		            aux.Opacity = fAlpha;
		        }
		    }
	    }
	    else
	    {
	        if (obj.renderer != null)
	        {
	            if (obj.GetComponent<sGUILabel>() == null)
	            {
	                Color color = obj.renderer.material.color;
	                color.a = fAlpha;
	                obj.renderer.material.color = color;
	            }
	            else
	            {
	                sGUILabel label = obj.GetComponent<sGUILabel>();
	                Color color = label.color;
	                color.a = fAlpha;
	                label.color = color;
	            }
	        }
	    }


	    if (obj.transform.childCount != 0)
		{
			for (int i = 0; i < obj.transform.childCount; i++)
			{
				Fade(obj.transform.GetChild(i).gameObject, fAlpha);
			}
		}
		if (bDeactivate)
			obj.SetActive(false);
	}

	/// <summary>
	/// Runs on every tween update. The start fade raises opacity from 0 to 1 over the first
	/// m_fDistanceFromStart units from m_v3InitPosForStartFade; for example, 0.3 units travelled
	/// with a distance of 1.2 gives 0.25. The start fade is applied second, so when both fades are
	/// on, its value is the one left after the update.
	/// </summary>
	private void CheckFade(FadeParams oFadeParams)
	{
	    if (!m_sAnimationGUIName.Equals(oFadeParams.sAnimationGUIName))
            return;

        if (m_bFadeAtEndAnim)
		{
			if (m_iIndex == -1)
			{
                // Opacity is the remaining distance over m_fDistanceFromEnd; e.g. 0.5 units left
                // with a distance of 2 gives 0.25. EndFade deactivates the object when the move ends.
                float fOpacity = Vector3.Distance(oFadeParams.obj.transform.position, m_v3NewPos) / m_fDistanceFromEnd;
				// A value above 1 means the object is still farther away than the fade distance,
				// so opacity stays as IsToFade set it.
				if (fOpacity <= 1.0f)
				{
					Fade(oFadeParams.obj, fOpacity);
				}
			}
			else
			{
                float fOpacity = Vector3.Distance(oFadeParams.obj.transform.position, m_av3Path[m_av3Path.Length - 1]) / m_fDistanceFromEnd;
				if (fOpacity <= 1.0f)
				{
					Fade(oFadeParams.obj, fOpacity);
				}
			}
		}

	    if (m_bFadeAtStartAnim)
	    {
            float fOpacity = Vector3.Distance(oFadeParams.obj.transform.position, m_v3InitPosForStartFade) / m_fDistanceFromStart;
	        if (fOpacity >= 0.0f)
	        {
	            // Past the fade distance the object stays fully opaque.
	            if (fOpacity > 1.0f)
				    fOpacity = 1.0f;
	            Fade(oFadeParams.obj, fOpacity);
	        }
	    }
    }

	/// <summary>
	/// Called by iTween when the move ends: with the end fade the object is faded out and deactivated.
	/// </summary>
	private void EndFade(FadeParams oFadeParams)
	{
		if (m_bFadeAtEndAnim && m_sAnimationGUIName.Equals(oFadeParams.sAnimationGUIName))
			Fade(oFadeParams.obj, 0.0f, true);
	}

	/// <summary>
	/// When either fade is on, this sets the opening opacity, starts the same move CreateAnimation
	/// would (to a position or along the path, depending on m_iIndex) with CheckFade and EndFade
	/// callbacks, and returns true so the caller skips its own tween. It must run after obj is
	/// placed at its start, because the start fade measures from that position.
	/// </summary>
	private bool IsToFade(GameObject obj)
	{
		if (m_bFadeAtEndAnim || m_bFadeAtStartAnim)
		{
            if (m_bFadeAtEndAnim)
			    Fade(obj, 1.0f);

	        if (m_bFadeAtStartAnim)
	        {
	            m_v3InitPosForStartFade = obj.transform.position;
				Fade(obj, 0.0f);
	        }

			if (m_iIndex == -1)
			{
				iTween.MoveTo(obj, iTween.Hash("time", m_fTime, "easetype", m_eEasyType, "position", m_v3NewPos, 
					"onupdate", "CheckFade", "onupdatetarget", this.gameObject, "onupdateparams", new FadeParams(m_sAnimationGUIName, obj),
					"oncomplete", "EndFade", "oncompletetarget", this.gameObject, "oncompleteparams", new FadeParams(m_sAnimationGUIName, obj)));
			}
			else
			{
				iTween.MoveTo(obj, iTween.Hash("time", m_fTime, "easetype", m_eEasyType, "path", m_av3Path,
					"onupdate", "CheckFade", "onupdatetarget", this.gameObject, "onupdateparams", new FadeParams(m_sAnimationGUIName, obj),
					"oncomplete", "EndFade", "oncompletetarget", this.gameObject, "oncompleteparams", new FadeParams(m_sAnimationGUIName, obj)));
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// These overloads fill in defaults: bFromStartPosition false, iSign 1, bToFirstSlot false,
	/// bSlotPos false.
	/// </summary>
	private void CreateAnimation(GameObject obj)
	{
		CreateAnimation(obj, false, 1);
	}

	private void CreateAnimation(GameObject obj, bool bFromStartPosition)
	{
		CreateAnimation(obj, bFromStartPosition, 1);
	}

	private void CreateAnimation(GameObject obj, bool bFromStartPosition, int iSign)
	{
		CreateAnimation(obj, bFromStartPosition, iSign, false);
	}

	private void CreateAnimation(GameObject obj, bool bFromStartPosition, int iSign, bool bToFirstSlot)
	{
		CreateAnimation(obj, bFromStartPosition, iSign, bToFirstSlot, false);
	}

	/// <summary>
	/// The path holds the slots walked, plus one point for the start and one for the final position
	/// when each is used. Traced with five slots and m_iIndex 2: from the start to the first slot
	/// gives start,s0,s1,s2; from the start backwards gives start,s4,s3,s2; forward from the slot
	/// gives s2,s3,s4; backwards from the slot gives s2,s1,s0. Each path gains m_oFinalPosition's
	/// point at the end when that object is set.
	/// </summary>
	private void CreateAnimation(GameObject obj, bool bFromStartPosition, int iSign, bool bToFirstSlot, bool bSlotPos)
	{
		FindIndex();
		if (m_iIndex == -1)
		{
			if (!IsToFade(obj))
			{
				iTween.MoveTo(obj, iTween.Hash("time", m_fTime, "easetype", m_eEasyType, "position", m_v3NewPos));
			}
		}
		else
		{
			int length = bFromStartPosition ? 2 : 1;
			// This is the number of slots walked minus one: m_iIndex when heading toward slot 0,
			// or Length-1-m_iIndex when heading toward the last slot. Adding length restores that
			// one slot, plus the start point when it is used.
			int iFinalIndex = (bToFirstSlot ? m_iIndex : (bSlotPos ? m_iIndex : m_av3SlotsPosition.Length-1-m_iIndex)) + length;

			iFinalIndex += (m_oFinalPosition != null) ? 1 : 0;

			m_av3Path = new Vector3[iFinalIndex];
			if (bFromStartPosition)
			{
				// The start point is both the first path point and where obj is placed at once.
				// Here the z nudge applies only outside DF, while the final point below is nudged
				// in both modes.
				Vector3 v3NewPosition = m_oStartPosition.transform.position;
                if (!DFSGUISettings.UsingDF)
                {
                    v3NewPosition.z += 0.003001f;
                }
				obj.transform.position = v3NewPosition;
				m_av3Path[0] = v3NewPosition;
			}
			if (iSign == 1)
			{
				if (bToFirstSlot)
				{
					for (int i = 0; i <= m_iIndex; ++i)
					{
						m_av3Path[i + (bFromStartPosition ? 1 : 0)] = m_av3SlotsPosition[i];
					}
				}
				else
				{
					for (int i = m_iIndex; i < m_av3SlotsPosition.Length; ++i)
					{
						// The index is shifted so that slot m_iIndex lands at 0, or at 1 after the
						// start point.
						m_av3Path[i - (bFromStartPosition ? m_iIndex - 1 : m_iIndex)] = m_av3SlotsPosition[i];
					}
				}
			}
			else
			{
				if (bSlotPos)
				{
					for (int i = m_iIndex; i >= 0; --i)
					{
						// Writing from m_iIndex down to 0 puts the slots in reverse order, so the
						// walk ends at slot 0.
						m_av3Path[bFromStartPosition ? m_iIndex - (i - 1) : m_iIndex - i] = m_av3SlotsPosition[i];
					}
				}
				else
				{
					for (int i = m_av3SlotsPosition.Length - 1; i > m_iIndex - 1; --i)
					{
						// Slots are written from the last one down to m_iIndex, so the walk ends
						// at the target slot.
						m_av3Path[bFromStartPosition ? m_av3SlotsPosition.Length - 1 - (i - 1) : m_av3SlotsPosition.Length - 1 - i] = m_av3SlotsPosition[i];
					}
				}
			}

			if (m_oFinalPosition != null)
			{
				Vector3 v3NewPosition = m_oFinalPosition.transform.position;
				v3NewPosition.z += 0.003001f;
				// In the cases without a start point, path[0] is the slot at m_iIndex, so obj
				// jumps there before moving.
				obj.transform.position = m_av3Path[0];
				m_av3Path[m_av3Path.Length - 1] = v3NewPosition;
			}

			if (!IsToFade(obj))
			{
				iTween.MoveTo(obj, iTween.Hash("time", m_fTime, "easetype", m_eEasyType, "path", m_av3Path));
			}
		}
	}
}
