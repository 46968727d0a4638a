/*
 * Runs the main menu screen. Awake hides it and starts Facebook SDK initialisation when nobody is
 * logged in. Show and Hide animate the logo and buttons and toggle the root object, setting
 * m_bAnimating for the 0.6-second transition; Activate or Deactivate clears it through Wait. While
 * the flag is set, the social, level-menu and credits actions return without effect. Navigation
 * hides this menu and, after the same delay, calls the MenuManager method for the next screen. The
 * social buttons play a press animation, then either start a login or open a page in a web view.
 */
using System;
using System.Collections;
using UnityEngine; 

public class MainMenu : MonoBehaviour 
{
	[SerializeField] private GameObject m_oMainMenu = null;
	[SerializeField] private MonsterFace m_oMonsterFace = null;
	
	[SerializeField] private GameObject m_oLogo = null;
	[SerializeField] private GameObject[] m_aoButtons = null;
	
	//Options
	[SerializeField] private OptionGUI m_oOptions = null;
	
	//Facebook
	[SerializeField] private GameObject m_oFBButton 		= null;
	
	//Twitter
	[SerializeField] private GameObject m_oTwitterButton 	= null;

	//Credits
	[SerializeField] private GameObject m_oCreditsButton 	= null;
	[SerializeField] private Credits m_oCredits 	= null;
	
	/// <summary>
	/// Hidden while the menu is shown when DFSGUISettings.UsingDF is true, and restored by
	/// Deactivate.
	/// </summary>
	[SerializeField] private GameObject m_oUbaldosHorns	= null;
	
	private const string m_ksButtonIn 				= "GUI_Button_In";
	private const string m_ksButtonUp 				= "GUI_Button_Up";
	private const string m_ksButtonOut				= "GUI_Button_Out";
	
	private const string m_ksLogoIn 				= "GUI_MM_Logo_In";
	private const string m_ksLogoOut				= "GUI_MM_Logo_Out";
	
	private const float m_kfMinDelay = 0f;
	private const float m_kfMaxDelay = 0.5f;
	private const float m_kfInOutAnimLength 				= 0.6f;
	
	private bool m_bAnimating = false;
	
	//-------------------------------------------------------------------------
	// Methods
	//-------------------------------------------------------------------------
	
	public void Awake()
	{
		m_oMainMenu.SetActive(false);
		
		// Initialisation is skipped when a session already exists.
		if (!FB.IsLoggedIn)
				FB.Init(OnInitComplete, OnHideUnity);
		
		// Screen sleep follows the device setting on this screen.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	public void Update()
	{
	}

    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    /// <summary>
    /// Has three outcomes: an error is logged and tracked as a login error; no error but no login
    /// is treated as a cancel and not tracked; otherwise a successful login is tracked.
    /// </summary>
    void LoginCallback(FBResult result)
    {
      if (result.Error != null)
      {
        Debug.Log("Error Response:\n" + result.Error);
        Adjust.trackEvent("ADJUST_EVENT_TOKEN_FB_LOGIN_ERROR", null);
      }
      else if (!FB.IsLoggedIn)
      {
            Debug.Log("Login cancelled by Player");
      }
      else
      {
          Adjust.trackEvent("ADJUST_EVENT_TOKEN_FB_LOGIN", null);
      }
    }

	public void TwitterButtonPressed()
	{
		if(m_bAnimating == true)
		{
			return;
		}
		
		//Fake an awit before Twitter login
		StartCoroutine(Wait(m_kfInOutAnimLength, TwitterLogin));
		
		//Play anim
		if(m_oTwitterButton.gameObject.animation != null && m_oTwitterButton.gameObject.animation.GetClip(m_ksButtonUp) != null)
		{
			m_oTwitterButton.gameObject.animation.Play(m_ksButtonUp);
		}
	}

	private void TwitterLogin()
	{
		// A logged-in player gets the page in a web view instead of a login prompt.
		if(Twitter.Instance.IsLogged() == false)
		{
			Twitter.Instance.Login();
		}
		else
		{
			EtceteraCalls.Instance.ShowWebPage("https://twitter.com/example_game_page", false);
		}
	}

	public void FBButtonPressed()
	{
		if(m_bAnimating == true)
		{
			return;
		}
		
		//Fake an awit before Facebook login
		StartCoroutine(Wait(m_kfInOutAnimLength, FBLogin));
		
		//Play anim
		if(m_oFBButton.gameObject.animation != null && m_oFBButton.gameObject.animation.GetClip(m_ksButtonUp) != null)
		{
			m_oFBButton.animation.Play(m_ksButtonUp);
		}
	}

	private void FBLogin()
	{
		if(FB.IsLoggedIn == false)
		{
			// Permissions are passed as one comma-separated string; LoginCallback handles the
			// result.
			FB.Login("user_games_activity, publish_actions", LoginCallback);
		}
		else
		{
			EtceteraCalls.Instance.ShowWebPage("https://www.facebook.com/ExampleGamePage", false);
		}
	}
	
	public void Show()
	{
		m_bAnimating = true;
		
		if(DFSGUISettings.UsingDF == true)
		{
			// Hidden only while this menu is up; Deactivate brings it back.
			m_oUbaldosHorns.SetActive(false);
		}
		
		m_oMainMenu.SetActive(true);
		
		//Start Anims
		if(m_oLogo.animation != null && m_oLogo.animation.GetClip(m_ksLogoIn) != null)
		{
			m_oLogo.animation.Play(m_ksLogoIn);
		}
		for(int i = 0; i < m_aoButtons.Length; i++)
		{
			// Each button is hidden and then reappears after a random 0 to 0.5 second delay.
			StartCoroutine(WaitAndPlayAnim(UnityEngine.Random.Range(m_kfMinDelay, m_kfMaxDelay), m_aoButtons[i], m_ksButtonIn, true));
		}
		
		//Anim Waiting
		StartCoroutine(Wait(m_kfInOutAnimLength, Activate));
	}
	
	public bool IsActive()
	{
		return m_oMainMenu.activeInHierarchy;
	}
	
	public void GoToLevelMenu()
	{
		if(m_bAnimating == true)
		{
			return;
		}

		m_oMonsterFace.Hide();
		
		
		Hide();

		//Fake an awit to show LM
		StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.LevelMenu));

        SA_Adjust.TrackFirstTimeEvent("ADJUST_EVENT_TOKEN_SELECT_WORLD", null);
	}
	
	public void ShowCredits()
	{
		if(m_bAnimating == true)
		{
			return;
		}

		m_oMonsterFace.Hide();
		
		
		Hide();
		
		//Fake an awit to show Credits
		StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.Credits));
		
		
		//Play anim
		m_oCreditsButton.animation.Play(m_ksButtonUp);
	}
	
	public void Hide()
	{
		if(m_oOptions.IsShown() == true)
		{
			// An open options panel is closed first; ShowAndHide toggles it.
			m_oOptions.ShowAndHide();
		}
		
		m_bAnimating = true;
		
		//Start Anims
		if(m_oLogo.animation != null && m_oLogo.animation.GetClip(m_ksLogoOut) != null)
		{
			m_oLogo.animation.Play(m_ksLogoOut);
		}
		for(int i = 0; i < m_aoButtons.Length; i++)
		{
			// No delay and no hide-first, so buttons animate out from where they are.
			StartCoroutine(WaitAndPlayAnim(0f, m_aoButtons[i], m_ksButtonOut, false));
		}
		
		//Anim Waiting
		StartCoroutine(Wait(m_kfInOutAnimLength, Deactivate));
	}

	private IEnumerator Wait(float fTime, Action OnAfterWait)
	{
		yield return new WaitForSeconds(fTime);
		OnAfterWait();
	}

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
		
		// Turning the root off happens only here, once the out-animation time has passed.
		m_oMainMenu.SetActive(false);
		
		if(DFSGUISettings.UsingDF == true)
		{
			m_oUbaldosHorns.SetActive(true);
		}
	}
	
	//-------------------------------------------------------------------------
	//Getters and Setters
	//-------------------------------------------------------------------------
	public bool Animating
	{
		get {return m_bAnimating;}
	}
}
