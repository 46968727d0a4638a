/*
 * Drives a UI button's visual feedback from Enter, Exit, Down and Up calls made from outside. Each
 * call plays its assigned clip on the sibling Animation component, toggles the highlight object
 * and resizes the icon. Awake checks the setup and sets m_bChecked; until it is set, every event
 * method returns at once. While the pointer stays over the button, Update calls Over each frame so
 * the over clip can start once m_bAnim is cleared and the button is not held. Down also plays a
 * click sound, and Up also plays a haptic effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseButtonGUI : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Time to show the tool tip creation
    /// </summary>
    private const float mk_fTimeBeforeShowToolTip = 0.2f;
    #endregion

    #region Variables
    [SerializeField]
    private Image m_imgIcon;
    [SerializeField]
    private GameObject m_oHighlight;
    /// <summary>
    /// Active when the game start
    /// </summary>
    [SerializeField]
    private bool m_bActiveInStandalone = true;
    [SerializeField]
    private AudioClip m_oClickAudio;
    [SerializeField]
    private AnimationClip m_oButtonDown;
    [SerializeField]
    private AnimationClip m_oButtonUp;
    [SerializeField]
    private AnimationClip m_oButtonEnter;
    [SerializeField]
    private AnimationClip m_oButtonExit;
    [SerializeField]
    private AnimationClip m_oButtonOver;
    [SerializeField]
    private string m_sToolTipText = string.Empty;
    /// <summary>
    /// Store the icon scale when the button is off
    /// </summary>
    private Vector3 m_vIconScaleOff;
    /// <summary>
    /// Store the icon scale when the button is on
    /// </summary>
    private Vector3 m_vIconScaleOn;
    private Animation m_oButtonAnimation;
    /// <summary>
    /// m_bOver marks the pointer as over the button, m_bUp marks it as not pressed, m_bAnim stays
    /// set from a clip start until FinishedAnim, and m_oLastAnimPlayed is what Over compares
    /// against.
    /// </summary>
    private bool m_bOver;
    private bool m_bUp = true;
    private bool m_bChecked;
    private bool m_bAnim;
    private AnimationClip m_oLastAnimPlayed;
    #endregion

    #region Unity methods
    private void Awake()
    {
        m_oButtonAnimation = this.gameObject.GetComponent<Animation>();
        if (m_imgIcon != null)
        { 
            m_vIconScaleOff = m_imgIcon.rectTransform.localScale;
            // The on scale adds 0.1 to each axis of the off scale, so (1,1,1) becomes
            // (1.1,1.1,1.1).
            m_vIconScaleOn = m_vIconScaleOff + new Vector3(0.1f, 0.1f, 0.1f);
        }
        if (m_oButtonAnimation != null)
        {
            // A clip assigned in the inspector but not added to the Animation component stops the
            // check here and leaves m_bChecked false, so the button ignores all events.
            if (m_oButtonDown != null && m_oButtonAnimation.GetClip(m_oButtonDown.name) == null)
            {
                Debug.LogError("There's no animation clip " + m_oButtonDown.name + " on " + this.gameObject.name);
                return;
            }
            if (m_oButtonUp != null && m_oButtonAnimation.GetClip(m_oButtonUp.name) == null)
            {
                Debug.LogError("There's no animation clip " + m_oButtonUp.name + " on " + this.gameObject.name);
                return;
            }

            m_bChecked = true;
        }
        else
        {
            // With no Animation component, m_bChecked also stays false.
            Debug.LogError("There's no Animation component on " + this.gameObject.name);
        }
    }

    private void OnEnable()
    {
        if (!m_bChecked)
        {
            return;
        }

        if (m_oHighlight != null)
        {
            m_oHighlight.SetActive(false);
        }

        // Re-enabling resets the button to up and not hovered, so a button disabled while held or
        // hovered does not resume the Over polling.
        m_bUp = true;
        m_bOver = false;
    }

    private void Update()
    {
        // Over is polled every frame because the over clip may only start after the clip started
        // by another event has cleared m_bAnim.
        if (m_bOver)
        {
            Over();
        }
    }
    #endregion

    #region Events
    /// <summary>
    /// Method that receive the generic Enter event
    /// </summary>
    public void Enter()
    {
        if (!m_bChecked)
        {
            return;
        }

        if (m_oButtonEnter != null)
        {
            m_bAnim = true;
            // Recording the clip lets Over start the over clip again after this one, because the
            // last clip played is no longer the over clip.
            m_oLastAnimPlayed = m_oButtonEnter;
            StartCoroutine(AnimationPlayIgnoreTimeScale.Play(m_oButtonAnimation, m_oButtonEnter.name, true, FinishedAnim));
        }

        if (m_oHighlight != null)
        {
            m_oHighlight.SetActive(true);
        }

        if (m_imgIcon != null)
        {
            m_imgIcon.rectTransform.localScale = m_vIconScaleOn;
        }

        // Setting this starts the per-frame Over polling in Update; Exit clears it.
        m_bOver = true;
    }

    /// <summary>
    /// Method that receive the generic Exit event
    /// </summary>
    public void Exit()
    {
        if (!m_bChecked)
        {
            return;
        }

        if (m_oButtonExit != null)
        {
            m_bAnim = true;
            m_oLastAnimPlayed = m_oButtonExit;
            StartCoroutine(AnimationPlayIgnoreTimeScale.Play(m_oButtonAnimation, m_oButtonExit.name, true, FinishedAnim));
        }

        if (m_oHighlight != null)
        {
            m_oHighlight.SetActive(false);
        }

        if (m_imgIcon != null)
        {
            m_imgIcon.rectTransform.localScale = m_vIconScaleOff;
        }

        m_bOver = false;
    }

    /// <summary>
    /// Method that control the button while it's over after the Enter
    /// </summary>
    private void Over()
    {
        if (!m_bChecked)
        {
            return;
        }

        // Starts the over clip at most once per stretch of hovering. It waits while a clip is
        // running or the button is held, and a last clip equal to the over clip blocks replays.
        if (!m_bAnim && m_bUp && m_oLastAnimPlayed != m_oButtonOver && m_oButtonOver != null)
        {
            m_bAnim = true;
            m_oLastAnimPlayed = m_oButtonOver;
            StartCoroutine(AnimationPlayIgnoreTimeScale.Play(m_oButtonAnimation, m_oButtonOver.name, true, FinishedAnim));
        }
    }

    /// <summary>
    /// Method that receive the generic down event
    /// </summary>
    public void Down()
    {
        if (!m_bChecked)
        {
            return;
        }

        if (m_oButtonDown != null)
        {
            m_bAnim = true;
            m_oLastAnimPlayed = m_oButtonDown;
            StartCoroutine(AnimationPlayIgnoreTimeScale.Play(m_oButtonAnimation, m_oButtonDown.name, true, FinishedAnim));

			// The click sound goes through the SoundManager singleton and only plays when a down
			// clip is assigned.
			LantaRa.Singleton<SoundManager>.Instance.PlaySoundOneShot(m_oClickAudio);
        }

        // Keeps Over from starting the over clip while the button is pressed.
        m_bUp = false;
    }

    /// <summary>
    /// Method that receive the generic up event
    /// </summary>
    public void Up()
    {
        if (!m_bChecked)
        {
            return;
        }

        // Uses Unity's implicit bool conversion on the clip, which acts here as the null check the
        // other events use.
        if (m_oButtonUp)
        {
            m_bAnim = true;
            m_oLastAnimPlayed = m_oButtonUp;
            StartCoroutine(AnimationPlayIgnoreTimeScale.Play(m_oButtonAnimation, m_oButtonUp.name, true, FinishedAnim));
        }

        if (m_oHighlight != null)
        {
            m_oHighlight.SetActive(false);
        }
        
        m_bUp = true;

        // The haptic effect plays on every validated Up, whether or not an up clip is assigned.
        SA_Haptic.instance.PlayEffect("SHARP_CLICK_33-1");
    }

    /// <summary>
    /// Handed to every play call as its callback; clearing m_bAnim lets Over start the over clip.
    /// </summary>
    private void FinishedAnim()
    {
        m_bAnim = false;
    }


    #endregion
}
