/*
 * Runs the in-game HUD and its pause overlay: it shows and hides groups of buttons with staggered
 * "In" and "Out" animation clips, keeps the wave and lives labels current through wave and lives
 * events, and moves the game between live play, tactical pause and full pause through GameManager.
 * Show subscribes to the wave and lives events and Hide removes them; Start ends with Hide, so the
 * HUD stays hidden until something calls Show. A shared m_bAnimating flag is set when a transition
 * starts and cleared by a delayed callback, and it blocks the pause, wiki and continue buttons
 * meanwhile. Every label, icon and heart update writes either the sGUI widget or the df widget,
 * depending on DFSGUISettings.UsingDF.
 */
using System;
using System.Collections;
using UnityEngine;

public class InGameGUI : MonoBehaviour
{
	#region GENERAL_VARIABLES

	[SerializeField]
	private GameObject					m_oInGameGUI;

	/// <summary>
	/// Whether the skip-next-wave button should be shown; ShowSkip and HideSkip act only when this
	/// changes, and HideTacticalPause re-enables the button only while it is true.
	/// </summary>
	private bool						m_bSkipIsActive			= true;

	[SerializeField]
	private GameObject[]				m_aoInGameButtons;
	[SerializeField]
	private GameObject[]				m_aoPauseButtons;
	[SerializeField]
	private BackgroundInGame			m_oBackgroundInGame;

	[SerializeField]
	private GameObject					m_oPowerUpLauncherButton;
	
	[SerializeField]
	private GameObject					m_oPauseInterface;
	
	[SerializeField]
	private GameObject					m_oPauseButton;
	
	[SerializeField]
	private GameObject					m_oComboCanvas;
				
	[SerializeField]
	private GameObject					m_oSkipNextWave;

	[SerializeField]
	private GameObject					m_oRealPauseButton;

	[SerializeField]
	private sGUIImage					m_oRealPauseButtonImage;
	
	[SerializeField]
	private GameObject					m_oFinalWave;
	
	/// <summary>
	/// Makes the tactical/pause button show and hide animations run only on a real state change; an
	/// animated Show forces it back to true.
	/// </summary>
	private bool						m_bTacticalPauseButtonActive	= true;
	
	[SerializeField]
	private Texture[]					m_atexTacticalPauseButtonImage;
	
	/// <summary>
	/// Delays the call that leaves tactical pause until the background effect has wound down; it is
	/// paused while the pause menu is open.
	/// </summary>
	private TimerUtils					m_oTacticalPauseTimer;
	/// <summary>
	/// Filled lazily through the oTacticalPauseEffect property, or on level selection.
	/// </summary>
	private TacticalPauseEffect			m_oTacticalPauseEffect;
	
	[SerializeField]
	private InGameTutorial				m_oTutorial;

	[SerializeField]
	private AdviceManager				m_oAdviceManager;
	[SerializeField]
	private GameObject					m_oNewEnemyButton;
	[SerializeField]
	private TPSprite					m_oNewEnemyButtonImage;
	[SerializeField]
	private Wiki						m_oWiki;
	/// <summary>
	/// True only from the end of the button's In animation until it is hidden; Update drives the
	/// button only while this is set.
	/// </summary>
	private bool						m_bNewEnemyButtonActive;
	/// <summary>
	/// Set while Update has hidden the button because the tutorial interface is up, so it can be
	/// brought back when the tutorial closes.
	/// </summary>
	private bool						m_bNewEnemyButtonHideByTutorial;
	/// <summary>
	/// ShowPause moves the active flag here so Update leaves the button alone during pause;
	/// DeactivatePause moves it back.
	/// </summary>
	private bool 						m_bNewEnemyButtonWasActiveBeforePause;
	/// <summary>
	/// Persisted in PlayerPrefs under m_ksPauseTutorial; once true, the tactical-pause advice is
	/// not shown again.
	/// </summary>
	private bool						m_bPauseTutorial;
	
	[SerializeField]
	private float						m_fNewEnemyButtonTime;
	private TimerUtils					m_oNewEnemyButtonTimer;
	/// <summary>
	/// Kept so ShowNewEnemyAdvice and ReshowNewEnemyButton can use the type without a parameter.
	/// </summary>
	private int							m_iNewEnemyType;

	[SerializeField]
	private sGUILabel					m_oWaveLabel;
	[SerializeField]
	private sGUILabel					m_oPlayerLifeLabel;

	[SerializeField]
	private sGUIImage					m_oLivesHeartImage;

	[SerializeField]
	private sGUIImage					m_oAudioImage;

	[SerializeField]
	private dfLabel						m_oWaveLabelDF;
	[SerializeField]
	private dfLabel						m_oPlayerLifeLabelDF;
	[SerializeField]
	private dfSprite					m_oLivesHeartImageDF;
	[SerializeField]
	private dfSprite					m_oAudioImageDF;
	/// <summary>
	/// Sprite names for the df audio icon; the sGUI path uses the two textures below.
	/// </summary>
	private const string				mk_sAudioOn					= "Audio_On";
	private const string				mk_sAudioOff				= "Audio_Off";
	[SerializeField]
	private Texture						m_texAudioOn;
	[SerializeField]
	private Texture						m_texAudioOff;

	private const string				m_ksPauseTutorial			= "PauseTutorial";

	private PowerUpLaunchGUI			m_oPowerUpLauncher;

	private const string				m_ksNewEnemiesButtonIn		= "GUI_IG_NewEnemies_In";
	private const string				m_ksButtonUp				= "GUI_Button_Up";
	private const string				m_ksButtonIn				= "GUI_Button_In";
	private const string				m_ksButtonOut				= "GUI_Button_Out";
	private const string				m_ksNewEnemiesButtonOut		= "GUI_IG_NewEnemies_Out";
	private const string				m_ksNewEnemiesButtonIdle	= "GUI_IG_NewEnemies_Idle";
	/// <summary>
	/// Pause and HUD buttons start their In clips after a random delay between these two values.
	/// </summary>
	private const float					m_kfMinDelay				= 0.0f;
	private const float					m_kfMaxDelay				= 0.5f;
	/// <summary>
	/// Used as the In/Out animation length: callbacks that re-enable colliders or clear
	/// m_bAnimating wait this long.
	/// </summary>
	private const float					m_kfInOutAnimLength			= 0.6f;

	private bool						m_bAnimating				= false;
	
	/// <summary>
	/// When true, the next Show plays the entry animations and then clears it; Restart sets it
	/// again.
	/// </summary>
	private bool						m_bWithAnimation			= true;
	/// <summary>
	/// True from an animated Show until the latest staggered clip can have finished; meanwhile
	/// ShowSkip skips its own In clip and only enables the collider.
	/// </summary>
	private bool						m_bShowIsAnimating			= false;

	/// <summary>
	/// The tactical pause button scales from 1 to 1.3 and back, each half taking 0.4 s.
	/// </summary>
	private const float					m_fMaxTPBounceScale			= 1.3f;
	private const float					m_fTPBouncingTime			= 0.4f;
	
	/// <summary>
	/// The two hashes call each other on completion (Out runs TPBounceIn, In runs TPBounceOut),
	/// giving an endless loop; both are named "TPBouncing" so a single StopByName stops either
	/// half.
	/// </summary>
	private Hashtable					m_aTPBounceInHash;
	private Hashtable					m_aTPBounceOutHash;
	
	[SerializeField]
	private float						m_fDangerBouncingHeartScale;
	[SerializeField]
	private float						m_fDangerBouncingHeartTime;
	/// <summary>
	/// True while lives are at or below 3; the heart loop checks it before each grow phase.
	/// </summary>
	private bool						m_bDangerBouncingHeart		= false;
	#endregion GENERAL_VARIABLES
	

	#region UNITY_METHODS
	
	private void OnEnable()
	{
		LevelsManager.Instance.OnLevelSelected += Initialization;
		GameManager.Instance.OnRestartMatch += ResetTimers;
		
		// Power-up slots 0 to 5: launching any of them hides the tactical and pause buttons, and
		// finishing shows them again.
		for(int i = 0; i < 6; ++i)
		{
			PowerUpManager.Instance.RegisterLaunched(i, HideTacticalAndPauseButton);
			PowerUpManager.Instance.RegisterLaunchFinished(i, ShowTacticalAndPauseButton);
		}
	}
	
	private void OnDisable()
	{
		// Each manager is checked first so teardown does not touch one that is no longer
		// available.
		if(LevelsManager.IsAvailable)
		{
			LevelsManager.Instance.OnLevelSelected -= Initialization;
		}
		
		if(GameManager.IsAvailable)
		{
			GameManager.Instance.OnRestartMatch -= ResetTimers;
		}
		
		if(PowerUpManager.IsAvailable)
		{
			for(int i = 0; i < 6; ++i)
			{
				PowerUpManager.Instance.DeregisterLaunched(i, HideTacticalAndPauseButton);
				PowerUpManager.Instance.DeregisterLaunchFinished(i, ShowTacticalAndPauseButton);
			}
		}

		// Wave handlers are only ever subscribed in the "GameLevel" scene, matching the check in
		// Hide.
		if (SpawnManager.IsAvailable && Application.loadedLevelName.Equals ("GameLevel"))
		{
			SpawnManager.Instance.OnWaveStarted -= this.UpdateWaveLabel;
			SpawnManager.Instance.OnWaveStarted -= CheckPULauncher;
			SpawnManager.Instance.OnWaveStarted -= CheckTacticalPauseButton;
		}
		
		if (PlayerBase.IsAvailable)
		{
			PlayerBase.Instance.OnLivesChanged -= UpdatePlayerLivesLabel;
		}
	}
	
	private void Start()
	{
		// Two separate timers, so discarding the new-enemy timer never cancels a pending
		// tactical-pause exit.
		m_oNewEnemyButtonTimer = this.gameObject.AddComponent<TimerUtils>();
		m_oTacticalPauseTimer = this.gameObject.AddComponent<TimerUtils>();
		
		m_bPauseTutorial = PlayerPrefs.GetInt(m_ksPauseTutorial, 0) == 1 ? true : false;
		
		sGUIRoot oSGUIRoot = GameObject.Find("SGUI_Game").GetComponent<sGUIRoot>();
		m_oPowerUpLauncher = oSGUIRoot.gameObject.GetComponent<PowerUpLaunchGUI>();

		// The bounce loop only begins when TacticalPauseButtonStartBounce runs; these hashes are
		// prepared once and reused.
		m_aTPBounceOutHash = iTween.Hash("from", 1.0f, "to", m_fMaxTPBounceScale, "time", m_fTPBouncingTime, 
			"name", "TPBouncing", "easeType", "easeInOutCubic", "onupdate", "TPBounceUpdate", "onupdatetarget", this.gameObject, "oncomplete", "TPBounceIn", "oncompletetarget", this.gameObject);
		
		m_aTPBounceInHash = iTween.Hash("from", m_fMaxTPBounceScale, "to", 1.0f, "time", m_fTPBouncingTime, 
			"name", "TPBouncing", "easeType", "easeInOutCubic", "onupdate", "TPBounceUpdate", "onupdatetarget", this.gameObject, "oncomplete", "TPBounceOut", "oncompletetarget", this.gameObject);

		// Leaves the HUD inactive and the pause interface active, with no event handlers, until
		// Show is called.
		Hide();
	}
	
	private void Update()
	{		
		// Three cases: hide the button when the tutorial interface opens, bring it back when it
		// closes, and otherwise keep the idle clip looping whenever no clip is playing.
		if (m_bNewEnemyButtonActive)
		{
			if (!m_bNewEnemyButtonHideByTutorial && m_oTutorial.IsTutorialInterfaceActive())
			{
				// The timer is paused so the button's visible time is not used up while the
				// tutorial covers it.
				m_oNewEnemyButtonTimer.Pause();
				ColliderUtils.SetCollider(m_oNewEnemyButton, false, true);
				StartCoroutine(WaitAndPlayAnim(m_kfMinDelay, m_oNewEnemyButton, m_ksNewEnemiesButtonOut, false));
				m_bNewEnemyButtonHideByTutorial = true;
			}
			else if (m_bNewEnemyButtonHideByTutorial && !m_oTutorial.IsTutorialInterfaceActive())
			{
				ColliderUtils.SetCollider(m_oNewEnemyButton, false, true);
				StartCoroutine(WaitAndPlayAnim(m_kfMinDelay, m_oNewEnemyButton, m_ksNewEnemiesButtonIn, false));
				// The collider stays off until the In clip has had time to finish, so it cannot be
				// tapped mid-animation.
				StartCoroutine(Wait(m_kfInOutAnimLength, ActivateNewEnemyButtonCollider));
				m_oNewEnemyButtonTimer.UnPause();
				m_bNewEnemyButtonHideByTutorial = false;
			}
			else if (!m_bNewEnemyButtonHideByTutorial && (!m_oNewEnemyButton.animation.isPlaying))
			{
				StartCoroutine(WaitAndPlayAnim(m_kfMinDelay, m_oNewEnemyButton, m_ksNewEnemiesButtonIdle, false));
			}
		}
	}
	
	#endregion UNITY_METHODS
	
	#region IN_GAME_BUTTONS

	//Pause button
	public void GoToTacticalPause()
	{
		// Ignored during any HUD transition or while the power-up launcher is moving.
		if (m_bAnimating ||
			(m_oPowerUpLauncher != null && m_oPowerUpLauncher.IsMoving()))
		{
			return;
		}
		
		// A scale other than 1 means the button is bouncing or pressed; the release clip plays
		// even when the checks below return early.
		if (m_oPauseButton.transform.localScale != Vector3.one)
		{
			m_oPauseButton.animation.Play(m_ksButtonUp);
		}
		if (m_oTutorial.IsTutorialInterfaceActive() ||
			CirclesManager.Instance.IsAnyCircleRotating())
		{
			return;
		}
		
		// Drops a pending exit so repeated presses never queue two TacticalPause calls.
		if (m_oTacticalPauseTimer.IsRunning)
		{
			m_oTacticalPauseTimer.Discard();
		}
		
		// The same GameManager.TacticalPause call is used to enter and to leave; leaving is
		// deferred by the effect's remaining time. For example, with 0.3 s remaining the game
		// resumes 0.3 s later, and a new press within that window discards the timer and starts a
		// new one.
		if (GameManager.Instance.IsInTacticalPause())
		{
			//LEAVING
			float fRemainingTimeForEffect = oTacticalPauseEffect.RemainingTimeToNormalEffect();
			oTacticalPauseEffect.StopEffect();
			TacticalPauseButtonStopBounce();
			m_oTacticalPauseTimer.Start(fRemainingTimeForEffect, GameManager.Instance.TacticalPause);
		}
		else
		{
			//ENTERING
			TacticalPauseButtonStartBounce();
			GameManager.Instance.TacticalPause();
		}
	}

	//Pause button pressed
	public void ShowPause()
	{		
		// Keeps a pending tactical-pause exit from firing while the menu is open; HidePause
		// resumes it.
		if (m_oTacticalPauseTimer.IsRunning)
		{
			m_oTacticalPauseTimer.Pause();
		}
		
		// Show turns the pause interface off, which is why it is turned on again further down.
		Show();
		
		//Background
		if (m_oBackgroundInGame.IsBlack())
		{
			m_oBackgroundInGame.ShowFromBlack();
		}
		else
		{
			m_oBackgroundInGame.Show();
		}
		
		m_oRealPauseButton.transform.localScale = Vector3.one;
		
		m_oNewEnemyButtonTimer.Pause();
		
		// All HUD children are hidden here; DeactivatePause turns them back on, except the tower
		// selection and final-wave canvases.
		for(int i = 0; i < m_oInGameGUI.transform.childCount; ++i)
		{
			m_oInGameGUI.transform.GetChild(i).gameObject.SetActive(false);
		}

		if (m_bNewEnemyButtonActive)
		{
			m_bNewEnemyButtonActive = false;
			m_bNewEnemyButtonWasActiveBeforePause = true;
		}

		// The final-wave canvas stays visible over the pause screen while its effect is running.
		if(SpawnManager.Instance.FinalWaveFXActive)
		{
			m_oFinalWave.gameObject.SetActive(true);
		}
		
		m_oComboCanvas.gameObject.SetActive(true);
		
		// The audio icon is refreshed from the current sound state each time the menu opens.
		if(SoundManager.Instance.SoundActive)
		{
			if(DFSGUISettings.UsingDF)
			{
				m_oAudioImageDF.SpriteName = mk_sAudioOn;
			}
			else
			{
				m_oAudioImage.BaseTexture = m_texAudioOn;
			}
		}
		else
		{
			if(DFSGUISettings.UsingDF)
			{
				m_oAudioImageDF.SpriteName = mk_sAudioOff;
			}
			else
			{
				m_oAudioImage.BaseTexture = m_texAudioOff;
			}
		}

		m_oPauseInterface.SetActive(true);
		
		m_oPowerUpLauncherButton.SetActive(false);
		
		// Each button is hidden at once and appears with its In clip after its own random delay.
		for (int i = 0; i < m_aoPauseButtons.Length; ++i)
		{
			StartCoroutine(WaitAndPlayAnim(UnityEngine.Random.Range(m_kfMinDelay, m_kfMaxDelay), m_aoPauseButtons[i], m_ksButtonIn, true));	
		}

	}
	
	//Restart pressed
	public void Restart()
	{
		// m_bWithAnimation makes the Show after the restart animate the buttons in again.
		m_oNewEnemyButtonTimer.Discard();
		m_bWithAnimation = true;
		Hide();
		GameManager.Instance.RestartMatch();
	}

	//Wiki pressed
	public void GoToWiki()
	{
		if (m_bAnimating)
		{
			return;
		}
		
		// Fades the background to black, and the wiki opens only once the pause buttons' Out clips
		// have had time to finish.
		HidePause(true);
		
		StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.WikiButtonPressed));
	}
	
	public void Continue()
	{
		if (m_bAnimating)
		{
			return;
		}

		// After the Out animation, play returns to whichever mode was active before the menu
		// opened.
		HidePause();
		if (GameManager.Instance.IsInTacticalPause())
		{
			StartCoroutine(Wait(m_kfInOutAnimLength, GameManager.Instance.ForceTacticalPause));
		}
		else
		{
			StartCoroutine(Wait(m_kfInOutAnimLength, GameManager.Instance.Match));
		}
	}
	
	//Tutorial Pause button
	public void ShowTacticalPause()
	{
		Show();
		// The tactical-pause texture is shown and the skip button is hidden while in tactical
		// pause.
		m_oRealPauseButtonImage.BaseTexture = m_atexTacticalPauseButtonImage[0]; 
		m_oSkipNextWave.SetActive(false);
		
		// The explanation appears only until it has been confirmed once.
		if (m_bPauseTutorial == false)
		{
			m_oAdviceManager.ShowAdviceConfirm(
				Language.Get("TUT_TACTICAL_PAUSE_TITLE", GameManager.sk_sTUTADV_SHEET), 
				Language.Get("TUT_TACTICAL_PAUSE", GameManager.sk_sTUTADV_SHEET),
				TacticalPauseTutorialConfirmed);
		}
	}

	private void TacticalPauseTutorialConfirmed()
	{
		m_bPauseTutorial = true;
		
		// Save writes the flag straight away rather than waiting for application exit.
		PlayerPrefs.SetInt(m_ksPauseTutorial, 1);
		PlayerPrefs.Save();
	}

	public void HideTacticalPause()
	{
		Hide();
		// The normal-play texture comes back; skip returns only if it was active before.
		m_oRealPauseButtonImage.BaseTexture = m_atexTacticalPauseButtonImage[1]; 
		
		if (m_bSkipIsActive)
		{
			m_oSkipNextWave.SetActive(true);
		}
	}
	
	#endregion IN_GAME_BUTTONS
	
	#region GENERAL
	
	private void ShowTacticalAndPauseButton()
	{
		// Shows the buttons only if they are hidden and this is not the final wave. For example,
		// with 10 waves and GetLastWave() at 9, 9 + 1 equals 10, so they stay hidden.
		if (SpawnManager.Instance.GetLastWave() + 1 != LevelsManager.Instance.GetNumOfWavesInLevel() && m_bTacticalPauseButtonActive == false)				// if not the final wave
		{
			m_bTacticalPauseButtonActive = true;
			// Stays set for 0.6 s, so presses are ignored until TacticalPauseAnimationFinished
			// clears it.
			m_bAnimating = true;
			
			m_oPauseButton.animation.Play(m_ksButtonIn);
			m_oRealPauseButton.animation.Play(m_ksButtonIn);
			
			StartCoroutine(Wait(m_kfInOutAnimLength, TacticalPauseAnimationFinished));
		}
	}

	private void HideTacticalAndPauseButton()
	{
		if (m_bTacticalPauseButtonActive == true)
		{
			m_bTacticalPauseButtonActive = false;
			m_bAnimating = true;
			
			m_oPauseButton.animation.Play(m_ksButtonOut);
			m_oRealPauseButton.animation.Play(m_ksButtonOut);
			
			StartCoroutine(Wait(m_kfInOutAnimLength, TacticalPauseAnimationFinished));
		}
	}

	/// <summary>
	/// Unlike HideTacticalAndPauseButton, this animates only m_oPauseButton out and leaves
	/// m_oRealPauseButton in place.
	/// </summary>
	private void HideTacticalPauseButton()
	{
		if (m_bTacticalPauseButtonActive == true)
		{
			m_bTacticalPauseButtonActive = false;
			m_bAnimating = true;
			
			m_oPauseButton.animation.Play(m_ksButtonOut);
			
			StartCoroutine(Wait(m_kfInOutAnimLength, TacticalPauseAnimationFinished));
		}
	}

	private void TacticalPauseAnimationFinished()
	{
		m_bAnimating = false;
	}
	
	#endregion GENERAL
	
	#region SKIP_NEXT_WAVE

	public void ShowSkip()
	{
		if (m_bSkipIsActive == false)
		{
			// The object may have been turned off by HideSkipImmediately or ShowTacticalPause, so
			// it is reactivated before any clip plays.
			if (m_oSkipNextWave.activeInHierarchy == false)
			{
				m_oSkipNextWave.SetActive(true);
			}

			m_bSkipIsActive = true;
			
			if (m_bShowIsAnimating)
			{
				ActivateSkipNextWaveCollider();
			}
			else
			{
				// The collider is off during the In clip and is enabled 0.6 s later.
				ColliderUtils.SetCollider(m_oSkipNextWave, false, false);
				m_oSkipNextWave.animation.Play(m_ksButtonIn, PlayMode.StopAll);
				StartCoroutine(Wait(m_kfInOutAnimLength, ActivateSkipNextWaveCollider));
			}
		}
	}

	/// <summary>
	/// Deactivates the object at once, with no Out clip.
	/// </summary>
	public void HideSkipImmediately()
	{
		if (m_bSkipIsActive)
		{
			m_bSkipIsActive = false;
			
			m_oSkipNextWave.SetActive(false);
		}
	}

	/// <summary>
	/// The object stays active and only plays its Out clip, with the collider disabled.
	/// </summary>
	public void HideSkip()
	{
		if (m_bSkipIsActive)
		{
			m_bSkipIsActive = false;
			
			ColliderUtils.SetCollider(m_oSkipNextWave, false, false);
			m_oSkipNextWave.animation.Play(m_ksButtonOut, PlayMode.StopAll);
		}
	}
	
	private void ActivateSkipNextWaveCollider()
	{
		ColliderUtils.SetCollider(m_oSkipNextWave, true, false);
	}
	
	#endregion SKIP_NEXT_WAVE

	public void ShowNewEnemyAdvice()
	{
		// Ignored while a circle is rotating, so the advice cannot interrupt a rotation.
		if (CirclesManager.Instance.IsAnyCircleRotating())
		{
			return;
		}
		
		m_oNewEnemyButtonTimer.Discard();
		Wiki.EnemyWiki oEnemyWiki = m_oWiki.GetEnemyWiki(m_iNewEnemyType);
		// Touch input is held until NewEnemyAdviceConfirm restores it; PauseWithoutGUIChange is
		// set just before Pause so pausing does not bring up the pause menu.
		CirclesManager.Instance.DiscardTouch();
		HideNewEnemyButton();
		m_oAdviceManager.ShowAdviceEnemy(oEnemyWiki, NewEnemyAdviceConfirm);
		MenuManager.Instance.PauseWithoutGUIChange = true;
		GameManager.Instance.Pause();
	}
	
	public void ShowNewEnemyButton(int iType)
	{
		// Nothing is shown when everything is unlocked.
		if (GameManager.m_bUnlockAll)
		{
			return;
		}
		
		if (!m_bNewEnemyButtonActive)
		{
			if (m_oNewEnemyButton.activeInHierarchy == false)
			{
				m_oNewEnemyButton.SetActive(true);
			}
			
			m_iNewEnemyType = iType;
			Wiki.EnemyWiki oEnemyWiki = m_oWiki.GetEnemyWiki(m_iNewEnemyType);
			// If the wiki has no entry for the type, the button keeps its previous frame.
			if(oEnemyWiki != null)
			{
				m_oNewEnemyButtonImage.showFrame(oEnemyWiki.m_iEnemyImage);
			}
			ColliderUtils.SetCollider(m_oNewEnemyButton, false, true);
			StartCoroutine(WaitAndPlayAnim(m_kfMinDelay, m_oNewEnemyButton, m_ksNewEnemiesButtonIn, false));			
			StartCoroutine(Wait(m_kfInOutAnimLength, ActivateNewEnemyButton));
		}
		else
		{
			// An already visible button is animated out and then shown again with the new type
			// after 0.6 s.
			m_iNewEnemyType = iType;
			HideNewEnemyButton();
			StartCoroutine(Wait(m_kfInOutAnimLength, ReshowNewEnemyButton));
		}
	}
	
	private void HideNewEnemyButton()
	{
		// The flag is cleared first, so Update stops managing the button while it animates out.
		m_bNewEnemyButtonActive = false;		
		ColliderUtils.SetCollider(m_oNewEnemyButton, false, true);
		StartCoroutine(WaitAndPlayAnim(m_kfMinDelay, m_oNewEnemyButton, m_ksNewEnemiesButtonOut, false));
	}
	
	private void ReshowNewEnemyButton()
	{
		ShowNewEnemyButton(m_iNewEnemyType);
	}
	
	private void NewEnemyAdviceConfirm()
	{
		EnemyManager.Instance.UpdateUnlockedEnemies();
		if (GameManager.Instance.IsInTacticalPause())
		{
			// Play resumes only after the advice Out animation, in the mode that was active
			// before.
			StartCoroutine(Wait(m_oAdviceManager.GetAdviceAnimOutLength(), GameManager.Instance.ForceTacticalPause));
		}
		else
		{
			StartCoroutine(Wait(m_oAdviceManager.GetAdviceAnimOutLength(), GameManager.Instance.Match));
		}
		CirclesManager.Instance.RestoreTouch();
	}
	
	private void ActivateNewEnemyButton()
	{
		m_bNewEnemyButtonActive = true;
		// Discarding first ensures only one hide timer is ever pending; when it expires,
		// HideNewEnemyButton runs.
		m_oNewEnemyButtonTimer.Discard();
		m_oNewEnemyButtonTimer.Start(m_fNewEnemyButtonTime, HideNewEnemyButton);
		ActivateNewEnemyButtonCollider();
	}
	
	private void ActivateNewEnemyButtonCollider()
	{
		ColliderUtils.SetCollider(m_oNewEnemyButton, true, true);
	}
	
	private IEnumerator Wait(float fTime, Action OnAfterWait)
	{
		yield return new WaitForSeconds (fTime);
		OnAfterWait();
	}
	
	private IEnumerator WaitAndPlayAnim(float fTime, GameObject obj, string sAnim, bool bHideAtStart)
	{
		// Hiding during the delay keeps a staggered button invisible until its own In clip starts.
		if (bHideAtStart)
		{
			obj.SetActive(false);
		}
		
		if (fTime >= 0.0f)
		{
			yield return new WaitForSeconds (fTime);
		}
		// The object is always activated; the clip plays only if it exists on the object.
		obj.SetActive(true);
		
		if(obj.animation != null && obj.animation.GetClip(sAnim) != null)
		{
			obj.animation.Play(sAnim, PlayMode.StopAll);
		}
	}
	
	private void ActivateInGame()
	{
		m_bAnimating = false;
	}

	private void ShowIsNoMoreAnimated()
	{
		m_bShowIsAnimating = false;
	}

	private void TacticalPauseButtonStartBounce()
	{
		TPBounceOut();
	}
	
	private void TPBounceOut()
	{
		iTween.ValueTo(this.gameObject, m_aTPBounceOutHash);
	}
	
	private void TPBounceIn()
	{
		// TacticalPauseButtonStopBounce overwrites these two entries, so they are restored before
		// each shrink phase of the loop.
		m_aTPBounceInHash["from"] = m_fMaxTPBounceScale;
		m_aTPBounceInHash["oncomplete"] = "TPBounceOut";
		
		iTween.ValueTo(this.gameObject, m_aTPBounceInHash);
	}
	
	private void TPBounceUpdate(float fValue)
	{
		m_oPauseButton.transform.localScale = new Vector3(fValue, fValue, fValue);
	}
	
	private void TacticalPauseButtonStopBounce()
	{
		// Stops either half of the loop, then eases back to 1 with no completion callback so the
		// loop does not restart. For example, stopped at 1.2, the button goes from 1.2 to 1.0 over
		// 0.4 s.
		iTween.StopByName(this.gameObject, "TPBouncing");

		if (m_oPauseButton.transform.localScale.x != 1.0f)
		{
			m_aTPBounceInHash["from"] = m_oPauseButton.transform.localScale.x;
			m_aTPBounceInHash["oncomplete"] = string.Empty;

			iTween.ValueTo(this.gameObject, m_aTPBounceInHash);
		}
	}
	
	private void ActivatePause()
	{
		m_bAnimating = false;
	}

	private void DeactivatePause()
	{
		m_bAnimating = false;
		
		for(int i = 0; i < m_oInGameGUI.transform.childCount; ++i)
		{			
			// These two children belong to other flows and are left as they are.
			if (m_oInGameGUI.transform.GetChild(i).gameObject.name.Equals("Ingame_TowerSelection") ||
			    m_oInGameGUI.transform.GetChild(i).gameObject.name.Equals("Ingame_FinalWaveCanvas"))
			{
				//Not activate this, are not Ingame gui
			}
			else
			{
				m_oInGameGUI.transform.GetChild(i).gameObject.SetActive(true);
			}
			
			// Inside the loop, but the flag is reset on the first pass, so the button state is
			// restored once.
			if (m_bNewEnemyButtonWasActiveBeforePause)
			{
				if(m_bNewEnemyButtonActive == false)
				{
					m_bNewEnemyButtonActive = true;
				}
				
				m_bNewEnemyButtonWasActiveBeforePause = false;
			}
			
			if (m_oInGameGUI.transform.GetChild(i).gameObject.name.Equals("Ingame_YellowBar"))
			{
				// The yellow bar is hidden again only in these tutorial states or on the last
				// wave.
				if (InGameTutorial.Instance.State == InGameTutorial.eTutorialState.TOWER_CREATION ||		// Yellow bar must be hided after resume from the pause screen only in these tutorial states
				    InGameTutorial.Instance.State == InGameTutorial.eTutorialState.TOWER_UPGRADE ||
				    InGameTutorial.Instance.State == InGameTutorial.eTutorialState.SPECIAL_ELEMENT ||
				    InGameTutorial.Instance.State == InGameTutorial.eTutorialState.TOWER_SECOND_CREATION ||
				    SpawnManager.Instance.IsLastWave())
				{
					m_oInGameGUI.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
		
		m_oPauseInterface.SetActive(false);
		
		Hide();
	}
	#region GETTERS
	public bool SkipIsActive
	{
		get { return m_bSkipIsActive; }
	}

	/// <summary>
	/// Lazy lookup; it can still return null if the "Background" object or its component is
	/// missing.
	/// </summary>
	private TacticalPauseEffect oTacticalPauseEffect
	{
		get 
		{
			if(m_oTacticalPauseEffect == null)
			{
				FindTacticalPauseEffectReference();
			}

			return m_oTacticalPauseEffect;
		}
	}
	
	public bool Animating
	{
		get { return m_bAnimating; }
	}

	public bool WithAnimation
	{
		get { return m_bWithAnimation; }
		set { m_bWithAnimation = value; }
	}
	
	#endregion GETTERS

	/// <summary>
	/// Show subscribes to wave and life events. Hide removes them again, so calling Show twice
	/// without Hide adds duplicate handlers.
	/// </summary>
	public void Show()
	{
		SpawnManager.Instance.OnWaveStarted += this.UpdateWaveLabel;
		SpawnManager.Instance.OnWaveStarted += CheckPULauncher;
		SpawnManager.Instance.OnWaveStarted += CheckTacticalPauseButton;
		
		PlayerBase.Instance.OnLivesChanged += UpdatePlayerLivesLabel;
		UpdatePlayerLivesLabel();
		
		m_oInGameGUI.SetActive(true);
		m_oPauseInterface.SetActive(false);
			
		if (m_bNewEnemyButtonActive)
		{
			m_oNewEnemyButton.SetActive(true);
		}
		else
		{
			m_oNewEnemyButton.SetActive(false);
		}
		
		// A negative value means no wave has started yet, so the power-up button stays hidden.
		var iLastWave = SpawnManager.Instance.GetLastWave();
		if(iLastWave < 0)
		{
			m_oPowerUpLauncherButton.SetActive(false);
		}
		else
		{
			CheckPULauncher(iLastWave);
		}
		
		if (m_bWithAnimation)
		{
			m_bShowIsAnimating = true;
			m_bAnimating = true;
			m_bTacticalPauseButtonActive = true;
			{
				for (int i = 0; i < m_aoInGameButtons.Length; ++i)
				{
					// Every button except the pause button animates in; the pause button is
					// animated only when the current level is not 0, and on level 0 it is
					// deactivated.
					if(!m_aoInGameButtons[i].Equals(m_oPauseButton))
					{
						StartCoroutine(WaitAndPlayAnim(UnityEngine.Random.Range(m_kfMinDelay, m_kfMaxDelay), m_aoInGameButtons[i], m_ksButtonIn, true));
					}
					else if(m_aoInGameButtons[i].Equals(m_oPauseButton) && (LevelsManager.Instance.GetCurrentLevel() != 0))
					{
						StartCoroutine(WaitAndPlayAnim(UnityEngine.Random.Range(m_kfMinDelay, m_kfMaxDelay), m_aoInGameButtons[i], m_ksButtonIn, true));
					}
					else if(m_aoInGameButtons[i].Equals(m_oPauseButton) && LevelsManager.Instance.GetCurrentLevel() == 0)
					{
						m_aoInGameButtons[i].SetActive(false);
					}
				}
			}
			StartCoroutine(Wait(m_kfInOutAnimLength, ActivateInGame));
			// Reads the In clip of m_aoInGameButtons[0], so the array must be non-empty and its
			// first button must have that clip. For example, with a 0.6 s clip the flag clears
			// after 0.5 + 0.6 = 1.1 s.
			StartCoroutine(Wait(m_kfMaxDelay + m_aoInGameButtons[0].animation.GetClip(m_ksButtonIn).length, ShowIsNoMoreAnimated));

			m_bWithAnimation = false;
		}
		else if(LevelsManager.Instance.GetCurrentLevel() == 0)
		{
			m_oPauseButton.SetActive(false);
		}
	}
	
	private void FindTacticalPauseEffectReference()
	{
		// Errors are logged and the field stays null, so the next property access searches again.
		if (m_oTacticalPauseEffect == null)
		{
			GameObject oBackground = GameObject.Find("Background");
			
			if (oBackground != null)
			{
				m_oTacticalPauseEffect = oBackground.GetComponent<TacticalPauseEffect>();

				if (m_oTacticalPauseEffect == null)
				{
					Debug.LogError("No TacticalPauseEffect component found, it can cause problems in tactical pause effect!");
				}
			}
			else
			{
				Debug.LogError("Background object not found, it can cause problems in tactical pause effect!");
			}
		}
	}

	private void Initialization()
	{
		FindTacticalPauseEffectReference();		
	}

	private void ResetTimers()
	{
		m_oTacticalPauseTimer.Discard();
	}

	public void CheckPULauncher(int iWave)
	{
		// On wave 0 the button shows only above level 1 with at least one power-up. On later waves
		// it also hides during tactical pause, and a demo version counts as having power-ups. For
		// example, at level 2 with 0 power-ups in demo: hidden on wave 0, shown on wave 1.
		if(iWave == 0)
		{			
			if(LevelsManager.Instance.GetCurrentLevel() <= 1
			   || (PowerUpManager.Instance.GetNumPowerUpAvailable() == 0)			   
			   )
			{
				m_oPowerUpLauncherButton.SetActive(false);
			}
			else
			{
				m_oPowerUpLauncherButton.SetActive(true);
			}
		}
		else if(LevelsManager.Instance.GetCurrentLevel() <= 1
		        || (PowerUpManager.Instance.GetNumPowerUpAvailable() == 0 && !PowerUpManager.Instance.bDemoVersion)		       	
		        || GameManager.Instance.IsInTacticalPause()
		        )
		{
			m_oPowerUpLauncherButton.SetActive(false);
		}
		else
		{
			m_oPowerUpLauncherButton.SetActive(true);
		}
	}

	private void CheckTacticalPauseButton(int iWave)
	{
		// Waves are zero-based, so the final wave hides the pause button.
		if (iWave + 1 == LevelsManager.Instance.GetNumOfWavesInLevel())
		{
			HideTacticalPauseButton();
		}
	}

	public void HidePause()
	{
		HidePause(false);
	}
	
	public void HidePause(bool bToBlack)
	{
		// Resumes a tactical-pause exit that ShowPause paused; the new-enemy timer is always
		// resumed.
		if(m_oTacticalPauseTimer.IsPaused)
		{
			m_oTacticalPauseTimer.UnPause();
		}
		
		m_oNewEnemyButtonTimer.UnPause();
		
		m_bAnimating = true;

		for (int i = 0; i < m_aoPauseButtons.Length; ++i)
		{
			StartCoroutine(WaitAndPlayAnim(m_kfMinDelay, m_aoPauseButtons[i], m_ksButtonOut, false));
		}

		// The HUD comes back only after the pause buttons' Out clips have had time to finish.
		StartCoroutine(Wait(m_kfInOutAnimLength, DeactivatePause));
		
		if (bToBlack)
		{
			m_oBackgroundInGame.HideToBlack();
		}
		else
		{
			//Background
			m_oBackgroundInGame.Hide();
		}
	}
	
	public void Hide()
	{
		// Subscriptions are only made in "GameLevel", so removal is limited to that scene.
		if (Application.loadedLevelName.Equals ("GameLevel"))
		{
			SpawnManager.Instance.OnWaveStarted -= this.UpdateWaveLabel;
			SpawnManager.Instance.OnWaveStarted -= CheckPULauncher;
			SpawnManager.Instance.OnWaveStarted -= CheckTacticalPauseButton;

			if (PlayerBase.IsAvailable)
			{
				PlayerBase.Instance.OnLivesChanged -= UpdatePlayerLivesLabel;
			}
		}

		// The pause interface is reactivated while the HUD root is turned off.
		m_oPauseInterface.SetActive(true);
		m_oInGameGUI.SetActive(false);
	}

	public void ShowSkipImmediately()
	{
		// The button appears with no animation and its collider is enabled at once.
		m_bSkipIsActive = true;
		m_oSkipNextWave.SetActive(true);
		ActivateSkipNextWaveCollider();
	}
	
	public void UpdateWaveLabel(int iWave)
	{
		if (DFSGUISettings.UsingDF == false)
		{
			// Waves are zero-based, so iWave 2 in a 10-wave level shows "3/10".
			m_oWaveLabel.text = string.Empty + (iWave + 1) + "/" + LevelsManager.Instance.GetNumOfWavesInLevel();
		}
		else
		{
			m_oWaveLabelDF.Text = string.Empty + (iWave + 1) + "/" + LevelsManager.Instance.GetNumOfWavesInLevel();
		}
	}
	
	public void AudioOnOff()
	{
		// The release clip is played on the parent of the sGUI image in both UI modes.
		StartCoroutine(WaitAndPlayAnim(m_kfMinDelay, m_oAudioImage.transform.parent.gameObject, m_ksButtonUp, false));
		
		if(SoundManager.Instance.SoundActive)
		{
			SoundManager.Instance.SoundActive = false;
			
			if(DFSGUISettings.UsingDF)
				m_oAudioImageDF.SpriteName = mk_sAudioOff;
			else
				m_oAudioImage.BaseTexture = m_texAudioOff;
		}
		else
		{
			SoundManager.Instance.SoundActive = true;
			
			if(DFSGUISettings.UsingDF)
				m_oAudioImageDF.SpriteName = mk_sAudioOn;
			else
				m_oAudioImage.BaseTexture = m_texAudioOn;
		}
	}
	
	private void UpdatePlayerLivesLabel()
	{
		// The heart loop starts only when the count first drops to 3 or below; going above 3
		// clears the flag and the loop ends at its next grow phase.
		if (PlayerBase.Instance.CurrentPlayerLives <= 3)
		{
			if (!m_bDangerBouncingHeart)
			{
				m_bDangerBouncingHeart = true;
				DangerBouncingHeartOut();
			}
		}
		else
		{
			m_bDangerBouncingHeart = false;
		}
		
		if (DFSGUISettings.UsingDF == false)
		{
			m_oPlayerLifeLabel.text = string.Empty + PlayerBase.Instance.CurrentPlayerLives;
		}
		else
		{
			m_oPlayerLifeLabelDF.Text = string.Empty + PlayerBase.Instance.CurrentPlayerLives;
		}
	}
	
	private void DangerBouncingHeartOut()
	{
		// Checked only before the grow phase, so after the flag clears the heart always finishes
		// its shrink back to scale 1.0 before stopping.
		if (m_bDangerBouncingHeart)
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", m_fDangerBouncingHeartScale, "time",
				m_fDangerBouncingHeartTime, "onupdate", "UpdateDangerBouncingHeart", "onupdatetarget", this.gameObject,
										"oncomplete", "DangerBouncingHeartIn", "oncompletetarget", this.gameObject));
	}
	
	private void DangerBouncingHeartIn()
	{
		iTween.ValueTo(this.gameObject, iTween.Hash("from", m_fDangerBouncingHeartScale, "to", 1.0f, "time",
				m_fDangerBouncingHeartTime, "onupdate", "UpdateDangerBouncingHeart", "onupdatetarget", this.gameObject,
										"oncomplete", "DangerBouncingHeartOut", "oncompletetarget", this.gameObject));
	}
	
	/// <summary>
	/// Called by iTween each frame with the current scale, and applies it to whichever heart widget
	/// is in use.
	/// </summary>
	private void UpdateDangerBouncingHeart(float fValue)
	{
		if (DFSGUISettings.UsingDF)
		{
			m_oLivesHeartImageDF.transform.localScale = new Vector3(fValue, fValue, fValue);
		}
		else
		{
			m_oLivesHeartImage.transform.localScale = new Vector3(fValue, fValue, fValue);
		}
	}
}
