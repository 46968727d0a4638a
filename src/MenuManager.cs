/*
 * Runs the game's menus as a finite-state machine built on the FSM base class. Start creates three
 * timers, then CreateFSM registers each state with its enter and exit callbacks, lists the
 * transitions allowed from each state, and picks the entry state from the loaded scene's name.
 * Public methods and GUI button handlers request a state through GoToState, and the enter and exit
 * callbacks show or hide GUI panels and raise the matching events. In the game scene, zoom, level
 * and game-manager events drive the transitions; in other scenes, sound on/off events pause and
 * resume the menu music. The PauseWithoutGUIChange flag is shared by the play and pause callbacks
 * so that the state can change without touching the in-game GUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LantaRa;

public class MenuManager : FSM
{
    #region Delegates/Events

    public delegate void MenuEvent();

    /// <summary>
    /// Each event is raised by the matching enter callback, and only when something has subscribed
    /// to it.
    /// </summary>
    public event MenuEvent OnWikiEnter;
    public event MenuEvent OnLevelMenuEnter;
    public event MenuEvent OnMainMenuEnter;
    public event MenuEvent OnCreditsEnter;
    public event MenuEvent OnPauseMenu;
    public event MenuEvent OnStartMenu;
    /// <summary>
    /// Raised by BackToLevelMenuFromGameLevel when the player is not leaving a won match from the
    /// final menu.
    /// </summary>
    public event MenuEvent OnBackToLevelMenuFromPause;

    #endregion

    #region FSM State Names

    /// <summary>
    /// These names are the keys passed to AddState, AddTransition, GoToState and IsInState, so
    /// every use must spell them the same way.
    /// </summary>
    private const string m_csMenuFSM_MainMenu = "MainMenu";
    private const string m_csMenuFSM_LevelMenu = "LevelMenu";
    private const string m_csMenuFSM_StartMenu = "StartMenu";
    private const string m_csMenuFSM_Loading = "Loading";
    private const string m_csMenuFSM_PlayGame = "PlayGame";
    private const string m_csMenuFSM_PauseMenu = "PauseMenu";
    private const string m_csMenuFSM_TacticalPauseMenu = "TacticalPauseMenu";
    private const string m_csMenuFSM_FinalMenu = "FinalMenu";
    private const string m_csMenuFSM_WikiMenu = "WikiMenu";
    private const string m_csMenuFSM_Zooming = "Zooming";
    private const string m_csMenuFSM_Credits = "Credits";

    #endregion

    #region MenuManager Singleton

    /// <summary>
    /// PlayerPrefs key that defaults to 1, so a player with no stored value is treated as being on
    /// the first load.
    /// </summary>
    private const string m_ksFirstLoad = "FirstLoad";
    /// <summary>
    /// The cache is filled lazily by LookForData and is cleared again in OnDisable and OnDestroy.
    /// </summary>
    private static MenuManager m_scpInstance;
    private static GameObject m_oInstance;

    /// <summary>
    /// The constructor is private so that instances come from the scene object and not from new.
    /// </summary>
    private MenuManager()
    {
    }

    /// <summary>
    /// Both accessors return null while no GameObject named "MenuManager" exists in the scene.
    /// </summary>
    public static GameObject ObjectInstance
    {
        get
        {
            LookForData();

            return m_oInstance;
        }
    }
    public static MenuManager Instance
    {
        get
        {
            LookForData();

            return m_scpInstance;
        }
    }
    /// <summary>
    /// The search runs only while m_oInstance is null. If the object is found without the
    /// component, the error is logged and m_scpInstance stays null, and the search is not repeated
    /// on later calls because m_oInstance is now set.
    /// </summary>
    private static void LookForData()
    {
        if (m_oInstance == null)
        {
            //Find the object and check if the script is attached
            m_oInstance = GameObject.Find("MenuManager");
            if (m_oInstance != null)
            {
                m_scpInstance = m_oInstance.GetComponent<MenuManager>();
                if (m_scpInstance == null)
                {
                    Debug.LogError("MenuManager - MenuManager has no script attached.");
                }
            }
            //else instance does not exist yet.
        }
    }

    // gets called when the singleton script is enabled
    private void OnEnable()
    {
        // Which listeners are added depends on the scene: in the game scene, gameplay events drive
        // the FSM; in every other scene, only the music on/off events are handled.
        if (Application.loadedLevelName.Equals(m_ksGameLevel))
        {
            // Add zoom Listener
            m_oZoom.OnZoomStarted += ZoomStarted;

            // Add Listeners
            LevelsManager.Instance.OnLevelSelected += this.StartMenu;
            // These subscriptions map match finished to FinalMenu, pause to PauseMenu, tactical
            // pause to TacticalPauseMenu and match enter to PlayGame.
            GameManager.Instance.OnMatchFinished += this.FinalMenu;
            GameManager.Instance.OnPause += PauseMenu;
            GameManager.Instance.OnTacticalPause += TacticalPauseMenu;
            GameManager.Instance.OnMatchEnter += PlayGame;
        }
        else
        {
            // Add Listeners
            SoundManager.Instance.OnMusicEnabled += OnAudioOn;
            SoundManager.Instance.OnMusicDisabled += OnAudioOff;
        }
    }
    // gets called when the singleton script is destroyed
    private void OnDestroy()
    {
        // Besides destroying the object, this clears the static cache so the next Instance access
        // searches the scene again.
        Destroy(gameObject);
        m_oInstance = null;
        m_scpInstance = null;
    }

    // gets called when the singleton script is disabled
    private void OnDisable()
    {
        // This mirrors OnEnable. The IsAvailable checks skip unsubscribing from managers that are
        // no longer available while things are being torn down.
        if (Application.loadedLevelName.Equals(m_ksGameLevel))
        {
            // Remove zoom Listener
            m_oZoom.OnZoomStarted -= ZoomStarted;

            // Remove Listeners
            if (LevelsManager.IsAvailable)
            {
                LevelsManager.Instance.OnLevelSelected -= this.StartMenu;
            }
            if (GameManager.IsAvailable)
            {
                GameManager.Instance.OnMatchFinished -= this.FinalMenu;
                GameManager.Instance.OnPause -= PauseMenu;
                GameManager.Instance.OnTacticalPause -= TacticalPauseMenu;
                GameManager.Instance.OnMatchEnter -= PlayGame;
            }
        }
        else if (SoundManager.IsAvailable)
        {
            // Remove Listeners
            SoundManager.Instance.OnMusicEnabled -= OnAudioOn;
            SoundManager.Instance.OnMusicDisabled -= OnAudioOff;
        }

        // Clearing the cache here means that re-enabling the object and then reading Instance
        // triggers a fresh search.
        m_oInstance = null;
        m_scpInstance = null;
    }

    #endregion

    #region Private/Protected Properties

    /// <summary>
    /// These scene names are compared with Application.loadedLevelName in OnEnable, OnDisable and
    /// CreateFSM.
    /// </summary>
    private const string m_ksMenuLevel = "MenuLevel";
    private const string m_ksMenuLevelDF = "MenuLevel DF";
    private const string m_ksGameLevel = "GameLevel";
    private const string m_ksAchInit = "AchInit";
    private const string m_ksSocialSheet = "SOCIAL";

    // Inspector Properties
    [SerializeField]
    private MainMenu m_oMainMenu;
    [SerializeField]
    private LevelsMenu m_oLevelMenu;
    [SerializeField]
    private StoreManager m_oStore;
    [SerializeField]
    private StartMenu m_oStartMenu;
    [SerializeField]
    private InGameGUI m_oInGameGUI;
    [SerializeField]
    private OptionGUI m_oOptionGUI;
    [SerializeField]
    private FinalMenu m_oFinalMenu;
    [SerializeField]
    private GameObject m_oLoadingGUI;
    [SerializeField]
    private LevelLoader m_oLevelLoader;
    [SerializeField]
    private Wiki m_oWikiMenu;
    [SerializeField]
    private Zoom m_oZoom;
    [SerializeField]
    private Credits m_oCredits;
    [SerializeField]
    private MonsterFace m_oMonsterFace;
    [SerializeField]
    private AudioSource m_oMusicAudioSource;
    [SerializeField]
    private AudioSource m_oMusicLoopAudioSource;
    /// <summary>
    /// OnAudioOff saves the intro clip's playback position here, and OnAudioOn uses it to work out
    /// how much of the intro is left.
    /// </summary>
    float m_fIntroClipPosition;

    const float m_kfInOutAnimLength = 0.6f;

    // Timers
    private TimerUtils m_oTimer;
    private TimerUtils m_oTimerLevelMenuStart;
    private TimerUtils m_oStartMusicTimer;

    // GUI Flags
    private bool m_bPauseWithoutGUIChange = false;

    /// <summary>
    /// When the current music source plays this clip, OnAudioOn and OnAudioOff do not schedule or
    /// stop the loop source.
    /// </summary>
    [SerializeField]
    private AudioClip m_oThemeClip;

    #endregion

    #region Virtual/Overriden Methods
    /// <summary>
    /// The timers must exist before CreateFSM runs, because CreateFSM may start
    /// m_oTimerLevelMenuStart or call LogoAnimation, which uses m_oStartMusicTimer.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_oTimer = gameObject.AddComponent<TimerUtils>();
        m_oStartMusicTimer = gameObject.AddComponent<TimerUtils>();
        m_oTimerLevelMenuStart = gameObject.AddComponent<TimerUtils>();

        // Check for achievement initialization
        if (PlayerPrefs.GetInt(m_ksAchInit, 0) == 1)
        {
            // AchievementManager.Init runs after a one-second delay, and the flag is reset at once
            // so the init happens only once each time the flag is set to 1.
            m_oTimer.Start(1f, AchievementManager.Init);
            PlayerPrefs.SetInt(m_ksAchInit, 0);
        }

        CreateFSM();
    }
    #endregion

    /// <summary>
    /// The movie resolution depends on Quality.UseHighQuality, and the music start is requested 0.5
    /// seconds after the movie call.
    /// </summary>
    private void LogoAnimation()
    {
        // Play the animation and start to fade the images out
        if (Quality.UseHighQuality())
        {
            Handheld.PlayFullScreenMovie("SA_LOGO_Animation_mp4_1920x1080_low.mp4", Color.black,
                                         FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        }
        else
        {
            Handheld.PlayFullScreenMovie("SA_LOGO_Animation_mp4_1280x720_low.mp4", Color.black,
                                         FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        }
        m_oStartMusicTimer.Start(0.5f, StartMusic);
    }

    private void StartMusic()
    {
        // The intro starts now, and the loop source is scheduled to start after the intro clip's
        // full length. For example, with a 12 s intro the loop starts at 12 s, and the timer calls
        // LoopMenuMusic at that same moment.
        if (SoundManager.Instance.SoundActive && m_oMusicAudioSource != null)
        {
            m_oMusicLoopAudioSource.PlayDelayed(m_oMusicAudioSource.audio.clip.length);
            m_oMusicAudioSource.Play();
            m_oStartMusicTimer.Start(m_oMusicAudioSource.audio.clip.length, LoopMenuMusic);
        }
    }

    private void RestoreTimeOut()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    private void LoopMenuMusic()
    {
        if (SoundManager.Instance.SoundActive && m_oMusicAudioSource != null)
        {
            // After the swap, m_oMusicAudioSource points at the loop source, so later calls to
            // OnAudioOn and OnAudioOff act on the loop instead of the intro.
            m_oMusicAudioSource = m_oMusicLoopAudioSource;
        }
    }

    /// <summary>
    /// If the current clip is not m_oThemeClip, the loop is rescheduled for the remaining intro
    /// time. For example, a 12 s intro paused at 5 s schedules the loop, and the LoopMenuMusic
    /// call, 7 s later.
    /// </summary>
    private void OnAudioOn()
    {
        if (m_oMusicAudioSource != null)
        {
            m_oMusicAudioSource.Play();
            if (m_oMusicAudioSource.audio.clip != m_oThemeClip)
            {
                m_oMusicLoopAudioSource.PlayDelayed(m_oMusicAudioSource.audio.clip.length - m_fIntroClipPosition);
                m_oStartMusicTimer.Start(m_oMusicAudioSource.audio.clip.length - m_fIntroClipPosition, LoopMenuMusic);
            }
        }
    }

    /// <summary>
    /// The scheduled loop is stopped and the intro position is stored before pausing, so OnAudioOn
    /// can work out the remaining delay.
    /// </summary>
    private void OnAudioOff()
    {
        if (m_oMusicAudioSource != null)
        {
            if (m_oMusicAudioSource.audio.clip != m_oThemeClip)
            {
                m_oMusicLoopAudioSource.Stop();
                m_fIntroClipPosition = m_oMusicAudioSource.time;
            }
            m_oMusicAudioSource.Pause();
        }
    }

    /// <summary>
    /// Only the transitions listed here are registered. Loading and Zooming have no callbacks, and
    /// LevelMenu and PauseMenu have no exit callback, so whatever they show stays visible when they
    /// are left.
    /// </summary>
    private void CreateFSM()
    {
        // Add the states
        AddState(m_csMenuFSM_MainMenu, MainMenu_Enter, null, MainMenu_Exit);
        AddState(m_csMenuFSM_LevelMenu, LevelMenu_Enter, null, null);
        AddState(m_csMenuFSM_StartMenu, StartMenu_Enter, null, StartMenu_Exit);
        AddState(m_csMenuFSM_Loading);
        AddState(m_csMenuFSM_PlayGame, PlayGame_Enter, null, PlayGame_Exit);
        AddState(m_csMenuFSM_PauseMenu, PauseMenu_Enter, null, null);
        AddState(m_csMenuFSM_TacticalPauseMenu, TacticalPauseMenu_Enter, null, TacticalPauseMenu_Exit);
        AddState(m_csMenuFSM_FinalMenu, FinalMenu_Enter, null, FinalMenu_Exit);
        AddState(m_csMenuFSM_WikiMenu, WikiMenu_Enter);
        AddState(m_csMenuFSM_Zooming);
        AddState(m_csMenuFSM_Credits, Credits_Enter, null, Credits_Exit);

        // Add Transitions
        
        // Main Menu Transitions
        AddTransition(m_csMenuFSM_MainMenu, m_csMenuFSM_LevelMenu);
        AddTransition(m_csMenuFSM_MainMenu, m_csMenuFSM_Credits);

        // Loading Transitions
        AddTransition(m_csMenuFSM_Loading, m_csMenuFSM_StartMenu);

        // Wiki Transitions
        AddTransition(m_csMenuFSM_WikiMenu, m_csMenuFSM_LevelMenu);
        AddTransition(m_csMenuFSM_WikiMenu, m_csMenuFSM_PauseMenu);
        AddTransition(m_csMenuFSM_WikiMenu, m_csMenuFSM_StartMenu);

        // Level Menu Transitions
        AddTransition(m_csMenuFSM_LevelMenu, m_csMenuFSM_MainMenu); // Back Button
        // Each transition into WikiMenu carries a m_oWikiMenu callback that matches the state the
        // wiki was opened from.
        AddTransition(m_csMenuFSM_LevelMenu, m_csMenuFSM_WikiMenu, m_oWikiMenu.ChangeWikiOriginsFromLevelMenu); // Wiki Button

        // Start Menu Transitions
        AddTransition(m_csMenuFSM_StartMenu, m_csMenuFSM_Zooming);
        AddTransition(m_csMenuFSM_StartMenu, m_csMenuFSM_WikiMenu, m_oWikiMenu.ChangeWikiOriginsFromStartMenu); // Wiki Button

        // Play Game Transitions
        AddTransition(m_csMenuFSM_PlayGame, m_csMenuFSM_StartMenu);
        AddTransition(m_csMenuFSM_PlayGame, m_csMenuFSM_PauseMenu);
        // This self-transition is registered so that PlayGame can be requested while the FSM is
        // already in PlayGame.
        AddTransition(m_csMenuFSM_PlayGame, m_csMenuFSM_PlayGame);
        AddTransition(m_csMenuFSM_PlayGame, m_csMenuFSM_TacticalPauseMenu);
        AddTransition(m_csMenuFSM_PlayGame, m_csMenuFSM_FinalMenu);

        // Pause Menu Transitions
        AddTransition(m_csMenuFSM_PauseMenu, m_csMenuFSM_PlayGame);
        AddTransition(m_csMenuFSM_PauseMenu, m_csMenuFSM_TacticalPauseMenu);
        AddTransition(m_csMenuFSM_PauseMenu, m_csMenuFSM_StartMenu);
        AddTransition(m_csMenuFSM_PauseMenu, m_csMenuFSM_WikiMenu, m_oWikiMenu.ChangeWikiOriginsFromPause);

        // Tactical Pause Menu Transitions
        AddTransition(m_csMenuFSM_TacticalPauseMenu, m_csMenuFSM_PlayGame);
        AddTransition(m_csMenuFSM_TacticalPauseMenu, m_csMenuFSM_PauseMenu);

        // Final Menu Transitions
        AddTransition(m_csMenuFSM_FinalMenu, m_csMenuFSM_StartMenu);

        // Zoom Transitions
        AddTransition(m_csMenuFSM_Zooming, m_csMenuFSM_PlayGame);
        AddTransition(m_csMenuFSM_Zooming, m_csMenuFSM_StartMenu);

        // Credits Transitions
        AddTransition(m_csMenuFSM_Credits, m_csMenuFSM_MainMenu);

        // Select the entry state depending on the level name
        if (Application.loadedLevelName.Equals(m_ksMenuLevel) || Application.loadedLevelName.Equals(m_ksMenuLevelDF))
        {
            // Check if the game is at its first load
            if (PlayerPrefs.GetInt(m_ksFirstLoad, 1) == 1)
            {
                // On the first load the game opens the main menu behind the logo movie, and the
                // flag is stored as 0 so that later loads go to the level menu instead.
                SetEntryState(m_csMenuFSM_MainMenu);
                PlayerPrefs.SetInt(m_ksFirstLoad, 0);
                LogoAnimation();
                m_oLoadingGUI.SetActive(false);
            }
            else
            {
                // Otherwise we add a delay to give the sound time to become available
                m_oTimerLevelMenuStart.Start(2f, StartLevelMenu);
            }
        }
        else if (Application.loadedLevelName.Equals(m_ksGameLevel))
        {
            // Loading has no callbacks, and its only transition leads to StartMenu.
            SetEntryState(m_csMenuFSM_Loading);
        }
    }

    private void StartLevelMenu()
    {
        SetEntryState(m_csMenuFSM_LevelMenu);
        StartMusic();

        // Disable Loading GUI
        m_oLoadingGUI.SetActive(false);
    }

    //---------------------------------------
    // Functions related to Actions
    //---------------------------------------

    #region Main Menu

    private void MainMenu_Enter()
    {
        // Call equivalent event
        if (OnMainMenuEnter != null)
        {
            OnMainMenuEnter();
        }

        // Show all the GUI elements
        if (DFSGUISettings.UsingDF)
        {
            m_oMainMenu.Show();
        }
        else
        {
            m_oMainMenu.Show();
            m_oMonsterFace.Show();
        }
    }

    private void MainMenu_Exit()
    {
        // Hide all the GUI elements
        if (DFSGUISettings.UsingDF)
        {
            m_oMainMenu.Hide();
        }
        else
        {
            m_oMainMenu.Hide();
            m_oMonsterFace.Hide();
        }
    }

    #endregion

    #region Level Menu

    private void LevelMenu_Enter()
    {
        // Call equivalent event
        if (OnLevelMenuEnter != null)
        {
            OnLevelMenuEnter();
        }

        // Show the Menu
        m_oLevelMenu.Show();
        // The main store panel is shown here and also in StartMenu_Enter. LevelMenu has no exit
        // callback, so the store is not hidden when leaving this state.
        m_oStore.m_oMainStore.Show();
    }
    #endregion

    #region Wiki Menu

    private void WikiMenu_Enter()
    {
        // Call equivalent event
        if (OnWikiEnter != null)
        {
            OnWikiEnter();
        }

        // Show Wiki
        m_oWikiMenu.ShowWiki();
    }

    #endregion

    #region Start Menu

    private void StartMenu_Enter()
    {
        //Show or don't show the jump option in the start menu DEPENDING ON WHICH LEVEL THE PLAYER COMES FROM 
        if (LevelsManager.Instance.GetCurrentLevel() == 0 || LevelsManager.Instance.GetCurrentLevel() == 1)
        {
            m_oStartMenu.Show(true, false);
        }
        else
        {
            m_oStartMenu.Show();
        }

        // Show the Store
        m_oStore.m_oMainStore.Show();

        // Call equivalent event
        if (OnStartMenu != null)
        {
            OnStartMenu();
        }
    }

    private void StartMenu_Exit()
    {
        // IgnoreHide skips the hide only once: it is reset to false so that the next exit hides
        // the start menu and store again.
        if (!m_oStartMenu.IgnoreHide)
        {
            m_oStartMenu.Hide();
            m_oStore.m_oMainStore.Hide();
        }
        else
        {
            m_oStartMenu.IgnoreHide = false;
        }

        // Reset the wave text (Workaround to manage backToMenu and Level change)
        m_oInGameGUI.UpdateWaveLabel(0);
    }

    #endregion

    #region Play Game

    private void PlayGame_Enter()
    {
        // PlayGame_Enter uses up the flag by resetting it, while PlayGame_Exit only reads it. For
        // example, with the flag set to true, PlayGame to PauseMenu hides nothing and shows no
        // pause GUI; returning to PlayGame skips Show and clears the flag.
        if (!m_bPauseWithoutGUIChange)
        {
            m_oInGameGUI.Show();
        }
        else
        {
            m_bPauseWithoutGUIChange = false;
        }
    }

    private void PlayGame_Exit()
    {
        if (!m_bPauseWithoutGUIChange)
        {
            m_oInGameGUI.Hide();
        }
    }

    #endregion

    #region Pause Menu

    private void PauseMenu_Enter()
    {
        if (!m_bPauseWithoutGUIChange)
        {
            // The flag is not reset here, so it stays set until PlayGame_Enter or
            // TacticalPauseMenu_Enter clears it.
            m_oInGameGUI.ShowPause();
        }

        if (OnPauseMenu != null)
        {
            OnPauseMenu();
        }
    }

    #endregion

    #region Tactical Pause Menu

    private void TacticalPauseMenu_Enter()
    {
        // With the flag set, leaving PlayGame keeps the GUI and this callback clears the flag. As
        // a result, TacticalPauseMenu_Exit later sees false and calls HideTacticalPause.
        if (!m_bPauseWithoutGUIChange)
        {
            m_oInGameGUI.ShowTacticalPause();
        }
        else
        {
            m_bPauseWithoutGUIChange = false;
        }
    }

    private void TacticalPauseMenu_Exit()
    {
        if (!m_bPauseWithoutGUIChange)
        {
            m_oInGameGUI.HideTacticalPause();
        }
    }

    #endregion

    #region Final Menu

    private void FinalMenu_Enter()
    {
        // Show the Final Menu
        m_oFinalMenu.Show();
    }

    private void FinalMenu_Exit()
    {
        // Hide the Final Menu
        m_oFinalMenu.Hide();
    }

    #endregion

    private void Credits_Enter()
    {
        // Call equivalent event
        if (OnCreditsEnter != null)
        {
            OnCreditsEnter();
        }

        // Show Credits
        m_oCredits.Show();
    }

    private void Credits_Exit()
    {
        // Hide Credits
        m_oCredits.Hide();
    }

    //---------------------------------------
    // Global Functions to call the transitions
    //---------------------------------------

    public void BackToLevelMenuFromGameLevel()
    {
        // Checking the status of the player for the level won
        Dictionary<string, string> dic_Para_Level = new Dictionary<string, string>();
        // The current level number is sent as a string. The losing branch also adds LastWave to
        // the same dictionary.
        dic_Para_Level.Add("LevelID", string.Empty + LevelsManager.Instance.GetCurrentLevel());

        // A won match means being in FinalMenu with more than zero lives left. Every other case,
        // such as a loss or quitting from pause, raises OnBackToLevelMenuFromPause and returns
        // through LevelsManager.BackToMenu.
        if (IsInState(m_csMenuFSM_FinalMenu) && PlayerBase.Instance.CurrentPlayerLives > 0)
        {
            Adjust.trackEvent("ADJUST_LEVEL_WON_TOKEN", dic_Para_Level);
            GameManager.Instance.CheckUnlockAndBackToMenu();
        }
        else
        {
            if (OnBackToLevelMenuFromPause != null)
            {
                OnBackToLevelMenuFromPause();
            }

            dic_Para_Level.Add("LastWave", string.Empty + SpawnManager.Instance.GetLastWave());
            Adjust.trackEvent("ADJUST_LEVEL_OVER_TOKEN", dic_Para_Level);

            LevelsManager.Instance.BackToMenu();
        }
    }

    //---------------------------------------
    // GUI Events related functions
    //---------------------------------------

    public void MenuBackPressed()
    {
        // Back presses are ignored while the level menu slices or a wiki slice are moving.
        if (m_oLevelMenu.IsMovingSlices() || m_oWikiMenu.IsMovingSlice)
        {
            return;
        }

        //          GUI -----------> FSM
        if (IsInState(m_csMenuFSM_LevelMenu))
        {
            MainMenu();
        }
        else
        {
            LevelMenu();
        }
    }

    public void MainMenu()
    {
        GoToState(m_csMenuFSM_MainMenu);
    }

    public void LevelMenu()
    {
        GoToState(m_csMenuFSM_LevelMenu);
    }

    public void StartMenu()
    {
        GoToState(m_csMenuFSM_StartMenu);
    }

    public void PlayGame()
    {
        GoToState(m_csMenuFSM_PlayGame);
    }

    public void PauseMenu()
    {
        GoToState(m_csMenuFSM_PauseMenu);
    }

    public void TacticalPauseMenu()
    {
        GoToState(m_csMenuFSM_TacticalPauseMenu);
    }

    public void FinalMenu()
    {
        GoToState(m_csMenuFSM_FinalMenu);
    }

    public void WikiButtonPressed()
    {
        // Opening the wiki is blocked while a wiki slice is moving, the same guard used in
        // LevelMenuWikiButtonPressed.
        if (m_oWikiMenu.IsMovingSlice)
        {
            return;
        }

        GoToState(m_csMenuFSM_WikiMenu);
    }

    public void ZoomStarted()
    {
        GoToState(m_csMenuFSM_Zooming);
    }

    public void Credits()
    {
        GoToState(m_csMenuFSM_Credits);
    }

    //---------------------------------------
    //Functions for driving XML layouts
    //---------------------------------------

    public void MainMenuTrophiesButtonPressed(dfControl ignoreControl, dfMouseEventArgs ignoreArgs)
    {
        // Hack in order to consume the "OnClick" GUI event that triggers this method
        MessageUtils.ResetGUITouch();

        AchievementManager.ShowAchievement();
    }


    public void MainMenuAudioOnOffButtonPressed(dfControl ignoreControl, dfMouseEventArgs ignoreArgs)
    {
        m_oOptionGUI.AudioOnOff();
    }

    /// <summary>
    /// This overload matches the dfControl click signature so a GUI event can call it directly; the
    /// arguments are ignored.
    /// </summary>
    public void LevelMenu(dfControl control, dfMouseEventArgs mouseEvent)
    {
        GoToState(m_csMenuFSM_LevelMenu);
    }

    public void LevelMenuBackButtonPressed(dfControl ignoreControl, dfMouseEventArgs ignoreArgs)
    {
        GoToState(m_csMenuFSM_MainMenu);
    }

    public void LevelMenuWikiButtonPressed(dfControl ignoreControl, dfMouseEventArgs ignoreArgs)
    {
        if (m_oWikiMenu.IsMovingSlice)
        {
            return;
        }

        GoToState(m_csMenuFSM_WikiMenu);
    }

    /// <summary>
    /// The level number bound to the button is passed on to m_oLevelMenu.
    /// </summary>
    public void LevelSelected(dfControl control, dfMouseEventArgs mouseEvent, int iLevelNumber)
    {
        m_oLevelMenu.LevelButtonPressed(iLevelNumber);
    }

    /// <summary>
    /// This coroutine waits fTime seconds and then calls OnAfterWait. It only runs when started
    /// with StartCoroutine.
    /// </summary>
    private System.Collections.IEnumerator Wait(float fTime, System.Action OnAfterWait)
    {
        yield return new WaitForSeconds(fTime);
        OnAfterWait();
    }
    
    #region Public PauseWithoutGUIChange property

    // This property indicates if the FSM should change states regardless of the visibility status
    // of the GUI elements
    public bool PauseWithoutGUIChange
    {
        set
        {
            // The field is assigned only when the value changes. Its consumers are the play and
            // pause callbacks above, which decide whether to show or hide the in-game GUI.
            if (value != m_bPauseWithoutGUIChange)
            {
                m_bPauseWithoutGUIChange = value;
            }
        }
        get
        {
            return m_bPauseWithoutGUIChange;
        }
    }
    #endregion
}
