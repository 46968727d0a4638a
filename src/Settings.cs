using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using LantaRa;

/// <summary>
/// Resolution and fullscreen panel. Choices are staged in the New fields and only applied and saved
/// in PlayerPrefs when the advice dialog confirms.
/// </summary>
public class Settings : MonoBehaviour
{
    #region BadDesign
    /// <summary>
    /// Pairs a resolution with its index in Screen.resolutions. The index is what gets saved.
    /// </summary>
    private struct ResAndIndex
    {
        public Resolution m_oRes;
        public int m_iIndex;
        public ResAndIndex(Resolution oRes, int iIndex)
        {
            this.m_oRes = oRes;
            this.m_iIndex = iIndex;
        }
    }
    #endregion
    #region Constants
    /// <summary>
    /// The key for load the resolution of the player prefs
    /// </summary>
    private const string m_ksResolution = "Resolution";
    /// <summary>
    /// The key for load the fullscreen of the player prefs
    /// </summary>
    private const string m_ksFullscreen = "Fullscreen";
    /// <summary>
    /// First title
    /// </summary>
    private const string m_ksFirstTitle = "ADV_SCREEN_SETTINGS";
    /// <summary>
    /// Second title
    /// </summary>
    private const string m_ksSecondTitle = "ADV_KEYBOARD_CONTROLS";
    #endregion //Constants

    #region Variables
	[SerializeField]
	private Text m_uiFirstTitle;
	[SerializeField]
	private Text m_uiSecondTitle;

    [SerializeField]
    private Text m_uiResChoosen;
    [SerializeField]
    private GameObject m_oButtonChoice;

    [SerializeField]
    private Image m_uiFullscreen;
    [SerializeField]
    private Image m_uiWindowed;
    [SerializeField]
    private Button m_uiButtonFullscreen;
    [SerializeField]
    private Button m_uiButtonWindowed;


    /// <summary>
    /// The scroll view with which you can select the res to apply
    /// </summary>
    [SerializeField]
    private GameObject m_oScrollView;
    /// <summary>
    /// Header GameObject. It's used for eliminate the image when we show the scroll view
    /// </summary>
    [SerializeField]
    private Image m_uiHeader;
    /// <summary>
    /// The arrow to indicate the user that he can open a scroll view
    /// </summary>
    [SerializeField]
    private GameObject m_oArrow;
    [SerializeField]
    private AdviceManager m_oAdviceManager;

    /// <summary>
    /// The fullscreen we're using at this time
    /// </summary>
    private bool m_bActualFullscreen;

    /// <summary>
    /// The candidate to be fullscreen the next time apply
    /// </summary>
    private bool m_bNewFullscreen;

    /// <summary>
    /// The index of the res that we are using at this time
    /// </summary>
    private int m_iActualResIndex;

    /// <summary>
    /// The candidate to be the res the next time apply
    /// </summary>
    private int m_iNewResIndex;

    /// <summary>
    /// Yellow colour
    /// </summary>
    private readonly Color m_cYellow = new Color(1, 1, 0);

    /// <summary>
    /// Purple colour
    /// </summary>
    private readonly Color m_cPurple = new Color(82.0f / 255.0f, 38.0f / 255.0f, 99.0f / 255);

    /// <summary>
    /// Store the buttons with the res that the game is able to use
    /// </summary>
    private Dictionary<GameObject, ResAndIndex> m_dicButtonToRes = new Dictionary<GameObject, ResAndIndex>();

    /// <summary>
    /// This setting is to avoid resolutions that the service team have identified as problematic when a user tries to play using this resolution
    /// </summary>
    private readonly float m_fMinWidthResolution = 800;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        // A saved index of -1 means the last entry in Screen.resolutions. Fullscreen defaults to
        // on when nothing is saved.
        m_iNewResIndex = m_iActualResIndex = PlayerPrefs.GetInt(m_ksResolution, -1);
        // An index saved for a longer list (another display or driver) falls back to the last entry.
        if (m_iActualResIndex >= Screen.resolutions.Length)
        {
            m_iNewResIndex = m_iActualResIndex = -1;
        }
        m_bNewFullscreen = m_bActualFullscreen = PlayerPrefs.GetInt(m_ksFullscreen, 1) == 1 ? true : false;
    }
    #endregion //Unity methods

    #region Methods
    /// <summary>
    /// Activate the setting GameObject, set the camera representation
    /// </summary>
    public void Show()
    {
        m_oAdviceManager.ShowSetting(Confirm, Denied);

        if (m_iActualResIndex == -1)
        {
            // Saved indices refer to the current Screen.resolutions list; Awake drops one that is out
            // of range.
            SetResText(m_uiResChoosen, Screen.resolutions[Screen.resolutions.Length - 1], true);
        }
        else
        {
            SetResText(m_uiResChoosen, Screen.resolutions[m_iActualResIndex], true);
        }

        SetFullscreenColor(m_bActualFullscreen);
        SetFullscreenInteract(m_bActualFullscreen);

		m_uiFirstTitle.text = Language.Get(m_ksFirstTitle, GameManager.sk_sTUTADV_SHEET, true);
		m_uiSecondTitle.text = Language.Get(m_ksSecondTitle, GameManager.sk_sTUTADV_SHEET, true);

        CloseScrollView();
    }

    /// <summary>
    /// Set the choice that the player want to set in the next confirm
    /// </summary>
    /// <param name="obj">The GameObject that it's used as button</param>
    public void SetNewRes(GameObject obj)
    {
        ResAndIndex t_res = m_dicButtonToRes[obj];
        this.m_iNewResIndex = t_res.m_iIndex;
        SetResText(m_uiResChoosen, t_res.m_oRes, true);

        CloseScrollView();
    }

    /// <summary>
    /// Set the choie that the player want to set in the next confirm
    /// </summary>
    /// <param name="bFullscreen">Fullscreen choice</param>
    public void SetNewFullScreen(bool bFullscreen)
    {
        m_bNewFullscreen = bFullscreen;
        SetFullscreenColor(m_bNewFullscreen);
        SetFullscreenInteract(m_bNewFullscreen);
        // Choosing fullscreen resets the pending resolution to the last entry (-1). Windowed mode
        // keeps any earlier pick.
        if (m_bNewFullscreen)
        {
            m_iNewResIndex = -1;
            SetResText(m_uiResChoosen, Screen.resolutions[Screen.resolutions.Length - 1], true);
        }
    }

    /// <summary>
    /// The player has confirmed the choices
    /// </summary>
    private void Confirm()
    {
        m_bActualFullscreen = m_bNewFullscreen;
        m_iActualResIndex = m_iNewResIndex;
        if (m_iActualResIndex == -1)
        {
            SetRes(Screen.resolutions[Screen.resolutions.Length - 1], m_bActualFullscreen);
        }
        else
        {
            SetRes(Screen.resolutions[m_iActualResIndex], m_bActualFullscreen);
        }

        PlayerPrefs.SetInt(m_ksResolution, m_iActualResIndex);
        PlayerPrefs.SetInt(m_ksFullscreen, m_bActualFullscreen ? 1 : 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The player has denied the choices
    /// </summary>
    private void Denied()
    {
        // Cancelling discards the staged values. Nothing on screen or in prefs has changed yet.
        m_iNewResIndex = m_iActualResIndex;
        m_bNewFullscreen = m_bActualFullscreen;
    }

    /// <summary>
    /// Set the color in the ui elements depends the fullscreen value
    /// </summary>
    private void SetFullscreenColor(bool bFullscreen)
    {
        if (bFullscreen)
        {
            m_uiFullscreen.color = m_cYellow;
            m_uiWindowed.color = m_cPurple;
        }
        else
        {
            m_uiFullscreen.color = m_cPurple;
            m_uiWindowed.color = m_cYellow;
        }
    }
    /// <summary>
    /// Enable or not the fullscreen and windowed button depends the fullscreen value
    /// </summary>
    /// <param name="bFullscreen">Fullscreen parameter</param>
    private void SetFullscreenInteract(bool bFullscreen)
    {
        if (bFullscreen)
        {
            m_uiButtonFullscreen.interactable = false;
            m_uiButtonWindowed.interactable = true;
            // In fullscreen the list is closed and the arrow hidden. OpenAndCloseScrollView checks
            // the arrow, so resolution choice only works in windowed mode.
            CloseScrollView();
            m_oArrow.SetActive(false);
        }
        else
        {
            m_uiButtonFullscreen.interactable = true;
            m_uiButtonWindowed.interactable = false;
            m_oArrow.SetActive(true);
        }
    }

    private void SetResText(Text uiText, Resolution oRes, bool bSelected)
    {
        uiText.text = oRes.width + "x" + oRes.height + " " + oRes.refreshRate + "Hz";
        SetResTextColor(uiText, bSelected);
    }

    private void SetResTextColor(Text uiText, bool bSelected)
    {
        if (bSelected)
        {
            uiText.color = m_cYellow;
        }
        else
        {
            uiText.color = m_cPurple;
        }
    }

    /// <summary>
    /// Return if two resolution are equal
    /// </summary>
    /// <param name="oRes1">First res</param>
    /// <param name="oRes2">Second res</param>
    private bool AreResEqual(Resolution oRes1, Resolution oRes2)
    {
        return oRes1.width == oRes2.width &&
               oRes1.height == oRes2.height &&
               oRes1.refreshRate == oRes2.refreshRate;
    }

    /// <summary>
    /// Set the screen with the new res and fullscreen
    /// </summary>
    private void SetRes(Resolution oRes, bool bFullscreen)
    {
        Screen.SetResolution(oRes.width, oRes.height, bFullscreen, oRes.refreshRate);
    }

    /// <summary>
    /// Open and close the scroll view where the player can change the res
    /// </summary>
    public void OpenAndCloseScrollView()
    {
        // Uses the arrow's visibility as the windowed-mode gate.
        if (!m_oArrow.activeInHierarchy) { return; }

        if (m_oScrollView.activeInHierarchy)
        {
            CloseScrollView();
        }
        else
        {
            OpenScrollView();
        }
    }

    /// <summary>
    /// Open the scroll view
    /// </summary>
    private void OpenScrollView()
    {
        if (m_oScrollView.activeInHierarchy) { return; }
        m_oScrollView.SetActive(true);
        Color t_cColor = m_uiHeader.color;
        t_cColor.a = 0;
        m_uiHeader.color = t_cColor;
        // The arrow is rotated 180 degrees while closed and upright while open. The header becomes
        // transparent while the list is open.
        m_oArrow.transform.rotation = Quaternion.identity;
        CreateButtonChoices();
    }
    /// <summary>
    /// Close the scroll view
    /// </summary>
    private void CloseScrollView()
    {
        if (!m_oScrollView.activeInHierarchy) { return; }

        // The buttons are destroyed before the list is hidden. The next open rebuilds them, which
        // keeps the dictionary in sync.
        DestroyButtonChoices();
        m_oScrollView.SetActive(false);
        Color t_cColor = m_uiHeader.color;
        t_cColor.a = 1;
        m_uiHeader.color = t_cColor;
        m_oArrow.transform.rotation = Quaternion.Euler(0, 0, 180);
    }

    /// <summary>
    /// Create the GameObject with the buttons, it depends on how many resolutions are available
    /// </summary>
    private void CreateButtonChoices()
    {
        // The first pass counts resolutions at least 800 wide so the pool is sized exactly. The
        // second pass fills it with the same filter.
        int count = 0;

        for (int i = 0; i < Screen.resolutions.Length; i++) 
        {
            if (Screen.resolutions[i].width >= m_fMinWidthResolution) {
                count += 1;
            }
        }

        Debug.Log("Found requisites resolutions " + count);

        Pool t_pool = new Pool(m_oButtonChoice, count, m_oButtonChoice.transform.parent, true, true);

        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            if (Screen.resolutions[i].width >= m_fMinWidthResolution)
            {
                GameObject t_oButton = t_pool.GetNextElement();
                t_oButton.transform.localScale = Vector3.one;
                ResAndIndex t_res = new ResAndIndex(Screen.resolutions[i], i);
                Text t_text = t_oButton.GetComponentInChildren<Text>();
                // The entry matching the pending choice (or the last resolution for -1) is shown
                // highlighted.
                SetResText(t_text, t_res.m_oRes, AreResEqual(t_res.m_oRes, m_iNewResIndex == -1 ? Screen.resolutions[Screen.resolutions.Length - 1] : Screen.resolutions[m_iNewResIndex]));
                m_dicButtonToRes.Add(t_oButton, t_res);
            }
        }
    }
    /// <summary>
    /// Destroy all the GameObject used as a buttons
    /// </summary>
    private void DestroyButtonChoices()
    {
        foreach (GameObject obj in m_dicButtonToRes.Keys)
        {
            // The template button is kept because it is reused as the pool prototype.
            if (obj != m_oButtonChoice)
            {
                Destroy(obj);
            }
        }
        m_dicButtonToRes.Clear();
    }
    #endregion
}
