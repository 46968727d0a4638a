/*
 * Drives the level-selection screen. Show turns the GUI on, refreshes each level button's
 * visibility and stars from PlayerPrefs, totals the stars, activates the slice manager and plays
 * in-animations with staggered random delays. Hide plays the out-animations and turns the GUI off
 * after m_kfInOutAnimLength seconds. m_bAnimating is set at the start of each transition and
 * cleared by Activate or Deactivate through the Wait coroutine. Together with the drag flags set
 * by the slice manager's events, it makes navigation and level selection return without effect
 * mid-transition or mid-drag. While shown, Update swaps the world-name texture from the wheel
 * angle every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LantaRa;

public class LevelsMenu : MonoBehaviour
{
	/// <summary>
	/// Display GUI.
	/// </summary>
	[SerializeField] private GameObject m_oLevelsMenuGUI = null;
	[SerializeField] private GameObject m_oLoadingGUI = null;
	[SerializeField] private GameObject m_oLoadingLabel = null;
	/// <summary>
	/// Buttons animated in by Show and out by Hide; the entry equal to m_oBack is deactivated
	/// instead whenever m_bAmazon is false.
	/// </summary>
	[SerializeField] private GameObject[] m_aoButtons = null;
	
	[SerializeField] private LevelLoader m_oLevelLoader = null;
	[SerializeField] private AdviceManager m_oAdviceManager = null;
	[SerializeField] private LevelMenuSliceManager m_oSliceManager = null;
	[SerializeField] private GameObject m_oWorldWheel;
	/// <summary>
	/// Index i stands for level i: it builds the PlayerPrefs unlock and star keys, and the array
	/// length sets the star maximum at three per button.
	/// </summary>
	[SerializeField] private GameObject[] m_aoLevelsButton = null;
	[SerializeField] private AudioClip m_sndLevelButtonPressed;
	[SerializeField] private sGUIButton m_oWikiButton = null;
	[SerializeField] private sGUILabel m_oStarCounterLabel = null;
	
	
	/// <summary>
	/// The worlds name image.
	/// </summary>
	[SerializeField] private sGUIImage m_oWorldsNameImage = null;
	
	/// <summary>
	/// The worlds name.
	/// </summary>
	[SerializeField] private Texture[] m_aoWorldsName = null;
	/// <summary>
	/// Ascending upper angle bounds read at indices 0 to 4, splitting the wheel angle into six
	/// ranges; m_aoWorldsName and m_sndWorldNameChangeSounds therefore need at least six entries.
	/// </summary>
	[SerializeField] private int[] m_aiWorldsNameDegrees = null;
	
	
	/// <summary>
	/// The worlds name sounds.
	/// </summary>
	[SerializeField] private AudioClip[] m_sndWorldNameChangeSounds = null;
	
	//Horns
	[SerializeField] private Horns m_oHorns = null;
	//Back
	[SerializeField] private GameObject m_oBack = null;
	
	[SerializeField] private bool m_bAmazon;
	
	
	/// <summary>
	/// True from a slice drag start (or DisableButtonsForWhile) until the stop callback; it blocks
	/// level and navigation buttons.
	/// </summary>
	private bool m_bMovingSlices = false;
	private bool m_bIsShowed = false;
	/// <summary>
	/// Set when a drag starts and cleared by the next Fire1 press in Update, so navigation stays
	/// blocked until the player presses again.
	/// </summary>
	private bool m_bWaitingMouseDown = false;
	private bool m_bAnimating = false;
	
	/// <summary>
	/// Created in Start, so DisableButtonsForWhile must not run before Start.
	/// </summary>
	private TimerUtils m_oTimer = null;
	
	
	private const string m_ksLastLevelPlayed			= "LastLevelPlayed";
	/// <summary>
	/// Prefix for the unlock key: "LEVEL_" plus the button index, where a stored 1 means unlocked.
	/// </summary>
	private const string m_ksLevelSave 				= "LEVEL_";
	private const string m_ksLevel 					= "Level:";
	private const string m_ksLevelNum 				= "Level_";
	private const string m_ksLevelLoaded 			= "LevelLoaded";
	/// <summary>
	/// PlayerPrefs key that receives the chosen level index in LevelButtonPressed.
	/// </summary>
	public static string m_kSelectedLevelName 		= "SelectedLevel";
	/// <summary>
	/// Scene name passed to LevelLoader.LoadLevel when a level is picked.
	/// </summary>
	public static string m_kGameLevelName  			= "GameLevel";
	public static string m_ksMenuLevel  			= "MenuLevel";
	
	private const string m_ksSlicesIn				= "GUI_LM_In";
	private const string m_ksSlicesOut				= "GUI_LM_Out";
	private const string m_ksButtonIn 				= "GUI_Button_In";
	private const string m_ksButtonOut				= "GUI_Button_Out";
	
	private const string m_ksWorldNameIn 				= "GUI_LM_World_Name_In";
	private const string m_ksWorldNameOut 				= "GUI_LM_World_Name_Out";
	
	private const float m_kfMinDelay = 0f;
	/// <summary>
	/// Upper bound of the random per-button delay, so buttons pop in anywhere from 0 to 0.5 seconds
	/// after Show.
	/// </summary>
	private const float m_kfMaxDelay = 0.5f;
	/// <summary>
	/// Length of every in/out transition; also the delay before m_bAnimating is cleared and before
	/// the next menu is shown.
	/// </summary>
	private const float m_kfInOutAnimLength 				= 0.6f;
	
	//-------------------------------------------------------------------------
	// Methods
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	private void Awake() 
	{
		m_oLoadingLabel.SetActive(false);
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
        // Paired with the removals in OnDisable so re-enabling the object does not stack duplicate
        // handlers.
        m_oSliceManager.OnStartMovingSlices 	+= StartMovingSlices;
        m_oSliceManager.OnStopMovingSlices 		+= StopMovingSlices;
	}
	
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
        m_oSliceManager.OnStartMovingSlices 	-= StartMovingSlices;
        m_oSliceManager.OnStopMovingSlices 		-= StopMovingSlices;
	}
	
	//-------------------------------------------------------------------------
	private void OnDestroy()
	{
		for(int i = 0; i < m_aoWorldsName.Length; i++)
		{
			m_aoWorldsName[i] = null;
		}
		
		// Runs after the texture references are dropped so textures held only by this array can be
		// released.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	private void Start() 
	{
		m_oTimer = gameObject.AddComponent<TimerUtils>();
		
		//Hide Level Menu GUI
		m_oLevelsMenuGUI.SetActive(false);
		
		Resources.UnloadUnusedAssets();
	}
	
	private void Update() 
	{
		
		if(m_bIsShowed == true)
		{
			//Check world wheel position
			UpdateWorldsName();
			
			// Only polled while shown; the Fire1 press ends the post-drag block on navigation.
			if(m_bWaitingMouseDown == true && Input.GetButtonDown("Fire1") == true)
			{
				m_bWaitingMouseDown = false;
			}
		}
	}
	
	public void Show()
	{
		// Stays true until Activate runs m_kfInOutAnimLength seconds later.
		m_bAnimating = true;
		
		m_oLevelsMenuGUI.SetActive(true);
		
		//Check lvl buttons
		CheckLevelsButton();
		
		UpdateStarCounter();
		
		m_oSliceManager.Activate(true);
		
		//Set Worlds Name
		UpdateWorldsName();
		
		m_bMovingSlices				= false;
		m_bWaitingMouseDown			= false;
		m_bIsShowed					= true;

		//Start Anims
		if(m_oWorldWheel.gameObject.animation != null && m_oWorldWheel.gameObject.animation.GetClip(m_ksSlicesIn) != null)
		{
			m_oWorldWheel.gameObject.animation.Play(m_ksSlicesIn);
		}
		if(m_oWorldsNameImage.gameObject.animation != null && m_oWorldsNameImage.gameObject.animation.GetClip(m_ksWorldNameIn) != null)
		{
			m_oWorldsNameImage.gameObject.animation.Play(m_ksWorldNameIn);
		}
		
		for(int i = 0; i < m_aoButtons.Length; i++)
		{
			//Don't show back button in non-amazon platforms
			if(m_bAmazon == false && m_aoButtons[i] == m_oBack)
			{
				m_aoButtons[i].SetActive(false);
			}
			else
			{
				// Each button is hidden first and then reappears after its own random delay,
				// producing a staggered entrance.
				StartCoroutine(WaitAndPlayAnim(UnityEngine.Random.Range(m_kfMinDelay, m_kfMaxDelay), m_aoButtons[i], m_ksButtonIn, true));
			}
		}
		
		m_oHorns.Show();
		
		//Anim Wait
		StartCoroutine(Wait(m_kfInOutAnimLength, Activate));
	}
	
	public void GoToMainMenu()
	{
		// Ignored while the wheel moves, after a drag before the next press, or during a
		// transition.
		if(m_bMovingSlices == true || m_bWaitingMouseDown == true || m_bAnimating == true)
		{
			return;
		}
		
		//Hide Store
		StoreManager.Instance.m_oMainStore.Hide();
		
		
		Hide();
		
		//Fake an awit to show MM
		StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.MainMenu));
	}
	
	public void GoToWiki()
	{
		if(m_bMovingSlices == true || m_bWaitingMouseDown == true || m_bAnimating == true)
		{
			return;
		}
		
		//Hide Store
		StoreManager.Instance.m_oMainStore.Hide();
		
		
		Hide();
		
		//Fake an awit to show Wiki
		StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.WikiButtonPressed));
	}
	
	
	public void Hide()
	{
		// Cleared only when Deactivate runs after the out-animation.
		m_bAnimating = true;
		
		//Start Anims
		if(m_oWorldWheel.gameObject.animation != null && m_oWorldWheel.gameObject.animation.GetClip(m_ksSlicesOut) != null)
		{
			m_oWorldWheel.gameObject.animation.Play(m_ksSlicesOut);
		}
		if(m_oWorldsNameImage.gameObject.animation != null && m_oWorldsNameImage.gameObject.animation.GetClip(m_ksWorldNameOut) != null)
		{
			m_oWorldsNameImage.gameObject.animation.Play(m_ksWorldNameOut);
		}
		
		for(int i = 0; i < m_aoButtons.Length; i++)
		{
			//Don't show back button in non-amazon platforms
			if(m_bAmazon == false && m_aoButtons[i] == m_oBack)
			{
				m_aoButtons[i].SetActive(false);
			}
			else
			{
				// Zero delay and no hide-first, so each button stays visible while its
				// out-animation plays.
				StartCoroutine(WaitAndPlayAnim(0f, m_aoButtons[i], m_ksButtonOut, false));
			}
		}
		
		//Anim waiting
		StartCoroutine(Wait(m_kfInOutAnimLength, Deactivate));
		
		m_oHorns.Hide();
		
		//--------------------------
		m_oSliceManager.Deactivate();
		
		m_bMovingSlices = false;
		// Stops Update from polling the wheel angle; m_bWaitingMouseDown is left as is and reset
		// by the next Show.
		m_bIsShowed = false;
	}
	
	/// <summary>
	/// Set the world name selecting a sprite ranging 0 to 5.
	/// </summary>
	private void UpdateWorldsName()
	{
		// Picks the range holding the angle. For example, with bounds 30, 90, 150, 210, 270, an
		// angle of 100 fails the first two tests and lands in the third branch (index 2). The
		// texture is replaced only when it differs, so the sound plays once per range crossing
		// rather than every frame.
		float fCurrentAngle = m_oSliceManager.CurrentAngle;
		
		//Check world name
		if(fCurrentAngle <= m_aiWorldsNameDegrees[0])
		{
			if(m_oWorldsNameImage.BaseTexture.Equals(m_aoWorldsName[0]) == false)
			{
				m_oWorldsNameImage.BaseTexture = m_aoWorldsName[0];
				SoundManager.Instance.PlaySoundOneShot(m_sndWorldNameChangeSounds[0]);
			}
		}
		//--------------------------
		else if(fCurrentAngle > m_aiWorldsNameDegrees[0] && fCurrentAngle <= m_aiWorldsNameDegrees[1])
		{
			if(m_oWorldsNameImage.BaseTexture.Equals(m_aoWorldsName[1]) == false)
			{
				m_oWorldsNameImage.BaseTexture = m_aoWorldsName[1];
				SoundManager.Instance.PlaySoundOneShot(m_sndWorldNameChangeSounds[1]);
			}
		}
		//--------------------------
		else if(fCurrentAngle > m_aiWorldsNameDegrees[1] && fCurrentAngle <= m_aiWorldsNameDegrees[2])
		{
			if(m_oWorldsNameImage.BaseTexture.Equals(m_aoWorldsName[2]) == false)
			{
				m_oWorldsNameImage.BaseTexture = m_aoWorldsName[2];
				SoundManager.Instance.PlaySoundOneShot(m_sndWorldNameChangeSounds[2]);
			}
		}
		//--------------------------
		else if(fCurrentAngle > m_aiWorldsNameDegrees[2] && fCurrentAngle <= m_aiWorldsNameDegrees[3])
		{
			if(m_oWorldsNameImage.BaseTexture.Equals(m_aoWorldsName[3]) == false)
			{
				m_oWorldsNameImage.BaseTexture = m_aoWorldsName[3];
				SoundManager.Instance.PlaySoundOneShot(m_sndWorldNameChangeSounds[3]);
			}
		}
		//--------------------------
		else if(fCurrentAngle > m_aiWorldsNameDegrees[3] && fCurrentAngle <= m_aiWorldsNameDegrees[4])
		{
			if(m_oWorldsNameImage.BaseTexture.Equals(m_aoWorldsName[4]) == false)
			{
				m_oWorldsNameImage.BaseTexture = m_aoWorldsName[4];
				SoundManager.Instance.PlaySoundOneShot(m_sndWorldNameChangeSounds[4]);
			}
		}
		//--------------------------
		else if(fCurrentAngle > m_aiWorldsNameDegrees[4])
		{
			if(m_oWorldsNameImage.BaseTexture.Equals(m_aoWorldsName[5]) == false)
			{
				m_oWorldsNameImage.BaseTexture = m_aoWorldsName[5];
				SoundManager.Instance.PlaySoundOneShot(m_sndWorldNameChangeSounds[5]);
			}
		}
	}
	
	
	/// <summary>
	/// Resets the levels menu.
	/// </summary>
	private void ResetLevelsMenu()
	{
		// Refreshes only while the GUI is active.
		if(m_oLevelsMenuGUI.activeInHierarchy == true)
		{
			//Check lvl buttons
			CheckLevelsButton();
			
			UpdateStarCounter();
		}
	}

	private IEnumerator Wait(float fTime, Action OnAfterWait)
	{
		yield return new WaitForSeconds(fTime);
		OnAfterWait();
	}
	
	/// <summary>
	/// With fTime at zero the yield is skipped, so the object is activated and its clip started
	/// during the StartCoroutine call itself.
	/// </summary>
	private IEnumerator WaitAndPlayAnim(float fTime, GameObject obj, string sAnim, bool bHideAtStart = true)
	{
		if(bHideAtStart == true)
		{
			obj.SetActive(false);
		}
		
		if(fTime > 0f)
		{
			yield return new WaitForSeconds(fTime);
		}
		
		obj.SetActive(true);
		
		if(obj.animation != null && obj.animation.GetClip(sAnim) != null)
		{
			obj.animation.Play(sAnim);
		}
	}
	
	private void Activate()
	{
		m_bAnimating = false;
	}
	
	private void Deactivate()
	{
		m_bAnimating = false;
		
		// Ends the hide transition by turning the whole menu GUI off.
		m_oLevelsMenuGUI.SetActive(false);
		
	}
	
	/// <summary>
	/// Checks the levels button.
	/// </summary>
	private void CheckLevelsButton()
	{
		for(int i = 0; i < m_aoLevelsButton.Length; i++)
		{
			// Activated first because GetComponentInChildren without includeInactive skips
			// inactive objects.
			m_aoLevelsButton[i].gameObject.SetActive(true);
			
			//Get button component and set it level
			LevelButton oButton = m_aoLevelsButton[i].gameObject.GetComponentInChildren<LevelButton>();
			
			// Level 0 is always open; other levels need the global unlock-all flag or a stored 1,
			// such as key "LEVEL_3" for i = 3.
			if(i == 0 || GameManager.m_bUnlockAll == true || PlayerPrefs.GetInt(m_ksLevelSave + i) == 1)
			{
				// A level never scored reads as 0 stars.
				int iStars = PlayerPrefs.GetInt(FinalMenu.m_ksLevelStarsTitle + i, 0);
				
				oButton.SetStars(iStars);
			}
			else
			{
				oButton.HideStars();
				
				// A locked button is hidden entirely after its stars are cleared.
				m_aoLevelsButton[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Updates the star counter.
	/// </summary>
	private void UpdateStarCounter()
	{
		int iMaxStars = 0;
		int iCurrentStars = 0;
		
		for(int i = 0; i < m_aoLevelsButton.Length; i++)
		{
			// Sums the stored stars of every button, locked or not; missing keys count as 0.
			iCurrentStars += PlayerPrefs.GetInt(FinalMenu.m_ksLevelStarsTitle + i, 0);
		}
		
		// Three stars per button; with 12 buttons and 20 stars earned the label reads "20/36".
		iMaxStars = m_aoLevelsButton.Length * 3;
		
		m_oStarCounterLabel.text = iCurrentStars + "/" + iMaxStars;
	}
	
	//--------------------------------------------------------------------
	//Level slices functions
	//--------------------------------------------------------------------
	public void StartMovingSlices()
	{
		m_bMovingSlices = true;
		// A drag also requires a fresh press before navigation buttons respond again.
		m_bWaitingMouseDown = true;
	}
	
	/// <summary>
	/// Function called when stops the moving.
	/// </summary>
	public void StopMovingSlices()
	{
		m_bMovingSlices = false;
	}
	
	/// <summary>
	/// Determines whether this instance is moving slices.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is moving slices; otherwise, <c>false</c>.
	/// </returns>
	public bool IsMovingSlices()
	{
		return m_bMovingSlices;
	}			
	
	/// <summary>
	/// Disables the buttons for while.
	/// </summary>
	public void DisableButtonsForWhile()
	{
		m_bMovingSlices = true;
		
		m_oTimer.Discard();
		
		// The block lasts 0.6 * 1.1 = 0.66 seconds, a little longer than a transition, after which
		// StopMovingSlices clears it.
		m_oTimer.Start(m_kfInOutAnimLength * 1.1f, StopMovingSlices);
	}
	
	public void LevelButtonPressed(int iLevelButton)
	{
		// Unlike the navigation buttons, level selection is not blocked by m_bWaitingMouseDown.
		if(m_bMovingSlices == true || m_bAnimating == true)
		{
			return;
		}
		
        SA_Adjust.TrackFirstTimeEvent("ADJUST_EVENT_TOKEN_LEVEL_SELECTED", null);
		
		SoundManager.Instance.PlaySoundOneShot(m_sndLevelButtonPressed);
		
		//Store selected level
		PlayerPrefs.SetInt(m_kSelectedLevelName, iLevelButton);
		
		//Store World slice
		m_oSliceManager.StoreCurrentAngle();

		// The menu animates out while the game level loads behind the loading screen.
		Hide();
		
		//Load game level
		m_oLevelLoader.LoadLevel(m_kGameLevelName);
		//Activate loading screen
		m_oLoadingGUI.SetActive(true);
	}
	
	//-------------------------------------------------------------------------
	//Getters and Setters
	//-------------------------------------------------------------------------
	public bool Animating
	{
		get {return m_bAnimating;}
	}
}
