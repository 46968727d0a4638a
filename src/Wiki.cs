/*
 * Runs an in-game encyclopedia screen listing towers, enemies and power-ups. ShowWiki turns the
 * GUI on and plays intro animations. After a fixed delay, or when the wheel clip stops, it shows
 * the store and marks the screen ready; HideWiki reverses this and switches the GUI off after the
 * same delay. Button handlers find the tapped element through the WikiData on the GUI root's
 * ray-hit button, keep at most one selection across the three lists, and arm a flag so that Update
 * shows matching advice on the next Fire1 release. Unlock state comes from TowerXMLManager and
 * PlayerPrefs unless GameManager.m_bUnlockAll is set.
 */
using UnityEngine;
using System.Collections;

public class Wiki : MonoBehaviour
{
    #region MENU_SPECIFIC
    private const string m_ksButtonIn  = "GUI_Button_In";
    private const string m_ksButtonOut = "GUI_Button_Out";

    private const string m_ksSlicesIn  = "GUI_LM_In";
    private const string m_ksSlicesOut = "GUI_LM_Out";

    /// <summary>
    /// Seconds the Wait coroutine delays every timed step: readiness after opening, GUI shutdown
    /// after closing, and reopening the origin menu after back. Changing it shifts all three
    /// together.
    /// </summary>
    private const float m_kfInOutAnimLength = 0.6f;
    #endregion // MENU_SPECIFIC
    #region CLOSE_MENU_TOUCHES
    private const float mk_fMaxTouchWidthForCloseMenu = 0.93f;
    private const float mk_fMinTouchWidthForCloseMenu = 0.07f;
    private const float mk_fMaxTouchHeightForCloseMenu = 0.7f;
    #endregion // CLOSE_MENU_TOUCHES
    #region CONSTANTS
    /// <summary>
    /// Prefix of the PlayerPrefs key read for an enemy button, followed by its WikiData ID. A
    /// missing key or a stored 0 means the enemy is locked.
    /// </summary>
    private const string m_ksEnemy = "Enemy_";
    /// <summary>
    /// Same key scheme for power-ups, so ID 4 is read from the key "PowerUp_4".
    /// </summary>
    private const string m_ksPUSave = "PowerUp_";
    #endregion //CONSTANTS
    #region IN_OUT
    /// <summary>
    /// Played on the back button by BackButtonPressed, but only when that object's Animation holds
    /// a clip with this name.
    /// </summary>
    private const string m_ksButtonUp = "GUI_Button_Up";
    #endregion //IN_OUT
    #region STRUCTS
    /// <summary>
    /// Inspector-filled tower entry. m_eTowerType is compared with button WikiData IDs cast to int,
    /// so a tower button's ID must equal the integer value of its tower type.
    /// </summary>
    [System.Serializable]
    public class TowerWiki
    {   
        public TowerXMLManager.eTowerType m_eTowerType;
        public string m_sTowerName;
        public string m_sTowerDescription;
        public int m_iObloTexture;
        public TPSprite m_oButtonSprite;
        public WikiData m_oButtonWikiData;
        public float[] m_afUpgradeImageScale;
    }
    /// <summary>
    /// Inspector-filled enemy entry. SelectedEnemy and GetEnemyWiki match button IDs against
    /// m_iEnemyID, while m_iSelectedEnemy stores the entry's array position.
    /// </summary>
    [System.Serializable]
    public class EnemyWiki
    {
        public int m_iEnemyID;
        public string m_sEnemyName;
        public string m_sEnemyDescription;
        public string m_sEnemyType;
        public int m_iEnemyEnergy;
        public int m_iEnemyDamage;
        public float m_fEnemyBarrier;
        public float m_fEnemySpeed;
        public int m_iEnemyImage;
        public TPSprite m_oButtonSprite;
        public WikiData m_oButtonWikiData;
        public int[] m_aiSuggestedTowersImageID;
    }

    /// <summary>
    /// Power-up entries are matched by m_oButtonWikiData.ID, not by m_ePUType.
    /// GetSelectedPowerUpType reports the type of the matched entry.
    /// </summary>
    [System.Serializable]
    public class PowerUpWiki
    {
        public string m_sPowerUpName;
        public string m_sPowerUpDescription;
        public int m_iPowerUpTexture;
        public int m_iPowerUpFuelCost;
        public PowerUpManager.ePowerUpType m_ePUType;
        public TPSprite m_oButtonSprite;
        public WikiData m_oButtonWikiData;

    }
    #endregion //STRUCTS
    #region NORMALIZATION
    //Max statistics of any object so we can then compare it
    public static float m_kfMaxDamageBarrier = 10f;
    public static float m_kfMaxSpeed = 0.42f;
    public static float m_kfMaxFrequency = 2.5f;
    public static float m_kfMaxRadius = 1.8f;
    #endregion //NORMALIZATION

    #region SERIALIZED
    #region REFERENCES
    [SerializeField]
    private WikiMenuSliceManager m_oSliceManager;
    //TOWER
    [SerializeField]
    private TowerWiki[] m_aoTowersWiki;
    /// <summary>
    /// Buy prompt that SetupWikiButtons switches on while the STOP tower is LOCKED and off
    /// otherwise. The laser prompt below follows the LASER tower the same way.
    /// </summary>
    [SerializeField]
    private GameObject m_oIceBeansBuy;
    [SerializeField]
    private GameObject m_oLaserBeansBuy;

    //ENEMY
    [SerializeField]
    private EnemyWiki[] m_aoEnemiesWiki;
    //POWER_UP
    [SerializeField]
    private PowerUpWiki[] m_aoPowerUpWiki;

    #endregion //REFERENCES

    #region MENU_SPECIFIC
    [SerializeField]
    private GameObject m_oWikiGUI;
    [SerializeField]
    private GameObject m_oWikiWheel;
    [SerializeField]
    private GameObject m_oWikiBack;
    [SerializeField]
    private Texture m_oDarkDot;
    [SerializeField]
    private Texture m_oLightDot;
    [SerializeField]
    private BackgroundCave m_oBackgroundCave;
    [SerializeField]
    private Horns m_oHorns;

    /// <summary>
    /// When set, the back object animates in and out. When clear, it is deactivated on both show
    /// and hide.
    /// </summary>
    [SerializeField]
    private bool m_bAmazon;
    #endregion //MENU_SPECIFIC
    #endregion //SERIALIZED

    #region PRIVATE
    private sGUIRoot m_oGuiRoot;
    private AdviceManager m_oAdviceManager;   
    #region MENU_SPECIFIC
    /// <summary>
    /// Set by the ChangeWikiOrigins methods. The back handlers reopen that menu, then reset this to
    /// NO_ORIGIN, so a second back press reopens nothing.
    /// </summary>
    private WikiOrigins m_eWikiOrigins;
    #endregion //MENU_SPECIFIC
    /// <summary>
    /// Array position of the tapped tower in m_aoTowersWiki, while m_iSelectedTower holds the tower
    /// type. ShowSelectedAdvice reads this index only when that type is not -1.
    /// </summary>
    private int m_iCurrentTowerIndex;
    #region CLOSE_MENU_TOUCHES
    /// <summary>
    /// True between the slice manager's start and stop events. Each tap handler and
    /// BackButtonPressed return early while it is set.
    /// </summary>
    private bool m_bMovingSlice = false;
    #endregion //CLOSE_MENU_TOUCHES
    #region IN_OUT
    /// <summary>
    /// True from ShowWiki until ActivateWiki runs, and BackButtonPressed is ignored meanwhile.
    /// </summary>
    private bool m_bAnimating;
    #endregion //IN_OUT
    #region MOBILE_INPUT
    /// <summary>
    /// Armed by a successful selection. Update consumes it on the next Fire1 release by calling
    /// ShowSelectedAdvice, which clears it.
    /// </summary>
    private bool m_bWaitingMouseUp;
    /// <summary>
    /// Armed on opening, when slices start moving and after advice is shown. Update clears it on
    /// the next Fire1 press, and until then BackButtonPressed does nothing.
    /// </summary>
    private bool m_bWaitingMouseDown;

    /// <summary>
    /// -1 means nothing selected. Enemy and power-up selections hold array positions, while the
    /// tower selection holds the tower type value.
    /// </summary>
    private int m_iSelectedEnemy  = -1;
    private int m_iSelectedTower  = -1;
    private int m_iSelectedPowerUp= -1;

    /// <summary>
    /// Single-slot snapshot written by SavePreviousSelected and read back by
    /// RestorePreviousSelected. The fields are 0 until the first save.
    /// </summary>
    private int m_iPreviousSelectedEnemy;
    private int m_iPreviousSelectedTower;
    private int m_iPreviousSelectedPowerUp;
    #endregion // MOBILE_INPUT
    /// <summary>
    /// True between ShowWiki and HideWiki; Update does nothing otherwise.
    /// </summary>
    private bool m_bIsActive;
    /// <summary>
    /// Makes ActivateWiki act once per opening, whichever of its two callers reaches it first.
    /// </summary>
    private bool m_bIsReady;
    #endregion //PRIVATE
    /// <summary>
    /// AdviceManager and sGUIRoot are read from this same GameObject. The GUI is switched off at
    /// start, so it only appears through ShowWiki.
    /// </summary>
    void Start()
    {       
        m_oGuiRoot = gameObject.GetComponent<sGUIRoot>();
        m_oAdviceManager = gameObject.GetComponent<AdviceManager>();
        DeactivateWiki();
        // SetupWikiButtons and SelectedTower read TowerXMLManager.Instance, so one is created here
        // when no object with that name exists.
        InstantiateTowerXMLManager();   
    }
    void Update()
    {
        if (m_bIsActive)
        {
            // A release turns an armed selection into advice. Otherwise the first press clears the
            // down-wait that blocks the back button.
            if (m_bWaitingMouseUp && Input.GetButtonUp("Fire1"))
                ShowSelectedAdvice();
            else if (m_bWaitingMouseDown && Input.GetButtonDown("Fire1"))
                m_bWaitingMouseDown = false;
            // This is a fallback to the timed ActivateWiki. If the wheel animation ends first, the
            // wiki becomes ready at that point, and the timed call then does nothing.
            if (!m_bIsReady)
                if (!m_oWikiWheel.animation.isPlaying)
                    ActivateWiki();
        }
    }
    #region CLOSE_MENU_TOUCHES
    #region MESSAGES
    #region SUBSCRIBE
    public void OnEnable()
    {
        // Subscribed on enable and removed on disable, so the handlers run only while this
        // component is enabled. m_oSliceManager must be assigned before enabling, or these lines
        // throw.
        m_oSliceManager.OnStartMovingSlices += StartMovingSlices;
        m_oSliceManager.OnStopMovingSlices += StopMovingSlices;
    }
    public void OnDisable()
    {
        m_oSliceManager.OnStartMovingSlices -= StartMovingSlices;
        m_oSliceManager.OnStopMovingSlices -= StopMovingSlices;
    }
    #endregion //SUBSCRIBE
    #region CORE_LOGIC
    /// <summary>
    /// Clearing the selection means a drag that began on a button ends with no advice.
    /// ShowSelectedAdvice then finds all three selections at -1.
    /// </summary>
    private void StartMovingSlices()
    {
        HideWikiAdvice();
        m_bMovingSlice = true;
        m_bWaitingMouseDown = true;
    }
    private void StopMovingSlices()
    {
        m_bMovingSlice = false;
    }
    #endregion //CORE_LOGIC
    #endregion //MESSAGES
    #endregion //CLOSE_MENU_TOUCHES
    #region ENABLE_DISABLE
    public void ShowWiki()
    {
        // A close still under way (the GUI switched off, the origin menu opened) is called off.
        StopAllCoroutines();
        m_oWikiGUI.SetActive(true);
        m_bAnimating = true;
        m_oSliceManager.Activate(true);
        m_bMovingSlice = false;
        #region MENU_SPECIFIC
        if(m_bAmazon)
            m_oWikiBack.animation.Play(m_ksButtonIn);
        else
            m_oWikiBack.SetActive(false);

        HideWikiAdvice();
        // Frames are refreshed on every opening, so unlocks gained since the last visit show up.
        SetupWikiButtons();
        m_oHorns.Show();
        m_oBackgroundCave.Show();
        m_oWikiWheel.animation.Play(m_ksSlicesIn);
        // ActivateWiki runs after m_kfInOutAnimLength seconds unless Update has already run it.
        StartCoroutine( Wait( m_kfInOutAnimLength , ActivateWiki) );
        #endregion //MENU_SPECIFIC
        m_iSelectedEnemy  = -1;
        ResetSelectedTower();
        m_iSelectedPowerUp= -1;
        m_bWaitingMouseUp = false;
        // Opening arms the down-wait, so the back button is ignored until a fresh Fire1 press.
        m_bWaitingMouseDown = true;

        m_bIsActive = true;
        m_bIsReady = false;
    }
    /// <summary>
    /// Reports the GUI object's hierarchy state, not m_bIsActive. During the closing delay this
    /// stays true while m_bIsActive is already false.
    /// </summary>
    public bool IsActive()
    {
        return m_oWikiGUI.activeInHierarchy;
    }
    /// <summary>
    /// Reached from the timed Wait or from Update. The m_bIsReady check keeps the store's Show to
    /// one call per opening.
    /// </summary>
    private void ActivateWiki()    
    {
        if (m_bIsReady)
            return;
        StoreManager.Instance.m_oMainStore.Show();
        m_bAnimating = false;
        m_bIsReady = true;
    }
    public void HideWiki()
    {
        // An opening still under way (the store shown, the wiki made ready) is called off.
        StopAllCoroutines();
        #region MENU_SPECIFIC   
        m_oBackgroundCave.Hide();
        m_oHorns.Hide();
        StoreManager.Instance.m_oMainStore.Hide();
        if(m_bAmazon)
            m_oWikiBack.animation.Play(m_ksButtonOut);
        else
            m_oWikiBack.SetActive(false);
        m_oWikiWheel.animation.Play(m_ksSlicesOut);
        #endregion //MENU_SPECIFIC
        m_oSliceManager.Deactivate();
        m_bMovingSlice = false;

        m_bIsActive = false;

        HideWikiAdvice();
        // The GUI switches off only after the out clips have played for m_kfInOutAnimLength
        // seconds. A ShowWiki in between stops this coroutine and keeps the GUI on.
        StartCoroutine( Wait( m_kfInOutAnimLength , DeactivateWiki) );
    }
    private void DeactivateWiki()
    {
        m_oWikiGUI.SetActive(false);
    }

    /// <summary>
    /// Runs the callback once after fTime seconds. WaitForSeconds counts scaled time, so a
    /// timeScale of 0 holds the callback back, and StopAllCoroutines cancels it.
    /// </summary>
    IEnumerator Wait( float fTime, System.Action OnAfterWait )
    {
        yield return new WaitForSeconds(fTime);
        OnAfterWait();
    }
    #endregion //ENABLE_DISABLE
    #region WIKI_INTERACTIONS
    /// <summary>
    /// Checks enemy, then tower, then power-up, and shows advice for the first one set. Tower
    /// advice uses m_iCurrentTowerIndex because m_iSelectedTower holds a type. With nothing
    /// selected, it only clears the up-wait.
    /// </summary>
    public void ShowSelectedAdvice()
    {
        if (m_iSelectedEnemy != -1)
        {
            m_oAdviceManager.ShowAdviceEnemy(m_aoEnemiesWiki[m_iSelectedEnemy],null);
            m_bWaitingMouseDown = true;
        }
        else if (m_iSelectedTower != -1)
        {
            m_oAdviceManager.ShowAdviceTower(m_aoTowersWiki[m_iCurrentTowerIndex],null,true);
            m_bWaitingMouseDown = true;
        }
        else if (m_iSelectedPowerUp != -1)
        {
            m_oAdviceManager.ShowAdvicePowerUp(m_aoPowerUpWiki[m_iSelectedPowerUp], null);
            m_bWaitingMouseDown = true;
        }
        m_bWaitingMouseUp = false;
    }
    /// <summary>
    /// Returns the enum as an int, e.g. index 2 gives (int)m_aoPowerUpWiki[2].m_ePUType. Returns -1
    /// when no power-up is selected.
    /// </summary>
    public int GetSelectedPowerUpType()
    {
        if (m_iSelectedPowerUp != -1)
            return (int)m_aoPowerUpWiki[m_iSelectedPowerUp].m_ePUType;
        else
            return -1;
    }
    /*
     * This function changes the button frame of the wiki elements depending on the state of the player in the game.
     */
    public void SetupWikiButtons()
    {
        //TOWERS
        for (int iTower = 0; iTower < m_aoTowersWiki.Length; iTower++)
        {
            // The tower state is looked up by the button's WikiData ID, which is the same value
            // SelectedTower uses.
            TowerXMLManager.eTowerState eTowerState = TowerXMLManager.Instance.GetTowerState(m_aoTowersWiki[iTower].m_oButtonWikiData.ID);
            // Only a LOCKED tower shows the locked frame. A BUY tower shows the normal frame and
            // opens the store when tapped.
            if (!GameManager.m_bUnlockAll && eTowerState == TowerXMLManager.eTowerState.LOCKED)
            {
                m_aoTowersWiki[iTower].m_oButtonSprite.showFrame(m_aoTowersWiki[iTower].m_oButtonWikiData.LockedTexture);
                // With m_bUnlockAll set, every tower takes the else branch, so both buy prompts
                // end up hidden.
                if (m_aoTowersWiki[iTower].m_eTowerType == TowerXMLManager.eTowerType.STOP)
                {
                    if (eTowerState == TowerXMLManager.eTowerState.LOCKED)
                        if (!m_oIceBeansBuy.activeInHierarchy)
                            m_oIceBeansBuy.SetActive(true);
                }
                else if (m_aoTowersWiki[iTower].m_eTowerType == TowerXMLManager.eTowerType.LASER)
                    if (!m_oLaserBeansBuy.activeInHierarchy)
                        if (eTowerState == TowerXMLManager.eTowerState.LOCKED)
                            m_oLaserBeansBuy.SetActive(true);
            }
            else
            {
                m_aoTowersWiki[iTower].m_oButtonSprite.showFrame(m_aoTowersWiki[iTower].m_oButtonWikiData.AvailableTexture);
                if (m_aoTowersWiki[iTower].m_eTowerType == TowerXMLManager.eTowerType.STOP)
                {
                    if (m_oIceBeansBuy.activeInHierarchy)
                        m_oIceBeansBuy.SetActive(false);
                }
                else if (m_aoTowersWiki[iTower].m_eTowerType == TowerXMLManager.eTowerType.LASER)
                        if (m_oLaserBeansBuy.activeInHierarchy)
                            m_oLaserBeansBuy.SetActive(false);
            }
        }
        //POWER_UPS
        for (int iPowerUp = 0; iPowerUp < m_aoPowerUpWiki.Length; iPowerUp++)
        {
            if (!GameManager.m_bUnlockAll)
            {
                // A power-up counts as unlocked once its key holds any value other than 0. A
                // missing key reads as the default 0.
                if (PlayerPrefs.GetInt(m_ksPUSave + m_aoPowerUpWiki[iPowerUp].m_oButtonWikiData.ID, 0) == 0)
                {
                    //The button color its grey
                    m_aoPowerUpWiki[iPowerUp].m_oButtonSprite.showFrame(m_aoPowerUpWiki[iPowerUp].m_oButtonWikiData.LockedTexture);
                }
                else
                {
                    //The button color its normal
                    m_aoPowerUpWiki[iPowerUp].m_oButtonSprite.showFrame(m_aoPowerUpWiki[iPowerUp].m_oButtonWikiData.AvailableTexture);
                }
            }
            else
            {
                //The button color its normal
                m_aoPowerUpWiki[iPowerUp].m_oButtonSprite.showFrame(m_aoPowerUpWiki[iPowerUp].m_oButtonWikiData.AvailableTexture);
            }
        }
        //ENEMIES
        for (int iEnemy = 0; iEnemy < m_aoEnemiesWiki.Length; iEnemy++)
        {
            if (!GameManager.m_bUnlockAll)
            {
                // Same rule for enemies, keyed by the enemy button's ID.
                if (PlayerPrefs.GetInt(m_ksEnemy + m_aoEnemiesWiki[iEnemy].m_oButtonWikiData.ID, 0) == 0)
                {
                    //The button color its grey
                    m_aoEnemiesWiki[iEnemy].m_oButtonSprite.showFrame(m_aoEnemiesWiki[iEnemy].m_oButtonWikiData.LockedTexture);
                }
                else
                {
                    //The button color its normal
                    m_aoEnemiesWiki[iEnemy].m_oButtonSprite.showFrame(m_aoEnemiesWiki[iEnemy].m_oButtonWikiData.AvailableTexture);
                }
            }
            else
            {
                //The button color its normal
                m_aoEnemiesWiki[iEnemy].m_oButtonSprite.showFrame(m_aoEnemiesWiki[iEnemy].m_oButtonWikiData.AvailableTexture);
            }
        }


    }
    /// <summary>
    /// Clearing advice also clears all three selections, so the next release shows nothing until a
    /// new tap selects.
    /// </summary>
    private void HideWikiAdvice()
    {
        m_oAdviceManager.DiscardAdvice();
        

        m_iSelectedEnemy  = -1;
        ResetSelectedTower();
        m_iSelectedPowerUp= -1;
    }

    /// <summary>
    /// The check is by object name only, so a TowerXMLManager component on an object with another
    /// name is not found here.
    /// </summary>
    private void InstantiateTowerXMLManager()
    {
        if (GameObject.Find("TowerXMLManager") == null)
        {
            GameObject oTowerXML = new GameObject("TowerXMLManager");
            oTowerXML.AddComponent<TowerXMLManager>();
        }
    }
    #endregion //WIKI_INTERACTIONS
    #region WIKI_BUTTON_INTERACTIONS
    #region POWER_UPS
    /// <summary>
    /// The argument is overwritten with the ID of the button the GUI root's ray hit, so the value
    /// passed in has no effect.
    /// </summary>
    public void SelectedPowerUp(int iPowerUpType)
    {
        //Window touched on pause menu
        if (m_bMovingSlice || m_oGuiRoot.m_oButtonHitByRay == null)
            return;
        WikiData oWikiData = m_oGuiRoot.m_oButtonHitByRay.GetComponent<WikiData>();
        iPowerUpType = oWikiData.ID;
        //If the power up is still locked, or is the same one as the selected, ignore it 
        if (!GameManager.m_bUnlockAll &&   (PlayerPrefs.GetInt(m_ksPUSave + iPowerUpType, 0) == 0) || (m_iSelectedPowerUp != -1 && m_aoPowerUpWiki[m_iSelectedPowerUp].m_oButtonWikiData.ID == iPowerUpType))
            return;

        // && binds tighter than || in the check above, so a repeat tap on the current power-up is
        // ignored even with m_bUnlockAll set.
        HideWikiAdvice();

        m_iSelectedEnemy  = -1;
        ResetSelectedTower();
        
        // The last entry with a matching ID wins. If none matches, the selection stays -1 from
        // HideWikiAdvice and the release shows no advice.
        for (int i = 0; i < m_aoPowerUpWiki.Length; i++)
            if (iPowerUpType == m_aoPowerUpWiki[i].m_oButtonWikiData.ID)
                m_iSelectedPowerUp = i;
        m_bWaitingMouseUp = true;
    }
    #endregion //POWER_UPS
    #region ENEMIES
    /// <summary>
    /// The argument is replaced by the index search below; only the hit button's ID matters.
    /// </summary>
    public void SelectedEnemy(int iEnemyIndex)
    {
        //Window touched on pause menu
        if (m_bMovingSlice || m_oGuiRoot.m_oButtonHitByRay == null)
            return;
        WikiData oWikiData = m_oGuiRoot.m_oButtonHitByRay.GetComponent<WikiData>();

        //If the enemy is still locked, or is the same one as the selected, ignore it 
        if (!GameManager.m_bUnlockAll &&(PlayerPrefs.GetInt(m_ksEnemy + oWikiData.ID, 0) == 0))
            return;

        #region CORE_LOGIC
        iEnemyIndex = -1;
        // Enemies are matched on m_iEnemyID, not on the entry's own button data, and the last
        // match wins.
        for (int i = 0; i < m_aoEnemiesWiki.Length; i++)
            if (m_aoEnemiesWiki[i].m_iEnemyID == oWikiData.ID)
                iEnemyIndex = i;
        #endregion CORE_LOGIC
        #region SWITCH_TEXTURE_UNENABLE_OTHERS
        // A repeat tap returns before advice is cleared, so shown advice stays. An unknown ID with
        // no enemy selected also returns here, without logging.
        if(m_iSelectedEnemy == iEnemyIndex)
            return;

        HideWikiAdvice();
        if(iEnemyIndex == -1)
        {
            Debug.LogError("Enemy ID not found in Wiki!! ID = " + oWikiData.ID);
            return;
        }
        m_iSelectedEnemy  = iEnemyIndex;
        ResetSelectedTower();
        m_iSelectedPowerUp= -1;

        #endregion SWITCH_TEXTURE_UNENABLE_OTHERS
        m_bWaitingMouseUp = true;
    }
    public void ResetSelectedTower()
    {
        m_iSelectedTower = -1;
    }
    public void ResetSelectedItem()
    {
        m_iSelectedEnemy = -1;
        ResetSelectedTower();
        m_iSelectedPowerUp = -1;
    }
    /// <summary>
    /// Saving twice overwrites the earlier snapshot; there is one slot per category.
    /// </summary>
    public void SavePreviousSelected()
    {
        m_iPreviousSelectedEnemy = m_iSelectedEnemy;
        m_iPreviousSelectedPowerUp=m_iSelectedPowerUp;
        m_iPreviousSelectedTower = m_iSelectedTower;
    }
    public void RestorePreviousSelected()
    {
        m_iSelectedTower = m_iPreviousSelectedTower;
        m_iSelectedPowerUp = m_iPreviousSelectedPowerUp;
        m_iSelectedEnemy = m_iPreviousSelectedEnemy;
    }

    /// <summary>
    /// Returns the first entry whose m_iEnemyID equals iType, or null when none does.
    /// </summary>
    public EnemyWiki GetEnemyWiki(int iType)
    {
        for(int i = 0;i<m_aoEnemiesWiki.Length;i++)
            if(m_aoEnemiesWiki[i].m_iEnemyID == iType)
                return m_aoEnemiesWiki[i];
        return null;
    }
    #endregion //ENEMIES
    #region TOWERS
    /// <summary>
    /// As with power-ups, the argument is replaced by the hit button's ID.
    /// </summary>
    public void SelectedTower(int iTowerType)
    {
        //Window touched on pause menu
        if (m_bMovingSlice || m_oGuiRoot.m_oButtonHitByRay == null)
            return;
        WikiData oWikiData = m_oGuiRoot.m_oButtonHitByRay.GetComponent<WikiData>();
        iTowerType = oWikiData.ID;

        //If the tower is locked, or is the same one as the selected, ignore it
        TowerXMLManager.eTowerState eTowerState = TowerXMLManager.Instance.GetTowerState(iTowerType);
        // Precedence makes this (not unlock-all and LOCKED) or a repeat tap on the current tower
        // type; either one returns.
        if (!GameManager.m_bUnlockAll && eTowerState == TowerXMLManager.eTowerState.LOCKED || (m_iSelectedTower == iTowerType))
            return;

        //If the tower is not already unlocked, we go to the store to Buy
        if (!GameManager.m_bUnlockAll)
        {
            // STOP and LASER towers in BUY state open the tower store instead of being selected.
            // Other tower types in BUY state are selected normally.
            if (iTowerType == (int)TowerXMLManager.eTowerType.STOP || iTowerType == (int)TowerXMLManager.eTowerType.LASER)
            {
                if (eTowerState == TowerXMLManager.eTowerState.BUY)
                {
                    StoreManager.Instance.m_oTowerStore.TowerButtonPressedOfType(iTowerType);
                    return;
                }
            }
        }

        HideWikiAdvice();

        #region CORE_LOGIC
        m_iCurrentTowerIndex = -1;
        for (int i = 0; i < m_aoTowersWiki.Length; i++)
            if ((int)m_aoTowersWiki[i].m_eTowerType == oWikiData.ID)
                m_iCurrentTowerIndex = i;
        // Advice is already cleared at this point, so an unknown tower leaves nothing selected.
        if (m_iCurrentTowerIndex == -1)
        {
            Debug.LogError("Tower not found in wiki!!");
            return;
        }
        #endregion CORE_LOGIC

        #region SWITCH_TEXTURE_UNENABLE_OTHERS
        m_iSelectedEnemy  = -1;
        m_iSelectedTower  = iTowerType;
        m_iSelectedPowerUp= -1;
        #endregion SWITCH_TEXTURE_UNENABLE_OTHERS
        m_bWaitingMouseUp = true;
    }
    /// <summary>
    /// Returns the first entry whose tower type equals iType cast to the enum, or null.
    /// </summary>
    public TowerWiki GetTowerWiki(int iType)
    {
        for(int i = 0;i< m_aoTowersWiki.Length;i++)
        {
            if(m_aoTowersWiki[i].m_eTowerType == (TowerXMLManager.eTowerType)iType)
            {
                return m_aoTowersWiki[i];
            }
        }
        return null;
    }
    #endregion //TOWERS
    #region MENU_SPECIFIC
    public void ChangeWikiOriginsFromLevelMenu()
    {
        m_eWikiOrigins = WikiOrigins.FROM_LEVEL_MENU;
    }
    public void ChangeWikiOriginsFromPause()
    {
        m_eWikiOrigins = WikiOrigins.FROM_PAUSE;
    }
    public void ChangeWikiOriginsFromStartMenu()
    {
        m_eWikiOrigins = WikiOrigins.FROM_START_MENU;
    }

    /// <summary>
    /// Closes like BackButtonPressed, but without the moving, down-wait and animating guards and
    /// without the button clip.
    /// </summary>
    public void RealBackButtonPressed()
    {
        HideWiki();
        switch (m_eWikiOrigins)
        {
            case WikiOrigins.FROM_LEVEL_MENU:
                // HideWiki's StopAllCoroutines must run before this StartCoroutine, or it would
                // cancel the menu reopening. The menu opens on the same delay as DeactivateWiki.
                StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.LevelMenu));
                m_eWikiOrigins = WikiOrigins.NO_ORIGIN;
                break;
            case WikiOrigins.FROM_PAUSE:
                StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.PauseMenu));
                m_eWikiOrigins = WikiOrigins.NO_ORIGIN;
                break;
            case WikiOrigins.FROM_START_MENU:
                StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.StartMenu));
                m_eWikiOrigins = WikiOrigins.NO_ORIGIN;
                break;
            case WikiOrigins.NO_ORIGIN:
            default:
                break;
        }
    }

    public void BackButtonPressed()
    {
        // Blocks back while slices move, before a fresh press after opening or advice, and during
        // the intro.
        if (m_bMovingSlice || m_bWaitingMouseDown || m_bAnimating)
            return;
        HideWiki();
        switch (m_eWikiOrigins)
        {
            case WikiOrigins.FROM_LEVEL_MENU:
                StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.LevelMenu));
                m_eWikiOrigins = WikiOrigins.NO_ORIGIN;
                break;
            case WikiOrigins.FROM_PAUSE:
                StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.PauseMenu));
                m_eWikiOrigins = WikiOrigins.NO_ORIGIN;
                break;
            case WikiOrigins.FROM_START_MENU:
                StartCoroutine(Wait(m_kfInOutAnimLength, MenuManager.Instance.StartMenu));
                m_eWikiOrigins = WikiOrigins.NO_ORIGIN;
                break;
            case WikiOrigins.NO_ORIGIN:
            default:
                break;
        }   
        // Playing this after HideWiki replaces the out clip started there when m_bAmazon is set,
        // since Play stops other clips on the same layer.
        if (m_oWikiBack.gameObject.animation != null)
            if (m_oWikiBack.gameObject.animation.GetClip(m_ksButtonUp) != null)
                m_oWikiBack.animation.Play(m_ksButtonUp);
    }
    #endregion // MENU_SPECIFIC
    #region PROPERTIES
    public bool IsMovingSlice
    {
      get
      {
        return m_bMovingSlice;
      }
    }

    public bool Animating
    {
        get
        {
            return m_bAnimating;
        }
    }
    #endregion //PROPERTIES
    #endregion //WIKI_BUTTON_INTERACTIONS
}
