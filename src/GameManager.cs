/*
 * Runs one level's lifecycle as a named-state machine: loading, waiting for the start, zooming,
 * playing, three kinds of pause, and level end. Gameplay and UI calls such as Pause,
 * TacticalPause, PauseForCircleRotation, EnemyReachCenter, RestartMatch and GoToNextLevel move the
 * machine with GoToState, and the state handlers raise the GameEvent events for listeners. The
 * finish event of the zoom drives the main path: a zoom from the start menu ends in MatchStarting
 * and then Match. A level won with lives left writes progress to PlayerPrefs and unlocks new
 * towers and power-ups. CheckNewWorld and CheckNewItems then show one advice dialog at a time, and
 * each dialog calls back into CheckNewItems until nothing new is left, before restarting, moving
 * on or returning to the menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LantaRa;

public class GameManager : FSM
{
	// FSM names
	private const string	m_csFSM_WaitingLevelStart		= "WaitingLevelStart";
	private const string	m_csFSM_Match 					= "Match";
	private const string	m_csFSM_Pause 					= "Pause";
	private const string	m_csFSM_TacticalPause			= "TacticalPause";
	private const string	m_csFSM_PauseForCircleRotation	= "PauseForCircleRotation";
	private const string	m_csFSM_LevelEnd				= "LevelEnd";
	private const string	m_csFSM_LoadingLevel			= "LoadingLevel";
	private const string	m_csFSM_Zooming					= "Zooming";
	/// <summary>
	/// PlayerPrefs key that UpdateNewWorld sets to the index of a newly reached world.
	/// </summary>
	private const string	m_ksNewWorldToFocusOn			= "NewWorldToFocusOn";
	/// <summary>
	/// Prefix of the per-power-up PlayerPrefs key that records whether the one free unit has been
	/// given.
	/// </summary>
	private const string	m_ksFirstPowerUp				= "FirstPowerUpGift";
	private const string	m_ksLevel						= "Level:";
	private const string	m_ksLevelNum					= "Level_";
	private const string	m_ksReplayLevel					= "ReplayedLevel";
	private const string	m_ksMenuLevel					= "MenuLevel";
	/// <summary>
	/// Prefix of the per-level completion key: LevelEnd_Enter writes "LEVEL_" plus the 1-based
	/// level, and the world checks there read the same keys as literals, e.g. "LEVEL_4".
	/// </summary>
	private const string 	m_ksLevelSave					= "LEVEL_";
	private const string	m_ksGameOver					= "GameOver";
	/// <summary>
	/// Title size is used only for power-up advice; tower advice takes its title size from
	/// Language.GetFontSize.
	/// </summary>
	private const float		mc_fTitleFontSize				= 0.55f;
	private const float		mc_fMessageFontSize				= 0.45f;
	private const string	m_ksNewTower					= "ADV_NEW_TOWER";

	/// <summary>
	/// Sheet names passed to Language.Get together with the text keys.
	/// </summary>
	public static string sk_sTUTADV_SHEET = 	"TUT_BUTTONS";
	public static string sk_sTOWERS_SHEET = 	"TOWERS";
	public static string sk_sENEMIES_SHEET = 	"ENEMIES";
	public static string sk_sPU_SHEET = 		"POWER_UP";
	public static string sk_sSOCIAL_SHEET = 	"SOCIAL";
	
	/// <summary>
	/// Each event is raised only after a null check, so raising it with no subscribers does
	/// nothing.
	/// </summary>
	public delegate	void			GameEvent();
	public event	GameEvent 		OnMatchStarted;
	public event	GameEvent 		OnMatchFinished;
	public event	GameEvent 		OnMatchEnter;
	public event	GameEvent 		OnMatchExit;
	public event	GameEvent 		OnRestartMatch;
	public event	GameEvent		OnPauseForCircleRotation;
	public event	GameEvent		OnUnpauseForCircleRotation;
	public event	GameEvent		OnPause;
	public event	GameEvent		OnUnpause;
	public event	GameEvent		OnTacticalPause;
	public event	GameEvent		OnTacticalUnpause;

	/// <summary>
	/// Cached by LookForData and cleared in OnDestroy.
	/// </summary>
	private static GameManager			m_scpInstance = null;
	private static GameObject 			m_oInstance = null;
	public static bool					m_bUnlockAll;

	private GameManager()
	{
	}

	/// <summary>
	/// Reads only the cached fields and does not search the scene, so it stays false until Instance
	/// or ObjectInstance has been read once.
	/// </summary>
	public static bool IsAvailable
	{
		get {return (m_oInstance != null && m_scpInstance != null);}
	}

	public static GameObject ObjectInstance
	{
		get 
		{ 
			LookForData();
			return m_oInstance;
		}
	}

	public static GameManager Instance
	{
		get 
		{ 
			LookForData();
			return m_scpInstance;
		}
	}

	/// <summary>
	/// Searches only while no object is cached; if an object named "GameManager" is found without
	/// this component, it stays cached with a null script, so later reads neither search again nor
	/// return a script.
	/// </summary>
	private static void LookForData()
	{
		if( m_oInstance == null )
		{
			m_oInstance = GameObject.Find("GameManager");
			if (m_oInstance != null) 
			{
				m_scpInstance = m_oInstance.GetComponent<GameManager>();
				if (m_scpInstance == null)
				{
					Debug.LogError("GameManager - GameManager has no script attached.");		
				}
			}
		}
	}

	/// <summary>
	/// Clearing the static cache makes the next Instance read search the scene again.
	/// </summary>
	private void OnDestroy()
	{
		Destroy(gameObject);
		m_oInstance = null;
		m_scpInstance = null;
	}

	/// <summary>
	/// Zooming_Exit runs only through this subscription, so m_oZoom must be assigned before the
	/// component is enabled.
	/// </summary>
	private void OnEnable()
	{
		m_oZoom.OnZoomFinished += Zooming_Exit;
	}

	private void OnDisable()
	{
		m_oZoom.OnZoomFinished -= Zooming_Exit;
	}

	/// <summary>
	/// Unity passes true when the app goes to the background; only a running match is paused, and
	/// every other state is left as it is.
	/// </summary>
	private void OnApplicationPause( bool bPause )
	{
		// Pause on exit.
		if (bPause && IsInState(m_csFSM_Match))
		{
			Pause();
		}
	}

	[SerializeField] private LevelLoader			m_oLevelLoader					= null;
	[SerializeField] private InGameTutorial 		m_oInGameTutorial				= null;
	[SerializeField] private AdviceManager 			m_oAdvice 						= null;
	[SerializeField] private StartTowerMenu			m_oStartTowerMenu				= null;
	[SerializeField] private FinalMenu				m_oFinalMenu					= null;
	[SerializeField] private GameObject				m_oAttackDistanceGraphic		= null;
	[SerializeField] private Zoom					m_oZoom						 	= null;
	private AudioSource 							m_oPlayerAudioSource		 	= null;
	[SerializeField] private AudioClip[] 			m_asndPlayerCommonHit 			= null;
	[SerializeField] private AudioClip 				m_sndPlayerThirdLastHit 		= null;
	[SerializeField] private AudioClip 				m_sndPlayerSecondLastHit 		= null;
	/// <summary>
	/// Resource path; the clip is loaded from it only when the last life is lost.
	/// </summary>
	[SerializeField] private string 				m_sPlayerLastHit				= null;
	private AudioClip 								m_sndPlayerLastHit 				= null;
	private TowerStore								m_oTowerStore					= null;
	private EndLevelReward							m_oEndLevelReward				= null;
	/// <summary>
	/// Toggled by TacticalPause and reported by IsInTacticalPause; RestartMatch resets it.
	/// </summary>
	private bool									m_bWasTacticalPause				= false;
	/// <summary>
	/// Number of circles currently rotating, kept by PauseForCircleRotation and
	/// UnpauseAfterCircleRotation.
	/// </summary>
	private int										m_iNumOfActiveCircles			= 0;
	/// <summary>
	/// These two flags pick where CheckNewItems ends once no dialog is left: restart, next level,
	/// or the menu.
	/// </summary>
	private bool									m_bNeedToGoToNextLevel			= false;
	private bool									m_bNeedToGoToRestart			= false;
	/// <summary>
	/// Its result indexes m_asndPlayerCommonHit, so Start sizes it to that array's length.
	/// </summary>
	private RandomUtils 							m_oHitRndUtils 					= new RandomUtils();
	private List<PlayWaveStatistics>				m_aoPlayWaveStatistics			= new List<PlayWaveStatistics>();
	private bool									m_bPause						= false;
	private bool									m_bPauseForCircleRotation		= false;
	private bool									m_bLevelEnded					= false;

	/// <summary>
	/// NONE means no new world to announce; COUNT only bounds the values.
	/// </summary>
	private enum World
	{
		NONE = 0,
		FIRST,
		SECOND,
		THIRD,
		FOURTH,
		FIFTH,

		COUNT
	}

	private World 									m_eWorld 						= World.NONE;
	/// <summary>
	/// Zeroed in Start and incremented by RestartMatch; after two restarts LevelAttempts returns 3.
	/// </summary>
	private int 									m_iNumberOfLevelReplay 			= 0;
	/// <summary>
	/// Grows only in the Match and PauseForCircleRotation updates, not during either pause, and is
	/// reset on entering WaitingLevelStart and on leaving LevelEnd.
	/// </summary>
	private float 									m_fGameTimer;
	private TimerUtils 								m_oTimer;
	/// <summary>
	/// Zero means no memory warning has been handled yet.
	/// </summary>
	private float									m_fLastMemoryWarningReceivedTime = 0.0f;

	public int LevelAttempts { get{ return m_iNumberOfLevelReplay + 1; } }

	public float GameTimer
	{
		get { return m_fGameTimer; }
	}
	
	/// <summary>
	/// The LevelsManager and StoreManager singletons, the "SGUI_Game" object and m_oZoom must all
	/// exist here, because CreateFSM binds their methods into the transitions.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		m_oTowerStore = Singleton<StoreManager>.Instance.m_oTowerStore;
		m_oEndLevelReward = this.gameObject.GetComponent<EndLevelReward>();
		FinalMenu oFinalMenu = GameObject.Find("SGUI_Game").GetComponent<FinalMenu>();
		oFinalMenu.SetEndLevelReward(m_oEndLevelReward);
		m_oTimer = gameObject.AddComponent<TimerUtils>();
		Camera.main.transparencySortMode = TransparencySortMode.Perspective;
		CreateFSM();	
		m_oHitRndUtils.SetRandomArray(m_asndPlayerCommonHit.Length);
		m_oPlayerAudioSource = gameObject.AddComponent<AudioSource>();
		Resources.UnloadUnusedAssets();	

        // The device may sleep while no match runs; MatchStarting and Match switch this to
        // NeverSleep.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        m_iNumberOfLevelReplay = 0;
	}
	
	/// <summary>
	/// Key presses set Time.timeScale: D 50, S 10, Z 4, X 1, C 0.1. D and S are separate checks
	/// before the Z/X/C chain, so if D and Z are pressed in the same frame the later assignment
	/// wins and the scale is 4.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		// Debug speed up game.
		if( UnityEngine.Input.GetKeyDown( KeyCode.D ) )
		{
			Time.timeScale = 50.0f;
		}
		
		if( UnityEngine.Input.GetKeyDown( KeyCode.S ) )
		{
			Time.timeScale = 10.0f;
		}
		
		if( UnityEngine.Input.GetKeyDown( KeyCode.Z ) )
		{
			Time.timeScale = 4.0f;
		}
		else if( UnityEngine.Input.GetKeyDown( KeyCode.X ) )
		{
			Time.timeScale = 1.0f;
		}
		else if( UnityEngine.Input.GetKeyDown( KeyCode.C ) )
		{
			Time.timeScale = 0.1f;
		}
	}

	/// <summary>
	/// Each state gets up to three handlers, with null where none is needed; three transitions
	/// carry a callback that sets the zoom origin or switches the music for the tactical pause.
	/// </summary>
	private void CreateFSM()
	{
		AddState( m_csFSM_LoadingLevel, null, null, new FSMStateEvent( LoadingLevel_Exit ) );
		AddState( m_csFSM_WaitingLevelStart, new FSMStateEvent( WaitingLevelStart_Enter ), null, null );
		AddState( m_csFSM_Match, new FSMStateEvent( Match_Enter ), new FSMStateEvent( Match_Update ), new FSMStateEvent( Match_Exit ) );
		AddState( m_csFSM_Pause, new FSMStateEvent( Pause_Enter ), null, new FSMStateEvent( Pause_Exit ) );
		AddState( m_csFSM_TacticalPause, new FSMStateEvent( TacticalPause_Enter ), null, new FSMStateEvent( TacticalPause_Exit ) );
		AddState( m_csFSM_PauseForCircleRotation, new FSMStateEvent( PauseForCircleRotation_Enter ), new FSMStateEvent( PauseForCircleRotation_Update ), new FSMStateEvent( PauseForCircleRotation_Exit ) );
		AddState( m_csFSM_LevelEnd, new FSMStateEvent( LevelEnd_Enter ), null, new FSMStateEvent( LevelEnd_Exit ) );
		AddState( m_csFSM_Zooming, new FSMStateEvent( Zooming_Enter ), null, null);
		
		AddTransition( m_csFSM_LoadingLevel, m_csFSM_WaitingLevelStart, null );
		AddTransition( m_csFSM_WaitingLevelStart, m_csFSM_Zooming, m_oZoom.SetZoomFromStartMenu );
		AddTransition( m_csFSM_Match, m_csFSM_PauseForCircleRotation, null );
		AddTransition( m_csFSM_Match, m_csFSM_LevelEnd, null );
		AddTransition( m_csFSM_Match, m_csFSM_Pause, null );
		AddTransition( m_csFSM_Match, m_csFSM_TacticalPause, Singleton<LevelsManager>.Instance.DumpMusicForTacticalPause );
		AddTransition( m_csFSM_Zooming, m_csFSM_Match, null );
		AddTransition( m_csFSM_TacticalPause, m_csFSM_Match, Singleton<LevelsManager>.Instance.ResumeMusicForTacticalUnPause );
		AddTransition( m_csFSM_TacticalPause, m_csFSM_Pause, null );
		AddTransition( m_csFSM_Pause, m_csFSM_Match, null );
		AddTransition( m_csFSM_Pause, m_csFSM_TacticalPause, null );
		AddTransition( m_csFSM_Pause, m_csFSM_WaitingLevelStart, null );
		AddTransition( m_csFSM_PauseForCircleRotation, m_csFSM_Match, null );
		AddTransition( m_csFSM_LevelEnd, m_csFSM_WaitingLevelStart, null );
		
		// The machine starts in LoadingLevel, which has no handler of its own except on exit.
		SetEntryState( m_csFSM_LoadingLevel );
	}
	
	// Receiver to call on memory warning from iOS
    public void iOSMemoryWarningReceiver()
    {
        // Throttled by real time, which ignores Time.timeScale: warnings at 100 s and 103 s run
        // once, while a third at 106 s runs again because 6 s have passed since the last handled
        // one.
        if((m_fLastMemoryWarningReceivedTime == 0.0f) || 
           ((Time.realtimeSinceStartup - m_fLastMemoryWarningReceivedTime) >= 5.0f))
        {           
            GC.Collect();
			Resources.UnloadUnusedAssets();        
            m_fLastMemoryWarningReceivedTime = Time.realtimeSinceStartup;
        }    
    }

	//---------------------------------------------------------------------------------------
	
	private void LoadingLevel_Exit()
	{
		m_oAdvice.DiscardAdvice();
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Hides the loading GUI that RestartMatch shows.
	/// </summary>
	private void WaitingLevelStart_Enter()
	{
		m_fGameTimer = 0.0f;
		Singleton<LevelsManager>.Instance.ShowLoadingGUI( false );
	}
	
	/// <summary>
	/// Called only when a zoom from the start menu finishes. Level 0 starts the tutorial instead of
	/// the intro music, the wave statistics are cleared, and lives are reset from the level data.
	/// </summary>
	private void MatchStarting()
	{
		if( OnMatchStarted != null ) { OnMatchStarted(); }
		if( Singleton<LevelsManager>.Instance.GetCurrentLevel() == 0 )
		{
			m_oInGameTutorial.StartTutorial();
		}
		else
		{
			Singleton<LevelsManager>.Instance.PlayIntroMusic();
		}
		m_aoPlayWaveStatistics.Clear();
		Singleton<PlayerBase>.Instance.CurrentPlayerLives = Singleton<LevelsManager>.Instance.GetLevelLives();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	private void Match_Enter()
	{
		if( OnMatchEnter != null ) { OnMatchEnter(); }
	}
	
	/// <summary>
	/// Uses scaled time, so the debug time scales in Update speed the timer up as well.
	/// </summary>
	private void Match_Update()
	{
		m_fGameTimer += Time.deltaTime;
	}
	
	private void Match_Exit()
	{
		if( OnMatchExit != null ) { OnMatchExit(); }
	}
	
	private void PauseForCircleRotation_Enter()
	{
		// Mirrors the state for IsPausedForCircleRotation and for the guard in Pause.
		m_bPauseForCircleRotation = true;
		
		if( OnPauseForCircleRotation != null ) 
		{ 
			OnPauseForCircleRotation(); 
		}
	}
	
	private void PauseForCircleRotation_Update()
	{
		m_fGameTimer += Time.deltaTime;
	}
	
	private void PauseForCircleRotation_Exit()
	{
		m_bPauseForCircleRotation = false;
		
		if( OnUnpauseForCircleRotation != null ) 
		{ 
			OnUnpauseForCircleRotation(); 
		}
	}
	
	private void Pause_Enter()
	{
		if( OnPause != null ) 
		{ 
			OnPause(); 
		}
		m_bPause = true;
		// Levels 0, 1 and 2 run the in-game tutorial, so it is paused along with the game.
		if( Singleton<LevelsManager>.Instance.GetCurrentLevel() == 0 ||
		   Singleton<LevelsManager>.Instance.GetCurrentLevel() == 1 ||
		   Singleton<LevelsManager>.Instance.GetCurrentLevel() == 2 )
		{
			m_oInGameTutorial.Pause();
		}
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	private void Pause_Exit()
	{
		if( OnUnpause != null ) 
		{ 
			OnUnpause(); 
		}
		m_bPause = false;
		if( Singleton<LevelsManager>.Instance.GetCurrentLevel() == 0 ||
		   Singleton<LevelsManager>.Instance.GetCurrentLevel() == 1 ||
		   Singleton<LevelsManager>.Instance.GetCurrentLevel() == 2 )
		{
			m_oInGameTutorial.UnPause();
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	private void TacticalPause_Enter()
	{
		if( OnTacticalPause != null ) 
		{ 
			OnTacticalPause();
		}
	}
	
	private void TacticalPause_Exit()
	{
		if( OnTacticalUnpause != null )
		{ 
			OnTacticalUnpause ();
		}
	}
	
	/// <summary>
	/// Only a level ended with lives left counts as won and rewards fuel and progress.
	/// </summary>
	private void LevelEnd_Enter()
	{
		if( Singleton<PlayerBase>.Instance.CurrentPlayerLives > 0 )
		{
			m_oEndLevelReward.CalculateFuelReward();
			// Converts the 0-based current level to the 1-based number used in the save keys:
			// index 3 gives 4, and if "LEVEL_4" is still 0 the first world is flagged. The check
			// runs before the key is set below, so a replay does not flag it again.
			int iCurrentLevel = Singleton<LevelsManager>.Instance.GetCurrentLevel() + 1;
			if( iCurrentLevel == 4 && PlayerPrefs.GetInt("LEVEL_4", 0) == 0)
			{
				m_eWorld = World.FIRST;
			}
			else if( iCurrentLevel == 8 && PlayerPrefs.GetInt("LEVEL_8", 0) == 0)
			{
				m_eWorld = World.SECOND;
			}
			else if( iCurrentLevel == 12 && PlayerPrefs.GetInt("LEVEL_12", 0) == 0)
			{
				m_eWorld = World.THIRD;
			}
			else if( iCurrentLevel == 16 && PlayerPrefs.GetInt("LEVEL_16", 0) == 0)
			{
				m_eWorld = World.FOURTH;
			}
			else if( iCurrentLevel == 20 && PlayerPrefs.GetInt("LEVEL_20", 0) == 0)
			{
				m_eWorld = World.FIFTH;
			}
			
			PlayerPrefs.SetInt(m_ksLevelSave + iCurrentLevel, 1);
			PlayerPrefs.SetInt(LevelMenuSliceManager.s_ksLevelButtonToFocusOn, iCurrentLevel);
			PlayerPrefs.Save();
			
			// m_eWorld stays set until CheckNewWorld shows its advice.
			UpdateNewWorld();			
		}
		Singleton<LevelsManager>.Instance.StopLevelMusic();
		if( OnMatchFinished != null ) { OnMatchFinished();  }
		
		
		
		// Set for every level end, whether won or lost.
		m_bLevelEnded = true;

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	private void LevelEnd_Exit()
	{
		m_bLevelEnded = false;
		m_fGameTimer = 0.0f;
	}
	
	private void Zooming_Enter()
	{
		// The origin stored on the zoom picks the direction, and Zooming_Exit later uses the same
		// origin to pick the next state.
		switch(m_oZoom.ZoomOrigin)
		{
			case ZoomOrigins.FROM_MATCH:
				m_oZoom.ZoomIn();
				break;
			case ZoomOrigins.FROM_PAUSE:
				m_oZoom.ZoomOut();
				break;
			case ZoomOrigins.FROM_START_MENU:
				m_oZoom.ZoomOut();
				Singleton<LevelsManager>.Instance.FadeOutLevelMusic(1.0f);
				break;
			case ZoomOrigins.NO_ORIGIN:
				Debug.LogError("No origin setted");
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Runs on every zoom finish while enabled. A zoom from the match ends paused, one from pause
	/// resumes the match, and one from the start menu starts a new match.
	/// </summary>
	private void Zooming_Exit()
	{
		switch(m_oZoom.ZoomOrigin)
		{
			case ZoomOrigins.FROM_MATCH:
				Pause();
				break;
			case ZoomOrigins.FROM_PAUSE:
				Match();
				break;
			case ZoomOrigins.FROM_START_MENU:
				MatchStarting();
				Match();
				Resources.UnloadUnusedAssets();
				break;
			case ZoomOrigins.NO_ORIGIN:
				Debug.LogError("No origin setted");
				break;
			default:
				break;
		}
	}
	
	private void UpdateNewWorld()
	{
		// Only a real world index is saved; NONE and COUNT are skipped.
		if( m_eWorld != World.NONE && m_eWorld != World.COUNT)
		{
			PlayerPrefs.SetInt(m_ksNewWorldToFocusOn, (int)m_eWorld);
			PlayerPrefs.Save();
		}
		UpdateNewItems();
	}
	
	/// <summary>
	/// Unlocks towers that are still LOCKED and makes new power-ups available, each of them
	/// granting its free unit once.
	/// </summary>
	private void UpdateNewItems()
	{
		int[] aiNextAvailableTowers = Singleton<LevelsManager>.Instance.GetNextLevelAvailableTowers();
		for( int i = 0; i < aiNextAvailableTowers.Length; ++i )
		{
		
			if( Singleton<TowerXMLManager>.Instance.GetTowerState( aiNextAvailableTowers[i] ) == TowerXMLManager.eTowerState.LOCKED ) 
			{
				m_oTowerStore.UnlockTowerDirectly( aiNextAvailableTowers[i] );
			}
		}
		
		int[] aiPUNewAvailable = Singleton<LevelsManager>.Instance.GetNextPUAvailable();
		for( int i = 0; i < aiPUNewAvailable.Length; ++i )
		{
		
			if( Singleton<PowerUpManager>.Instance.IsPowerUpAvailable( aiPUNewAvailable[i] ) == false ) 
			{
				Singleton<PowerUpManager>.Instance.SetPowerUpAvailable( aiPUNewAvailable[i] );
				// The gift key is built from the power-up id, e.g. "FirstPowerUpGift_0" for the
				// first. A key that is missing counts as "Yes", so a single free unit is given per
				// power-up.
				string sIndex = m_ksFirstPowerUp + "_" + aiPUNewAvailable[i];
				if ( PlayerPrefs.GetString( sIndex, "Yes" ) == "Yes" )
				{
					PlayerPrefs.SetString(sIndex, "No");
					PlayerPrefs.Save();
					Singleton<PowerUpManager>.Instance.AddPowerUp( aiPUNewAvailable[i], 1);
				}
			}
		}
	}
	
	/// <summary>
	/// The world advice is shown once, because m_eWorld is cleared at once; CheckNewItems follows
	/// as its callback, or runs directly when there is no new world.
	/// </summary>
	private void CheckNewWorld()
	{
		if( m_eWorld != World.NONE && m_eWorld != World.COUNT)
		{
			m_oAdvice.ShowAdviceConfirm(Language.Get("ADV_CONGRATULATION", sk_sTUTADV_SHEET), Language.Get("ADV_NEW_WORLD", sk_sTUTADV_SHEET), CheckNewItems);
			m_eWorld = World.NONE;
		}
		else
		{
			CheckNewItems();
		}
	}
	
	/// <summary>
	/// Handles one item per call and passes itself as the dialog callback, so each close of a
	/// dialog re-enters it. With two towers and one power-up just unlocked, three dialogs show,
	/// towers first, before the final branch runs.
	/// </summary>
	private void CheckNewItems()
	{
		int[] aiNewUnlocked = m_oTowerStore.GetJustUnlockedTowers().ToArray();
		if (aiNewUnlocked.Length > 0)	
		{		
			// The chain ends only if this drops the tower from what GetJustUnlockedTowers returns;
			// otherwise the same tower is shown again.
			m_oTowerStore.NoMoreJustUnlocked (aiNewUnlocked [0]);
			
			m_oAdvice.ShowCongratulationAdvice ( Singleton<TowerXMLManager>.Instance.GetName (aiNewUnlocked [0]),
												Language.Get( m_ksNewTower, sk_sTUTADV_SHEET),
												Singleton<TowerXMLManager>.Instance.GetUnlockDescription (aiNewUnlocked [0]),
												CheckNewItems, 
												m_oStartTowerMenu.GetTowerTextureAvailable (aiNewUnlocked [0]), 
												Language.GetFontSize (m_ksNewTower, sk_sTUTADV_SHEET), 
												mc_fMessageFontSize);
			
		}
		else
		{
			var aiNewPU = Singleton<PowerUpManager>.Instance.GetJustAvailablePowerUps().ToArray();
			if (aiNewPU.Length > 0)
			{
				Singleton<PowerUpManager>.Instance.NoMoreJustAvailablePowerUps(aiNewPU[0]); 
				
				m_oAdvice.ShowCongratulationAdvice ( Language.Get("ADV_UNLOCKED_PU", sk_sTUTADV_SHEET),
													Singleton<PowerUpManager>.Instance.GetPowerUpName (aiNewPU [0]), 
													Singleton<PowerUpManager>.Instance.GetPowerUpDescription (aiNewPU[0]),
													CheckNewItems, 
													Singleton<PowerUpManager>.Instance.GetPowerUpTexture (aiNewPU [0]),
													mc_fTitleFontSize, 
													mc_fMessageFontSize);
			}
			else 
			{
				// Reached only after every dialog; the 0.66 s timer is the same delay used by the
				// direct restart path.
				if( m_bNeedToGoToRestart )
				{
					m_oTimer.Start( 0.66f, InternalRestartMatch );
				}
				else if (m_bNeedToGoToNextLevel)
				{
					m_oFinalMenu.ResetFinalMenuGUI();
					Singleton<LevelsManager>.Instance.GoToNextLevel();	
				}
				else
				{
					m_oLevelLoader.LoadLevel(m_ksMenuLevel);
				}
			}
		}
	}
	
	/// <summary>
	/// Every call adds an entry, so a repeated wave number makes a duplicate; wave 0 starts the
	/// level music.
	/// </summary>
	public void OnWaveStarted( int iWave )
	{
		m_aoPlayWaveStatistics.Add( new PlayWaveStatistics( iWave));
		if( iWave == 0 )
		{
			Singleton<LevelsManager>.Instance.PlayLevelMusic();
		}
	}
	
	public bool IsPaused()
	{
		return m_bPause;
	}
	
	public bool IsPausedForCircleRotation()
	{
		return m_bPauseForCircleRotation;
	}
	
	/// <summary>
	/// Gives the player back one life.
	/// </summary>
	public void MissStepHitCenter()
	{
		Singleton<PlayerBase>.Instance.ChangeNumberPlayerLives( 1 );
	}

	/// <summary>
	/// Ignored at zero lives, so the last-hit sound and LevelFinished run only once.
	/// </summary>
	public void EnemyReachCenter(int iLivesDamage)
	{
		if (Singleton<PlayerBase>.Instance.CurrentPlayerLives == 0) 
		{
			return;			
		} 
		
		// A damage of -1 removes every remaining life.
		if( iLivesDamage == -1 )
		{
			Singleton<PlayerBase>.Instance.ChangeNumberPlayerLives( -Singleton<PlayerBase>.Instance.CurrentPlayerLives );
		}
		else
		{
			Singleton<PlayerBase>.Instance.ChangeNumberPlayerLives( -iLivesDamage );
		}
		
		if (Singleton<PlayerBase>.Instance.CurrentPlayerLives < 0) 
		{
			Singleton<PlayerBase>.Instance.CurrentPlayerLives = 0;
		}

		// The sound and animation depend on the lives left: 3 lives hit for 2 leave 1, which plays
		// the second-last clip with animation 2, and 0 loads the last clip and ends the level.
		if( Singleton<PlayerBase>.Instance.CurrentPlayerLives > 2 )
		{
			int iRndHit = m_oHitRndUtils.GetNextRandom();
			Singleton<SoundManager>.Instance.PlaySoundOneShot(Singleton<PlayerBase>.Instance.UbaldoAudioSource, m_asndPlayerCommonHit[iRndHit] ) ;
			Singleton<PlayerBase>.Instance.DisgustedAnimation( 0 );
		}
		else
		{
			switch (Singleton<PlayerBase>.Instance.CurrentPlayerLives) 
			{
				case 2:
					Singleton<SoundManager>.Instance.PlaySoundOneShot(Singleton<PlayerBase>.Instance.UbaldoAudioSource, m_sndPlayerThirdLastHit);
					Singleton<PlayerBase>.Instance.DisgustedAnimation( 1 );
					break;
				case 1:
					Singleton<SoundManager>.Instance.PlaySoundOneShot(Singleton<PlayerBase>.Instance.UbaldoAudioSource, m_sndPlayerSecondLastHit);
					Singleton<PlayerBase>.Instance.DisgustedAnimation( 2 );
					break;
				case 0:
					m_sndPlayerLastHit = Resources.Load ( m_sPlayerLastHit ) as AudioClip;
					Singleton<SoundManager>.Instance.PlaySound( m_oPlayerAudioSource, m_sndPlayerLastHit ) ;
					LevelFinished();
					break;
				default:
					break;
			}
		
		}
	}
	
	public EndLevelReward GetEndLevelRewardReference()
	{
		return m_oEndLevelReward;
	}
	
	/// <summary>
	/// List.Find returns the first entry for the wave, or the default value when there is none.
	/// </summary>
	public PlayWaveStatistics GetPlayWaveStatistic( int iWave)
	{
		return m_aoPlayWaveStatistics.Find ( delegate( PlayWaveStatistics oPlayWaveStatistic )
											{
												return oPlayWaveStatistic.m_iWave == iWave ;
											}
										);
	}

	public void LevelFinished()
	{

		// The analytics event is sent only for the first level, index 0.
		if( Singleton<LevelsManager>.Instance.GetCurrentLevel() == 0 )
		{
            SA_Adjust.TrackFirstTimeEvent("ADJUST_EVENT_TOKEN_FIRST_LEVEL_FINISHED", null);
		}

		GoToState( m_csFSM_LevelEnd );
	}
	
	public void LevelSelected()
	{
		GoToState( m_csFSM_WaitingLevelStart );

	}
	
	public void Match()
	{
		GoToState( m_csFSM_Match );
		// The sleep setting is changed after the state change, so it overrides what Pause_Exit or
		// the other exit handlers set.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Ignored while the tutorial interface is active, and also when either pause is already on;
	/// only an already normal pause is logged.
	/// </summary>
	public void Pause()
	{
		if (m_oInGameTutorial.IsTutorialInterfaceActive() == true) 
		{
			return;			
		}

		if( m_bPauseForCircleRotation == false && m_bPause == false)
		{
			GoToState(m_csFSM_Pause);
		}
		else
		{
			if( m_bPause )
			{
				Debug.Log ("GameManager is already paused!");
			}
		}
	}
	
	/// <summary>
	/// Enters the tactical pause without checking the current state.
	/// </summary>
	public void ForceTacticalPause()
	{
		GoToState(m_csFSM_TacticalPause);
	}
	
	/// <summary>
	/// Each call toggles. Entering releases one circle-rotation count, so enemies resume before the
	/// tactical pause. Leaving returns to Match and pauses for rotation again if any circle is
	/// still turning.
	/// </summary>
	public void TacticalPause()
	{
		if( m_bWasTacticalPause )
		{
			// El usuario des-pauso el juego.
			m_bWasTacticalPause = false;
			Match();
			
			if( Singleton<CirclesManager>.Instance.IsAnyCircleRotating() )
			{
				PauseForCircleRotation();
			}
		}
		else
		{
			m_bWasTacticalPause = true;
			if( Singleton<CirclesManager>.Instance.IsAnyCircleRotating() )
			{
				UnpauseAfterCircleRotation( false);
			}
			ForceTacticalPause();
		}
	}

	public void Zoom()
	{
		GoToState( m_csFSM_Zooming );
	}
	
	/// <summary>
	/// Several circles can rotate at once. Only the first one enters the pause state. Each call
	/// increments the counter, and each UnpauseAfterCircleRotation must balance it.
	/// </summary>
	public void PauseForCircleRotation()
	{
		// Only the first circle changes state, but the enemies are told on each call. With two
		// circles the counter reaches 2; the first release leaves it at 1 and passes true to the
		// enemies.
		if( m_iNumOfActiveCircles == 0 )
		{
			GoToState( m_csFSM_PauseForCircleRotation );
		}
		
		Singleton<EnemyManager>.Instance.PauseForCircleRotation();
		
		m_iNumOfActiveCircles++;
	}
	
	public void UnpauseAfterCircleRotation(bool bStillTutorial)
	{
		// Match is entered only when the last rotating circle is released.
		m_iNumOfActiveCircles--;
		
		if( m_iNumOfActiveCircles == 0 )
		{
			Match();
		}
		
		// Enemies stay held while other circles still rotate or while bStillTutorial is set.
		Singleton<EnemyManager>.Instance.UnPauseAfterCircleRotation( m_iNumOfActiveCircles != 0 || bStillTutorial );
	}

	/// <summary>
	/// Runs from the timer: raises OnRestartMatch, stops the last-hit sound, returns to
	/// WaitingLevelStart, and reloads the level.
	/// </summary>
	private void InternalRestartMatch()	
	{
		if( OnRestartMatch != null ) 
		{ 
			OnRestartMatch();
		}
		this.m_bLevelEnded = false;
		
		Singleton<SoundManager>.Instance.StopSound( m_oPlayerAudioSource );
		LevelSelected();
		Singleton<LevelsManager>.Instance.RestartLevel();
	}
	
	public bool IsInTacticalPause()
	{
		return m_bWasTacticalPause;
	}
	
	public bool IsLevelEnded()
	{
		return m_bLevelEnded;
	}
	
	public void RestartMatch()
	{
		// A restart already waiting on the timer makes repeated calls do nothing, so one restart
		// is scheduled at most.
		if (m_oTimer.IsRunning) 
		{
			return;
		}
		
		++m_iNumberOfLevelReplay;

		if( Singleton<LevelsManager>.Instance.GetCurrentLevel() == 0 )
		{
            SA_Adjust.TrackFirstTimeEvent("ADJUST_EVENT_TOKEN_FIRST_LEVEL_RESTART", null);
		}
		
		m_bWasTacticalPause = false;
		Singleton<TowerManager>.Instance.ResetTowers();
		m_oFinalMenu.ResetFinalMenuGUI();
		Singleton<LevelsManager>.Instance.ShowLoadingGUI( true );
		// A won level restarts only after the world and item dialogs, through the
		// m_bNeedToGoToRestart branch of CheckNewItems; any other case restarts straight after the
		// delay.
		if(IsInState( m_csFSM_LevelEnd) && Singleton<PlayerBase>.Instance.CurrentPlayerLives > 0)
		{
			m_bNeedToGoToRestart = true;			
			CheckNewWorld();
		}
		else
		{
			m_bNeedToGoToRestart = false;
			m_oTimer.Start(  0.66f, InternalRestartMatch );
		}
	}

	public void GoToNextLevel()
	{
		if( Singleton<LevelsManager>.Instance.GetCurrentLevel() == 0 )
		{
            SA_Adjust.TrackFirstTimeEvent("ADJUST_EVENT_TOKEN_FIRST_LEVEL_CONTINUE", null);    
		}
		
		// These flags make CheckNewItems end by moving on to the next level once every dialog is
		// shown.
		m_bNeedToGoToNextLevel = true;
		m_bNeedToGoToRestart = false;
		CheckNewWorld();
	}
	
	public void CheckUnlockAndBackToMenu()
	{
		m_bNeedToGoToNextLevel = false;
		m_bNeedToGoToRestart = false;
		// With both flags cleared the dialogs end by loading the menu level; with no lives left
		// nothing is shown and the menu is not loaded from here.
		if (Singleton<PlayerBase>.Instance.CurrentPlayerLives > 0) {
			CheckNewWorld();		
		}
	}

	public GameObject AttackDistanceGraphic
	{
		get { return m_oAttackDistanceGraphic; }
	}
}
