using UnityEngine;
using System.Collections.Generic;
using System;

using UnityEngine.UI;

/// <summary>
/// Slides a RectTransform with iTween between its Awake position and a target. It can also fade
/// every Graphic by distance from the original position.
/// </summary>
public class GUI_Animated_Element : MonoBehaviour 
{
    #region Variables
    [SerializeField]
    private float m_fTime;
    [SerializeField]
    private iTween.EaseType m_eEasyType;
    [SerializeField]
    private bool m_bFade = true;

    private List<Graphic> m_lGraphics = new List<Graphic>();
    /// <summary>
    /// The position that it's going to move via iTween, when call the method PlayForw,
    /// otherwise it's going to be the original position when call PlayBackw
    /// </summary>
    private Vector3 m_vOriginalPosition;
    /// <summary>
    /// The distance from the start position to the end position via iTween
    /// </summary>
    private float m_fCurrentDistance;
    /// <summary>
    /// The RectTransform of the GameObject
    /// </summary>
    private RectTransform m_rect;
    /// <summary>
    /// The action that it's going to call when the iTween finish
    /// </summary>
    private Action m_aAction;
    /// <summary>
    /// If the animation is running
    /// </summary>
    private bool m_bRunning;
    #endregion //Variables

    #region Properties
    /// <summary>
    /// Get and set the original position
    /// </summary>
    public Vector3 OriginalPosition
    {
        get { return m_vOriginalPosition; }
        set { m_vOriginalPosition = value; }
    }
    #endregion

    #region Unity Methods
    /// <summary>
    /// When the game component awake
    /// </summary>
    private void Awake()
    {
        m_rect = this.GetComponent<RectTransform>();
        // The rest position is captured once in Awake. PlayBackWard always returns here unless
        // OriginalPosition is set.
        m_vOriginalPosition = m_rect.anchoredPosition3D;

        m_bRunning = false;

        Graphic t_graphic = this.GetComponent<Graphic>();
        if (t_graphic != null)
            m_lGraphics.Add(t_graphic);
        // GetComponentsInChildren includes this object, so its own Graphic is added twice. Both
        // entries get the same alpha.
        Graphic[] t_graphics = this.gameObject.GetComponentsInChildren<Graphic>();
        if (t_graphics != null)
        {
            for (int i = 0; i < t_graphics.Length; i++)
            {
                m_lGraphics.Add(t_graphics[i]);
            }
        }
    }
    #endregion //Unity Methods

    #region Methods
    /// <summary>
    /// Animate to a position. Set the original position to the desire position
    /// </summary>
    /// <param name="vToPosition">The position to animate</param>
    public void PlayForward(Vector3 vToPosition, Action oCompleteMethod = null)
    {
        // The distance is measured from the original position, not the current one. Fade uses it
        // as the full-scale reference for alpha, so a running tween keeps its own.
        if (!m_bRunning)
            m_fCurrentDistance = Vector3.Distance(vToPosition, m_vOriginalPosition);
        Play(vToPosition, oCompleteMethod);
    }

    /// <summary>
    /// Animate to the original position then the original position it's the position
    /// when the GameObject awake, it's not recommend modify the position in runtime
    /// </summary>
    public void PlayBackWard(Action oCompleteMethod = null)
    {
        if (!m_bRunning)
            m_fCurrentDistance = Vector3.Distance(m_vOriginalPosition, m_rect.anchoredPosition3D);
        Play(m_vOriginalPosition, oCompleteMethod);
    }

    private void Play(Vector3 vToPosition, Action oCompleteMethod)
    {
        // Calls made during a running tween are dropped, including their completion callbacks.
        if (m_bRunning)
        { return; }

        m_aAction = oCompleteMethod;

        m_bRunning = true;
        // The tween ignores time scale, so panels still move while the game is paused.
        iTween.ValueTo(this.gameObject, iTween.Hash("time", m_fTime,
                                                "ignoretimescale", true,
                                                "easetype", m_eEasyType,
                                                "from", m_rect.anchoredPosition3D,
                                                "to", vToPosition,
                                                "onupdate", "UpdateUIPos",
                                                "onupdatetarget", this.gameObject,
                                                "oncomplete", "AnimationCompleted",
                                                "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// Call when the iTween it's finish
    /// </summary>
    private void AnimationCompleted()
    {
        Fade();

        if (m_aAction != null)
        {
            m_aAction();
        }

        // The flag is cleared after the callback. A Play call made from inside the callback is
        // therefore ignored.
        m_bRunning = false;
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// Update the position of the rect transform, it's calld by the iTween component
    /// </summary>
    /// <param name="v3Pos">The position updated</param>
    private void UpdateUIPos(Vector3 v3Pos)
    {
        m_rect.anchoredPosition3D = v3Pos;

        Fade();
    }
    #endregion //Callbacks
    #region Auxiliary
    private void Fade()
    {
        if (m_lGraphics == null || m_lGraphics.Count <= 0 || !m_bFade)
        { return; }

        // Alpha is the distance from the original position divided by the tween distance. For
        // example, 50 units out of 200 gives an alpha of 0.25, so the element is invisible at rest
        // and opaque at the far point. With a zero tween distance the element is at rest.
        float t_fDistance = Vector3.Distance(m_vOriginalPosition, m_rect.anchoredPosition3D);
        float t_fNewAlpha = m_fCurrentDistance > 0f ? t_fDistance / m_fCurrentDistance : 0f;

        foreach (Graphic t_graphic in m_lGraphics)
        {
            Color t_color = t_graphic.color;
            t_color.a = t_fNewAlpha;
            t_graphic.color = t_color;
        }
    }
    #endregion
}
