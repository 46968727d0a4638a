using UnityEngine;
using System.Collections;

// Base class for idle animations.
public class BaseAnimController : MonoBehaviour
{
    #region Unity_Vars

	// Enable Animation
    [SerializeField]
	protected bool m_bEnable = false;
	
	// If we activate idle animations or not
    [SerializeField]
    protected bool m_bUseIdle = false;
	
	// Idle animation clip
    [SerializeField]
    protected AnimationClip m_kIdleAnimClip = null;
	
	// Random delay between animations
    [SerializeField]
    protected float m_fMinDelay = 7.0f;
    /// <summary>
    /// Upper bound for Random.Range; if it equals m_fMinDelay or is zero, StartTimer fires OnPlay
    /// at once.
    /// </summary>
    [SerializeField]
    protected float m_fMaxDelay = 15.0f;
	
	// Random play time of clips
    [SerializeField]
    protected float m_fMinPlayTime = 6.0f;
    /// <summary>
    /// Same rule as m_fMaxDelay: equal to the minimum or zero means OnStop runs immediately.
    /// </summary>
    [SerializeField]
    protected float m_fMaxPlayTime = 15.0f;

    #endregion

    #region Member_Vars

	/// <summary>
	/// Number of plays of one clip before PlayRandom picks a new random clip.
	/// </summary>
	protected const int mc_iMaxLoop = 4;
	
	// All the clips in idle animation
	protected string[] m_asClipNames = null;
	
	// Timer that controls clip change.
    protected TimerUtils m_kMoveTimer = null;

    /// <summary>
    /// Keeps the PlayRandom loop running; OnStop clears it to end the cycle.
    /// </summary>
    protected bool m_bPlayTime = false;
	
	// Current clip played
    protected string m_sCurrentClip = null;

    #endregion

    #region Idle_Functions

	// Init animation
    protected virtual void Awake()
    {
		// if enable Animation
		if(m_bEnable)
		{
			// check if we have animation
	        if (this.animation != null)
	        {
				// get timer attached
	            m_kMoveTimer = this.gameObject.GetComponent<TimerUtils>();
				
				// Reuses a TimerUtils already on the object so two controllers share one timer.
				if(m_kMoveTimer == null)
					m_kMoveTimer = this.gameObject.AddComponent<TimerUtils>();
					
				// get all animation clips
	            m_asClipNames = new string[this.animation.GetClipCount()];
				
				// Fills the array in iteration order; the idle clip is added after this, so it is
				// never picked at random.
				int i = 0;
				foreach (AnimationState kAnimState in this.animation)
				{
					m_asClipNames[i] = kAnimState.name;
					i++;
				}
				
				// add idle animation in the list of clips 
		        if (m_bUseIdle && m_kIdleAnimClip != null)
				{
		            this.animation.AddClip(m_kIdleAnimClip, m_kIdleAnimClip.name);
		        }
	        }
			else // else disable the system
			{
				// Without an Animation component the whole system stays off and Start never starts
				// a timer.
				m_bEnable = false;
			}
		}
        m_bPlayTime = false;
    }

	// Init Timer
    protected virtual void Start()
    {
		// make sure if we enable
        if (m_bEnable)
        {
            // Zero bounds make StartTimer call OnPlay right away, so the first cycle has no delay.
            StartTimer(0f, 0f, OnPlay);
        }
    }

    #region Events_Core_Game
	
	// Enable callback events
    protected virtual void OnEnable()
    {
        GameManager.Instance.OnPause += OnPause;
        GameManager.Instance.OnTacticalPause += OnPause;
        GameManager.Instance.OnUnpause += OnResume;
        GameManager.Instance.OnTacticalUnpause += OnResume;
    }

	// Disable callback events
    protected virtual void OnDisable()
    {
        // Skips unsubscribing while the GameManager is being torn down, so Instance is not touched
        // then.
        if (GameManager.IsAvailable)
        {
            GameManager.Instance.OnPause -= OnPause;
            GameManager.Instance.OnTacticalPause -= OnPause;
            GameManager.Instance.OnUnpause -= OnResume;
            GameManager.Instance.OnTacticalUnpause -= OnResume;
        }
    }

    #endregion

    #region Animation_Play_Callback	

	// called when we want to play animation clips
    protected virtual void OnPlay()
    {
		// start end timer
        StartPlayTimer();

        m_bPlayTime = true;
        // Clears the Loop mode OnStop set for the idle clip so each random clip plays once per
        // iteration.
        this.animation.wrapMode = WrapMode.Default;
        StartCoroutine(PlayRandom());
    }
	
	// Play clip in cycle
    private IEnumerator PlayRandom()
    {
        m_sCurrentClip = GetRandomClip();

        int iLoop = 0;
        while (m_bPlayTime)
		{
            // Polls every half second while paused instead of advancing clips.
            if (m_kMoveTimer.IsPaused)
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                // Every mc_iMaxLoop passes a new clip is picked.
                if ((iLoop >= mc_iMaxLoop))
                {
                    m_sCurrentClip = GetRandomClip();
                    iLoop = 0;
                }

                this.animation.Play(m_sCurrentClip);
                // Waits one clip length; the loop only sees m_bPlayTime cleared after the current
                // clip finishes.
                yield return new WaitForSeconds(this.animation.GetClip(m_sCurrentClip).length);
                iLoop++;
            }
        }

        // Return to idle
        if (!m_bUseIdle || m_kIdleAnimClip == null)
            this.animation.Stop();
    }

	// Callback when timer is end
    protected virtual void OnStop()
    {
        m_bPlayTime = false;
        StartDelayTimer();

        // The idle clip loops during the delay until the next OnPlay.
        if(m_bUseIdle && m_kIdleAnimClip != null)
        {
            this.animation.wrapMode = WrapMode.Loop;
            this.animation.Play(m_kIdleAnimClip.name);
            m_sCurrentClip = m_kIdleAnimClip.name;
        }
    }

	// Handle Pause Callback
    protected virtual void OnPause()
    {
        if(m_kMoveTimer == null || this.animation == null)
            return;

        m_kMoveTimer.Pause();

        // Freezes the clip by speed 0 so OnResume can continue from the same frame.
        if (this.animation.isPlaying)
            this.animation[m_sCurrentClip].speed = 0;
    }

	// Handle Resume Callback
    protected virtual void OnResume()
    {
        if (m_kMoveTimer == null || this.animation == null)
            return;

        m_kMoveTimer.UnPause();

        if (this.animation.isPlaying)
            this.animation[m_sCurrentClip].speed = 1;
    }
	
	#endregion

    #endregion

    #region Timer_Controller

	
	// Start timer (end timer) for calling next clip 
    protected void StartDelayTimer()
    {
        StartTimer(m_fMinDelay, m_fMaxDelay, OnPlay);
    }

	// Start timer (end timer) to finish current play clip
    protected void StartPlayTimer()
    {
        StartTimer(m_fMinPlayTime, m_fMaxPlayTime, OnStop);
    }
	
	// start random timer
    private void StartTimer(float fMin, float fMax, System.Action callback)
    {
        // Random.Range needs a real interval; equal bounds or a zero maximum skip the timer and
        // call back synchronously.
        if (fMax != 0 && fMin != fMax)
        {
            float fTime = Random.Range(fMin, fMax);
            m_kMoveTimer.Start(fTime, callback);
        }
        else
        {
            callback();
        }
    }

    #endregion

    #region Helper_Functions

	// Get Random Clip 
    protected string GetRandomClip()
    {
        // Upper bound is exclusive for ints, so every index from 0 to Length-1 can be returned.
        return m_asClipNames[Random.Range(0, m_asClipNames.Length)];
    }

    #endregion

    #region Properties

	// Get is Idle Animator Enabled
    public bool IsEnabled
    {
        get
        {
            return m_bEnable;
        }
    }

    #endregion
}
