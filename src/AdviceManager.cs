/*
 * Shows one popup at a time, picking its layout from the inspector-configured AdviceInfo entries
 * by AdviceType, filling its labels, gauges and images, and routing the player's button presses to
 * callbacks supplied by the caller. Each public Show method either defers itself through a
 * coroutine while a popup animation runs (m_bAnim), or calls InternalShowAdvice to activate and
 * reparent the layout's objects and then SetTextAndCallback to set text and register callbacks.
 * Update waits a few frames after a show, then plays the in animation on one of five backgrounds
 * chosen by type, with colliders off until a timer calls ActivateColliders. DiscardAdvice plays
 * the matching out animation, and AfterAnimDiscardAdvice hides the base and resets
 * m_iCurrentAdvice to -1, which the query methods treat as no popup. The Yes and No handlers run
 * the stored callbacks and then clear them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LantaRa;

public class AdviceManager : MonoBehaviour
{
	/// <summary>
	/// One popup layout set up in the inspector; m_iCurrentAdvice indexes the array of these. When
	/// several entries share a type, InternalShowAdvice shows and reparents the objects of each
	/// one, and m_iCurrentAdvice ends on the last match.
	/// </summary>
	[System.Serializable]
	public class AdviceInfo
	{
		public AdviceType m_eAdviceType;
		/// <summary>
		/// Objects switched on for this layout. Start records their local transforms by name, and
		/// RestoreTransform reapplies them on each show, so objects with the same name in different
		/// entries share the first recorded transform.
		/// </summary>
		public GameObject[] m_aoAdviceObjects;
		public sGUILabel m_oTitleLabel;
		public sGUILabel m_oSubTitleLabel;
		public sGUILabel m_oMessageLabel;
		public sGUIImage m_oCustomImage;
	}
	
	/// <summary>
	/// COUNT is not a layout; GetAdviceType returns it when no popup is shown.
	/// </summary>
	public enum AdviceType
	{
		YES_NO,
		CONFIRM,
		WAIT,
		PLUS_MINUS,
		CONGRATULATION,
		FUEL_STORE,
		TOWER_STORE,
		NEW_ENEMY,
		NEW_TOWER,
		POWERUP,
		COMBO,
		//WIKIS
		TOWER_WIKI,
		ENEMY_WIKI,
		SETTING,
		
		COUNT
	}
	
	/// <summary>
	/// Local transform snapshot taken in Start, keyed by object name in m_dicAdviceObj.
	/// </summary>
	private struct AdviceObjTransform
	{
		public Vector3 	m_v3AdviceObjLocalPos;
		public Vector3 	m_v3AdviceObjLocalScale;
		public Quaternion 	m_qAdviceObjLocalRot;
	}
	
	#region TOW
	const string m_ksTowButtonDown		= "Tow_Down";
	const string m_ksTowButtonUp		= "Tow_Up";
	const string m_ksTowButtonIdle		= "Tow_idle";
	
    private const float mc_fOriginalTitleFontSize = 0.75f; 
    private const float mc_fOriginalMessageFontSize = 0.50f; 
    private const float mc_fNewEnemyTitleFontSize = 0.75f; 
    private const float mc_fNewEnemyMessageFontSize = 0.38f; 
	/// <summary>
	/// Update increments the counter from 0 while it is below 2, so the in animation starts on the
	/// third Update call after a show: call one gives 1, call two gives 2, and call three starts
	/// the animation.
	/// </summary>
	const uint m_kiFrameNum			= 2; // frame of delay before anim to be fully updated
	/// <summary>
	/// Gauges are scaled on x as value / max * 0.5, so a value equal to its Wiki maximum gives an x
	/// scale of 0.5, and half the maximum gives 0.25.
	/// </summary>
	const float m_kMaxGaugeScale	= 0.5f; // percent of gauges so
	
	/// <summary>
	/// Its clip length on the main background is cached in Start and used as the collider delay for
	/// every popup type, including those that play a different in clip.
	/// </summary>
	const string m_ksInAnim					= "GUI_AD_PopUp_In"; // anim constants
	const string m_ksButtonUpAnim			= "GUI_Button_Up";
	const string m_ksButtonInAnim			= "GUI_Button_In";
	const string m_ksButtonOutAnim			= "GUI_Button_Out";
	const string m_ksOutAnim				= "GUI_AD_PopUp_Out";
	
	const string m_ksInAnimWiki				= "GUI_AD_PopUp_In_Wiki"; // anim constants
	const string m_ksOutAnimWiki			= "GUI_AD_PopUp_Out_Wiki";
	
	const string m_ksInAnimWikiPU			= "GUI_AD_PopUp_In_Wiki_PowerUp";
	const string m_ksOutAnimWikiPU			= "GUI_AD_PopUp_Out_Wiki_PowerUp";
	#endregion
	
	/// <summary>
	/// Root that is activated on show and deactivated after discard; HideAllAdviceObject moves
	/// every advice object back under it. For wiki and power-up types its own renderer and collider
	/// are switched off.
	/// </summary>
	[SerializeField] GameObject 	m_oAdviceBase			= null;	// or whatever you want to center the scene
	/// <summary>
	/// When false, the back button is kept inactive even if a layout lists it.
	/// </summary>
	[SerializeField] bool		   	m_bAmazon				= false; // play amazon
	[SerializeField] AdviceInfo[] 	m_aoAdvicesInfo			= null; // info 
	
	/// <summary>
	/// Never reparented to a background; its own In and Out button animations are played only for
	/// FUEL_STORE.
	/// </summary>
	[SerializeField] GameObject		m_oAdviceBackButton		= null; // back button
	/// <summary>
	/// Their scale is reset to one after every Yes or No response and when plus or minus reaches a
	/// limit.
	/// </summary>
	[SerializeField] GameObject[]	m_aoAdviceButtons		= null; // buttons
	
	#region WIKI_ENEMY_VARIABLES //////////////////////////////////////////////////////////
	[SerializeField] sGUILabel 		m_oTypeTitleLabel		= null;	// type
	[SerializeField] sGUILabel 		m_oEnergyTitleLabel		= null;	// energy	
	[SerializeField] sGUILabel 		m_oBarrierTitleLabel	= null;	// barrier
	[SerializeField] sGUILabel 		m_oSpeedTitleLabel		= null;	// speed
	[SerializeField] sGUILabel 		m_oDamageTitleLabel		= null;	// damage
	[SerializeField] sGUILabel 		m_oSuggestedTowersLabel	= null;	// suggested towers
	/// <summary>
	/// One sprite per suggested tower; SetEnemyInfo hides the slots beyond the enemy's suggestion
	/// count.
	/// </summary>
	[SerializeField] TPSprite[]		m_aoEnemySuggestTowers	= null; // the towers you resit to
	
	/// <summary>
	/// Shown in place of a damage number when the enemy damage is -1.
	/// </summary>
	[SerializeField] sGUIImage 		m_oInfiniteDamage		= null; // Infinite damage label
	
	[SerializeField] sGUILabel 		m_oTypeLabel			= null;	// type
	[SerializeField] sGUILabel 		m_oEnergyLabel			= null;	// energy	
	[SerializeField] sGUILabel 		m_oDamageLabel			= null; // damage
    
    [SerializeField] GameObject	    m_oBarrier              = null; // bar
    [SerializeField] GameObject	    m_oSpeed                = null; // bar
	#endregion ////////////////////////////// WIKI_ENEMY_VARIABLES //////////////////////

	#region WIKI_TOWER_VARIABLES //////////////////////////////////////////////////////////
	/// <summary>
	/// Localization keys read from the enemies sheet for the enemy title labels.
	/// </summary>
	const string		m_ksEnemyType			= "ENE_WIKI_TYPE";
	const string		m_ksEnemyEnergy			= "ENE_WIKI_ENERGY";
	const string		m_ksEnemyBarrier		= "ENE_WIKI_BARRIER";
	const string		m_ksEnemySpeed			= "ENE_WIKI_SPEED";
	const string		m_ksEnemyDamage			= "ENE_WIKI_DAMAGE";
	const string		m_ksEnemySuggestedTowers= "ENE_WIKI_TOWERS";
	
	/// <summary>
	/// Localization keys read from the towers sheet for the tower title labels.
	/// </summary>
	const string		m_ksTowerDamage			= "TOW_WIKI_DAMAGE";
	const string		m_ksTowerCost			= "TOW_WIKI_COST";
	const string		m_ksTowerFreq			= "TOW_WIKI_FREQ";
	const string		m_ksTowerRange			= "TOW_WIKI_RANGE";
	
	const string		m_ksPUCost				= "PU_WIKI_COST";
	
	[SerializeField] sGUILabel 				m_oTowerDamageTitleLabel				= null;	// DAMAGE
	[SerializeField] sGUILabel 				m_oTowerPriceTitleLabel					= null;	// PRICE
	[SerializeField] sGUILabel 				m_oTowerFrequencyTitleLabel				= null;	// FREQUENCY
	[SerializeField] sGUILabel 				m_oTowerRangeTitleLabel					= null;	// RANGE
		
	[SerializeField] sGUILabel 				m_oTowerPriceLabel						= null; // PRICE
	[SerializeField] GameObject				m_oTowerFrequency						= null; // bar
	[SerializeField] GameObject				m_oTowerRadius							= null; // bar
	[SerializeField] sGUILabel				m_oTowerDamage							= null; // damage
	/// <summary>
	/// SetTowerInfo indexes buttons 0 to 3, so at least four are needed. Each button's parent holds
	/// the Animation with the Tow_ clips, and a button's index is also the upgrade level passed to
	/// UpdateTowerInfo.
	/// </summary>
	[SerializeField] TPSprite[]				m_oTowerUpgradeButtons					= null; // buttons
	
	/// <summary>
	/// Moved along x only, to line up with the selected upgrade button.
	/// </summary>
	[SerializeField] GameObject 			m_oSelectionSign						= null;
	
	#endregion ///////////////////////////// WIKI_TOWERS_VARIABLES //////////////////////
	#region WIKI_POWERUP_VARIABLES //////////////////////////////////////////////////////////
	[SerializeField] sGUILabel 				m_oPUCostTitleLabel						= null; // cost
	[SerializeField] sGUILabel 				m_oPUNumLabel							= null; // number
	#endregion ///////////////////////////// WIKI_POWERUP_VARIABLES //////////////////////
	#region STORE_VARIABLES //////////////////////////////////////////////////////////
	/// <summary>
	/// Keys read from the tutorial and advice sheet for the fuel store pack labels.
	/// </summary>
	const string 		m_ksStorePack0		= "COIN_PACK_NAME_0";
	const string 		m_ksStorePack1		= "COIN_PACK_NAME_1";
	const string 		m_ksStorePack2		= "COIN_PACK_NAME_2";
	
	[SerializeField] sGUILabel				m_oStorePack0Label						= null; // text
	[SerializeField] sGUILabel				m_oStorePack1Label						= null; // text
	[SerializeField] sGUILabel				m_oStorePack2Label						= null; // text
	
	#endregion ////////////////////////////// STORE_VARIABLES //////////////////////

	/// <summary>
	/// Set by SetTowerInfo and read by UpdateTowerInfo, so a tower popup has to be shown before
	/// upgrade buttons are handled.
	/// </summary>
	Wiki.TowerWiki 	m_oTower						= null; // temp current Wiki tower
	/// <summary>
	/// Selected upgrade button index, read by the delayed up and idle animation callbacks.
	/// </summary>
	int				m_iCurrentTowUpgrade			= 0;
	/// <summary>
	/// Main background, used by every type that has no dedicated background.
	/// </summary>
	[SerializeField] GameObject m_oAdviceBkg		= null;
	[SerializeField] GameObject m_oAdviceFuelBkg	= null;
	[SerializeField] GameObject m_oAdviceNewBkg		= null;
	[SerializeField] GameObject m_oAdvicePowerUpBkg	= null;
	[SerializeField] GameObject m_oAdviceWikiBkg	= null;
	
	/// <summary>
	/// Reset to 0 by InternalShowAdvice so each show waits its frames again.
	/// </summary>
	uint		m_iFrameCounter 			= 0;
	
	/// <summary>
	/// -1 means no popup; otherwise an index into m_aoAdvicesInfo. It stays set during the out
	/// animation until AfterAnimDiscardAdvice clears it.
	/// </summary>
	int			m_iCurrentAdvice 			= -1;
	float		m_fAnimInLength				= 0.0f;
	
	Dictionary<string, AdviceObjTransform> m_dicAdviceObj = new Dictionary<string, AdviceObjTransform>();
	
	TimerUtils m_oAnimTimer	= null;
	TimerUtils m_oTowButtonTimer	= null;
	
	/// <summary>
	/// True from the start of the in animation until ActivateColliders runs, and from DiscardAdvice
	/// until the hide completes; Show calls made while it is true are deferred by coroutines.
	/// </summary>
	bool		m_bAnim						= false;
	/// <summary>
	/// Keeps Update from starting the in animation again after it has started once for the current
	/// popup.
	/// </summary>
	bool		m_bAnimInStarted			= false;
	Animation	m_oAdviceBkgAnimMan 		= null;
	Animation	m_oAdviceFuelBkgAnimMan 	= null;
	Animation	m_oAdviceNewBkgAnimMan 		= null;
	Animation	m_oAdvicePUBkgAnimMan 		= null;
	Animation	m_oAdviceWikiBkgAnimMan 	= null;
	
	public delegate void AdviceEvent();
    public delegate void AdviceEventWithValue(int iValue);
	
	/// <summary>
	/// Each response has a main slot and one queued slot (OnOther...); SetTextAndCallback fills the
	/// queued one when the main one is taken, and the button handlers promote it after running the
	/// main one.
	/// </summary>
	event AdviceEvent OnPositiveResponse;
	event AdviceEvent OnNegativeResponse;
	/// <summary>
	/// Used only by the plus-minus popup; it receives the chosen quantity.
	/// </summary>
	event AdviceEventWithValue OnPositiveResponseWithValue;
	
	public event AdviceEvent OnAdviceShow;
	public event AdviceEvent OnAdviceHide;
	
	event AdviceEvent OnOtherPositiveResponse;
	event AdviceEvent OnOtherNegativeResponse;
	
	[SerializeField] AudioClip m_sndPopUpAppearSound = null;
	
	#region PLUS_MINUS
	/// <summary>
	/// Plus-minus state; the quantity is kept within [m_iMinValue, m_iMaxValue] by the button
	/// handlers.
	/// </summary>
	int m_iCurrentValue;
	int m_iMinValue;
	int m_iMaxValue;
	int m_iPricePerUnit;
	
	[SerializeField] GameObject m_oPlusButton			= null;
	[SerializeField] GameObject m_oMinusButton			= null;
	[SerializeField] sGUILabel m_oQuantityLabel			= null;
	[SerializeField] sGUILabel m_oPriceLabel			= null;
	
	#endregion
	// Use this for initialization
	void Start () 
	{
		
		// Records the starting local transform of every advice object before anything is
		// reparented, so it has to run before the first show. Names already recorded are skipped.
		for (int i = 0; i < m_aoAdvicesInfo.Length; i++)
		{
			for (int iObj = 0; iObj < m_aoAdvicesInfo[i].m_aoAdviceObjects.Length; iObj++)
			{
				if (!m_dicAdviceObj.ContainsKey(m_aoAdvicesInfo[i].m_aoAdviceObjects[iObj].name))
				{
					AdviceObjTransform oObjTransform = new AdviceObjTransform();
					oObjTransform.m_v3AdviceObjLocalPos = m_aoAdvicesInfo[i].m_aoAdviceObjects[iObj].transform.localPosition;
					oObjTransform.m_v3AdviceObjLocalScale = m_aoAdvicesInfo[i].m_aoAdviceObjects[iObj].transform.localScale;
					oObjTransform.m_qAdviceObjLocalRot = m_aoAdvicesInfo[i].m_aoAdviceObjects[iObj].transform.localRotation;
					
					m_dicAdviceObj.Add(m_aoAdvicesInfo[i].m_aoAdviceObjects[iObj].name, oObjTransform);
				}
			}	
		}
		
		// Reads the Animation of each of the five backgrounds, so all of them have to be assigned.
		m_oAdviceBkgAnimMan = m_oAdviceBkg.animation;
		m_oAdviceFuelBkgAnimMan = m_oAdviceFuelBkg.animation;
		m_oAdviceNewBkgAnimMan = m_oAdviceNewBkg.animation;
		m_oAdvicePUBkgAnimMan = m_oAdvicePowerUpBkg.animation;
		m_oAdviceWikiBkgAnimMan = m_oAdviceWikiBkg.animation;
		// Only the main background's in clip length is cached; Update uses it as the collider
		// delay for every type.
		m_fAnimInLength = m_oAdviceBkgAnimMan.GetClip(m_ksInAnim).length;
		// Two separate timers, so that restarting or discarding the tower button chain does not
		// cancel the popup animation timer.
		m_oAnimTimer = gameObject.AddComponent<TimerUtils>();
		m_oTowButtonTimer = gameObject.AddComponent<TimerUtils>();
		
		m_oAdviceBase.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Runs once per show: only while a popup is selected, no animation is running and the in
		// animation has not yet started.
		if(!m_bAnimInStarted && !m_bAnim && m_iCurrentAdvice != -1)
		{
			if (m_iFrameCounter < m_kiFrameNum) // until starts the anim we give some frames to update
			{
				m_iFrameCounter++;
			}
			else
			{
				// Both flags are set before playing, so later frames skip this block and Show
				// calls are deferred until ActivateColliders clears m_bAnim.
				m_bAnim					= true;
				m_bAnimInStarted		= true;
				
				// A dedicated background is used only when it has an Animation and the type
				// matches; otherwise the main background is used. Colliders stay off during the in
				// animation so taps cannot reach the popup mid-transition.
				if (m_oAdviceFuelBkgAnimMan != null && 
				    m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.FUEL_STORE)
				{
					SetCollider(m_oAdviceFuelBkg, false);
					m_oAdviceBackButton.animation.Play(m_ksButtonInAnim);
					m_oAdviceFuelBkgAnimMan.Play(m_ksInAnim);
				}
				else if (m_oAdviceNewBkgAnimMan != null && 
						(m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.NEW_ENEMY || m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.NEW_TOWER))
				{
					SetCollider(m_oAdviceNewBkg, false);
					m_oAdviceNewBkgAnimMan.Play(m_ksInAnim);
				}
				else if (m_oAdviceWikiBkgAnimMan != null && 
						(m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.ENEMY_WIKI || m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.TOWER_WIKI))
				{
					SetCollider(m_oAdviceWikiBkg, false);
					m_oAdviceWikiBkgAnimMan.Play(m_ksInAnimWiki);
				}
				else if(m_oAdvicePUBkgAnimMan != null && m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.POWERUP)
				{
					SetCollider(m_oAdvicePowerUpBkg, false);
					m_oAdvicePUBkgAnimMan.Play(m_ksInAnimWikiPU);
				}
				else if (m_oAdviceBkgAnimMan != null)
				{
					SetCollider(m_oAdviceBkg, false);
					m_oAdviceBkgAnimMan.Play(m_ksInAnim);
				}
				
				// Timer length is the main background's in clip length, whichever background was
				// animated.
				m_oAnimTimer.Start(m_fAnimInLength, ActivateColliders);
			}
		}
	}
	
	/// <summary>
	/// Also true while the out animation plays, since the index is only cleared after it ends.
	/// </summary>
	public bool IsActive()
	{
		return m_iCurrentAdvice!=-1;
	}
	
	public bool IsAdviceOfType(AdviceType eType)
	{
		if (m_iCurrentAdvice!=-1)
			return m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == eType;
		
		return false;
	}
	
	/// <summary>
	/// Picks the background with the same type tests as Update, but without the Animation checks,
	/// and re-enables its colliders. It is also called by AfterAnimDiscardAdvice, so
	/// m_iCurrentAdvice has to still be valid then.
	/// </summary>
	void ActivateColliders()
	{
		
		if (m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.FUEL_STORE)
			SetCollider(m_oAdviceFuelBkg, true);
		else if (m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.NEW_ENEMY || m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.NEW_TOWER)
			SetCollider(m_oAdviceNewBkg, true);
		else if (m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.TOWER_WIKI || m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.ENEMY_WIKI)
			SetCollider(m_oAdviceWikiBkg, true);
		else if (m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.POWERUP)
			SetCollider(m_oAdvicePowerUpBkg, true);
		else
			SetCollider(m_oAdviceBkg, true);
		
		m_bAnim			= false;
	}
	
	/// <summary>
	/// Sets the given collider state on the object and on every descendant, depth first.
	/// </summary>
	void SetCollider(GameObject obj, bool bActive)
	{
		if (obj.collider!=null)
			obj.collider.enabled = bActive;
		
		if (obj.transform.childCount>0)
		{
			for (int i = 0; i < obj.transform.childCount; i++)
			{
				SetCollider(obj.transform.GetChild(i).gameObject, bActive);
			}
		}
	}
	
	/// <summary>
	/// Deactivates every advice object of every layout and moves it back under the base, so nothing
	/// from the previous popup stays under a background.
	/// </summary>
	void HideAllAdviceObject()
	{
		for (int i = 0; i < m_aoAdvicesInfo.Length; i++)
		{
			for (int iObj = 0; iObj < m_aoAdvicesInfo[i].m_aoAdviceObjects.Length; iObj++)
			{
				m_aoAdvicesInfo[i].m_aoAdviceObjects[iObj].SetActive(false);
				m_aoAdvicesInfo[i].m_aoAdviceObjects[iObj].transform.parent = m_oAdviceBase.transform;
			}
		}
	}
	
	void InternalShowAdvice(AdviceType eType)
	{
		// The show event fires before the layout is chosen, so handlers cannot yet query the new
		// type.
		if (OnAdviceShow != null) OnAdviceShow();
		
		Singleton<SoundManager>.Instance.PlaySoundOneShot(m_sndPopUpAppearSound);
		
		MessageUtils.ResetGUITouch();
		m_oAdviceBase.SetActive(true);
		// The wiki and power-up layouts do without the base's own renderer and collider.
		if (eType == AdviceType.TOWER_WIKI || eType == AdviceType.ENEMY_WIKI || eType == AdviceType.POWERUP)
		{
			m_oAdviceBase.renderer.enabled = false;
			m_oAdviceBase.collider.enabled = false;
		}
		else
		{
			m_oAdviceBase.renderer.enabled = true;
			m_oAdviceBase.collider.enabled = true;
		}
		
		// State is reset before the search; if no entry matches eType, m_iCurrentAdvice stays -1
		// and Update never animates.
		HideAllAdviceObject();
		m_iCurrentAdvice = -1;
		m_iFrameCounter		= 0;
		m_bAnim				= false;
		m_bAnimInStarted	= false;
		
		for (int j = 0; j < m_aoAdvicesInfo.Length; j++)
		{
			if (m_aoAdvicesInfo[j].m_eAdviceType == eType)
			{
				m_iCurrentAdvice = j;
				
				// Local transforms are restored while the objects are still under the base.
				// Assigning transform.parent keeps world position, so the restored values are
				// relative to the base and get converted into the background's space below.
				RestoreTransform();
				for (int i = 0; i < m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects.Length; i++)
				{
					// Every object in the layout is activated except the back button when
					// m_bAmazon is false.
					if (!m_bAmazon && m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].Equals(m_oAdviceBackButton))
					{
						m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].SetActive(false);
					}
					else
					{
						m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].SetActive(true);
					}
					
					// The back button stays under the base; every other object goes under the
					// background that Update will animate for this type.
					if (!m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].Equals(m_oAdviceBackButton))
					{
						if (eType == AdviceType.FUEL_STORE)
							m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].transform.parent = m_oAdviceFuelBkg.transform;
						else if (eType == AdviceType.NEW_ENEMY || eType == AdviceType.NEW_TOWER)
							m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].transform.parent = m_oAdviceNewBkg.transform;
						else if (eType == AdviceType.ENEMY_WIKI || eType == AdviceType.TOWER_WIKI)
							m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].transform.parent = m_oAdviceWikiBkg.transform;
						else if (eType == AdviceType.POWERUP)
							m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].transform.parent = m_oAdvicePowerUpBkg.transform;
						else
							m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].transform.parent = m_oAdviceBkg.transform;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reapplies the recorded local position, scale and rotation to the current layout's objects;
	/// objects whose name was not recorded are left as they are.
	/// </summary>
	void RestoreTransform()
	{
		for (int i = 0; i < m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects.Length; i++)
		{
			if(m_dicAdviceObj.ContainsKey(m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].name))
			{
				AdviceObjTransform oObjInfo = m_dicAdviceObj[m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].name];
				
				m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].transform.localPosition = oObjInfo.m_v3AdviceObjLocalPos;
				m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].transform.localScale = oObjInfo.m_v3AdviceObjLocalScale;
				m_aoAdvicesInfo[m_iCurrentAdvice].m_aoAdviceObjects[i].transform.localRotation = oObjInfo.m_qAdviceObjLocalRot;
			}
		}
	}
	
	/// <summary>
	/// Fills the enemy wiki fields. A damage value of -1 hides the number and shows the infinite
	/// damage image instead.
	/// </summary>
	void SetEnemyInfo(Wiki.EnemyWiki oNewEnemy)
	{
		m_oTypeLabel.text =  Language.Get(oNewEnemy.m_sEnemyType, GameManager.sk_sENEMIES_SHEET);
		m_oEnergyLabel.text = oNewEnemy.m_iEnemyEnergy.ToString();
		
		if (oNewEnemy.m_iEnemyDamage == -1)
		{
			m_oDamageLabel.text = string.Empty;
			m_oInfiniteDamage.gameObject.SetActive(true);
		}
		else
		{
			m_oInfiniteDamage.gameObject.SetActive(false);
			m_oDamageLabel.text = oNewEnemy.m_iEnemyDamage.ToString();
		}
		
        // Worked example: a barrier equal to half of Wiki.m_kfMaxDamageBarrier gives 0.5 * 0.5 =
        // 0.25 on x; speed uses the same formula with Wiki.m_kfMaxSpeed.
        m_oBarrier.transform.localScale = new Vector3(oNewEnemy.m_fEnemyBarrier / Wiki.m_kfMaxDamageBarrier * m_kMaxGaugeScale,1,1);
        m_oSpeed.transform.localScale = new Vector3(oNewEnemy.m_fEnemySpeed / Wiki.m_kfMaxSpeed * m_kMaxGaugeScale,1,1);
		
		// The layout's custom image needs a TPSprite on the same object; the frame index comes
		// straight from the enemy data.
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oCustomImage.gameObject.GetComponent<TPSprite>().showFrame(oNewEnemy.m_iEnemyImage);
		
		// Slot i shows suggestion i while the enemy has one; for example, 2 suggestions with 4
		// slots leaves slots 2 and 3 hidden.
		for (int i = 0; i < m_aoEnemySuggestTowers.Length; i++)
		{
			if (i<oNewEnemy.m_aiSuggestedTowersImageID.Length)
			{
				m_aoEnemySuggestTowers[i].gameObject.SetActive(true);
				m_aoEnemySuggestTowers[i].showFrame(oNewEnemy.m_aiSuggestedTowersImageID[i]);
			}
			else
			{
				m_aoEnemySuggestTowers[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The subtitle label shows the power-up's fuel cost as plain text.
	/// </summary>
	void SetPowerUpInfo(Wiki.PowerUpWiki oPU)
	{
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oCustomImage.gameObject.GetComponent<TPSprite>().showFrame(oPU.m_iPowerUpTexture);
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oSubTitleLabel.text = string.Empty + oPU.m_iPowerUpFuelCost;
	}

	/// <summary>
	/// Base stats come from TowerXMLManager by tower type: price from m_iCost, gauges from shoot
	/// frequency and defence distance, and damage from the first entry of m_afDamage.
	/// </summary>
	void SetTowerInfo(Wiki.TowerWiki oTower)
	{
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oCustomImage.gameObject.GetComponent<TPSprite>().showFrame(oTower.m_iObloTexture);
		
		m_oTowerPriceLabel.text = string.Empty + Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)oTower.m_eTowerType].m_iCost;
	
		m_oTowerFrequency.transform.localScale = new Vector3(Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)oTower.m_eTowerType].m_fShootFrequency / Wiki.m_kfMaxFrequency * m_kMaxGaugeScale,1,1);
		m_oTowerRadius.transform.localScale = new Vector3(Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)oTower.m_eTowerType].m_fDefenceDistance / Wiki.m_kfMaxRadius * m_kMaxGaugeScale, 1,1);
		
		m_oTowerDamage.text = string.Empty + Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)oTower.m_eTowerType].m_afDamage[0];
		
		// Bounded by both lengths, so extra buttons or extra scales are skipped.
		// UpdateOriginalExtend runs before the new uniform scale is set.
		for (int i = 0; i < m_oTowerUpgradeButtons.Length && i < oTower.m_afUpgradeImageScale.Length; i++)
		{
			m_oTowerUpgradeButtons[i].UpdateOriginalExtend();
			m_oTowerUpgradeButtons[i].transform.localScale = new Vector3(oTower.m_afUpgradeImageScale[i], oTower.m_afUpgradeImageScale[i], oTower.m_afUpgradeImageScale[i]);
		}
		
		// Frames are offsets from AvailableTexture: 0, then 2, 3 and 4. For example, 10 gives
		// frames 10, 12, 13 and 14.
		m_oTowerUpgradeButtons[0].showFrame(oTower.m_oButtonWikiData.AvailableTexture);
		m_oTowerUpgradeButtons[1].showFrame(oTower.m_oButtonWikiData.AvailableTexture + 2);
		m_oTowerUpgradeButtons[2].showFrame(oTower.m_oButtonWikiData.AvailableTexture + 3);
		m_oTowerUpgradeButtons[3].showFrame(oTower.m_oButtonWikiData.AvailableTexture + 4);

		// Selects button 0, the base tower, and starts its press animation chain.
		PlayTowerButtonAnimation(0);

		// Only x changes, so the sign keeps its height and depth.
		Vector3 pos = m_oSelectionSign.transform.position;
		pos.x = m_oTowerUpgradeButtons[0].transform.position.x;
		m_oSelectionSign.transform.position = pos;
		
		m_oTower = oTower;
	}

	/// <summary>
	/// Makes iButton the selected upgrade and plays Down, then Up, then Idle on its parent, chained
	/// through m_oTowButtonTimer.
	/// </summary>
	void PlayTowerButtonAnimation (int iButton)
	{
		
		m_iCurrentTowUpgrade = iButton;
				
		// Stops every button and resets its parent's scale to one, so a button interrupted
		// mid-clip does not keep a pressed size.
		for (int i = 0; i < m_oTowerUpgradeButtons.Length; i++)
		{
			m_oTowerUpgradeButtons[i].transform.parent.gameObject.animation.Stop();
			m_oTowerUpgradeButtons[i].transform.parent.localScale = Vector3.one;
		}
		
		Animation anim = m_oTowerUpgradeButtons[m_iCurrentTowUpgrade].transform.parent.gameObject.animation;
		anim.Play(m_ksTowButtonDown);
		
		// Discarding the old timer first keeps a chain started for an earlier button from playing
		// Up or Idle on the new one.
		m_oTowButtonTimer.Discard();
		m_oTowButtonTimer.Start(anim.GetClip(m_ksTowButtonDown).length, PlayTowerButtonUpAnim);

	}
	
	/// <summary>
	/// Timer callback after the Down clip; chains Idle after the Up clip's length.
	/// </summary>
	void PlayTowerButtonUpAnim ()
	{
		Animation anim = m_oTowerUpgradeButtons[m_iCurrentTowUpgrade].transform.parent.gameObject.animation;
		anim.Play(m_ksTowButtonUp);
		
		m_oTowButtonTimer.Start(anim.GetClip(m_ksTowButtonUp).length, PlayTowerButtonIdleAnim);
	}
	
	void PlayTowerButtonIdleAnim ()
	{
		Animation anim = m_oTowerUpgradeButtons[m_iCurrentTowUpgrade].transform.parent.gameObject.animation;
		anim.Play(m_ksTowButtonIdle);
	}
	
	/// <summary>
	/// Level 0 shows base stats; level n above 0 reads m_aoUpgrades[n - 1]. iTowerUpgrade also
	/// indexes m_oTowerUpgradeButtons, so it has to be below that array's length. The frequency
	/// gauge is not touched here.
	/// </summary>
	public void UpdateTowerInfo (int iTowerUpgrade)
	{
		if (iTowerUpgrade > 0)
		{
			m_oTowerPriceLabel.text = string.Empty + Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)m_oTower.m_eTowerType].m_aoUpgrades[iTowerUpgrade-1].m_iCost;
	
			m_oTowerRadius.transform.localScale = new Vector3(Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)m_oTower.m_eTowerType].m_aoUpgrades[iTowerUpgrade-1].m_fShootDistance / Wiki.m_kfMaxRadius * m_kMaxGaugeScale, 1,1);
		
			// Damage is base damage times the upgrade multiplier; for example, 10 with a
			// multiplier of 1.5 shows "15".
			m_oTowerDamage.text = string.Empty + (Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)m_oTower.m_eTowerType].m_afDamage[0] * Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)m_oTower.m_eTowerType].m_aoUpgrades[iTowerUpgrade-1].m_fDamageMultiplier);			
		}
		else
		{
			m_oTowerPriceLabel.text = string.Empty + Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)m_oTower.m_eTowerType].m_iCost;
	
			m_oTowerRadius.transform.localScale = new Vector3(Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)m_oTower.m_eTowerType].m_fDefenceDistance / Wiki.m_kfMaxRadius * m_kMaxGaugeScale, 1,1);
		
			m_oTowerDamage.text = string.Empty + Singleton<TowerXMLManager>.Instance.m_aoTowerInfo[(int)m_oTower.m_eTowerType].m_afDamage[0];
		}

		Vector3 pos = m_oSelectionSign.transform.position;
		pos.x = m_oTowerUpgradeButtons[iTowerUpgrade].transform.position.x;
		m_oSelectionSign.transform.position = pos;
		
		PlayTowerButtonAnimation (iTowerUpgrade);
	}
	
	/// <summary>
	/// The overloads chain from the defaults: 0.75 and 0.5 font sizes, then the current message
	/// label's cached line width. Each reads m_aoAdvicesInfo[m_iCurrentAdvice], so
	/// InternalShowAdvice has to run first.
	/// </summary>
	void SetTextAndCallback(string sTitle, string sMessage, AdviceEvent clbYesOk, AdviceEvent clbNoCancel)
	{
		SetTextAndCallback(sTitle, sMessage, clbYesOk, clbNoCancel, mc_fOriginalTitleFontSize, mc_fOriginalMessageFontSize);
	}
	
	void SetTextAndCallback(string sTitle, string sMessage, AdviceEvent clbYesOk, AdviceEvent clbNoCancel, float fTitleFontSize, float fMessageFontSize)
	{
		SetTextAndCallback(sTitle,sMessage,	clbYesOk, clbNoCancel, fTitleFontSize, fMessageFontSize, m_aoAdvicesInfo[m_iCurrentAdvice].m_oMessageLabel.CachedLineWidth);
	}
	
	void SetTextAndCallback(string sTitle, string sMessage, AdviceEvent clbYesOk, AdviceEvent clbNoCancel, float fTitleFontSize, float fMessageFontSize, int iLineWidth)
	{
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oTitleLabel.SetFontSize(fTitleFontSize);
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oMessageLabel.SetFontSize(fMessageFontSize);
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oMessageLabel.SetLineWidth(iLineWidth);
		
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oTitleLabel.text = sTitle;
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oMessageLabel.text = sMessage;
		
		// The first callback goes in the main slot. If that slot is still full, for example when
		// popup A with cb1 is replaced by popup B with cb2 before any press, cb2 goes in the
		// queued slot and replaces anything queued before. Pressing Yes then runs cb1 and promotes
		// cb2.
		if (clbYesOk!=null)
		{
			if (OnPositiveResponse==null)
			{
				OnPositiveResponse += clbYesOk;
			}
			else
			{
				OnOtherPositiveResponse = clbYesOk;
			}
		}
		if (clbNoCancel!=null)
		{
			if (OnNegativeResponse==null)
			{
				OnNegativeResponse += clbNoCancel;
			}
			else
			{
				OnOtherNegativeResponse = clbNoCancel;
			}
		}
			
	}
	
	/// <summary>
	/// Every Routine method polls once per frame until m_bAnim clears, then calls its public method
	/// again, which checks m_bAnim once more before showing.
	/// </summary>
	IEnumerator RoutineShowCongratulationAdvice(string sTitle, string sSubTitle, string sMessage, AdviceEvent clbYesOk, Texture oCustomTexture, float fTitleFontSize, float fMessageFontSize)
	{
		while(m_bAnim)
			yield return null;
		
		ShowCongratulationAdvice(sTitle, sSubTitle, sMessage, clbYesOk, oCustomTexture, fTitleFontSize, fMessageFontSize);
	}
	
	IEnumerator RoutineShowAdviceFuelStore(string sTitle, AdviceEvent clbYesOk, AdviceEvent clbNoCancel)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdviceFuelStore(sTitle, clbYesOk, clbNoCancel);
	}
	
	IEnumerator RoutineShowTowerStoreAdvice(string sTitle, int iPrice, string sMessage, AdviceEvent clbYesOk, AdviceEvent clbNoCancel, Texture oCustomTexture, float fTitleFontSize, float fMessageFontSize)
	{
		while(m_bAnim)
			yield return null;
		
		ShowTowerStoreAdvice(sTitle, iPrice, sMessage, clbYesOk, clbNoCancel, oCustomTexture, fTitleFontSize, fMessageFontSize);
	}
	
	IEnumerator RoutineShowAdviceYN(string sTitle, string sMessage, AdviceEvent clbYesOk, AdviceEvent clbNoCancel)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdviceYN(sTitle,sMessage,clbYesOk,clbNoCancel);
	}
	
	IEnumerator RoutineShowSetting(AdviceEvent clbYesOk, AdviceEvent clbNoCancel)
	{
		while(m_bAnim)
			yield return null;
		
		ShowSetting(clbYesOk,clbNoCancel);
	}
	
	IEnumerator RoutineShowAdviceConfirm(string sTitle, string sMessage, AdviceEvent clbYesOk)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdviceConfirm(sTitle,sMessage,clbYesOk);
	}
	
	IEnumerator RoutineShowAdviceCombo(string sTitle, string sMessage, AdviceEvent clbYesOk, Texture oImage)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdviceCombo(sTitle, sMessage, clbYesOk, oImage);
	}
	
	IEnumerator RoutineShowAdviceWait(string sTitle, string sMessage)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdviceWait(sTitle,sMessage);
	}
	
	IEnumerator RoutineShowAdvicePlusMinus (string sTitle, string sMessage, AdviceEventWithValue clbYesOk, AdviceEvent clbNoCancel, int iCurrentValue, int iMinValue, int iMaxValue,Texture oCustomTexture, int iPricePerUnit)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdvicePlusMinus(sTitle, sMessage, clbYesOk, clbNoCancel, iCurrentValue, iMinValue, iMaxValue,oCustomTexture, iPricePerUnit);
	}
	
	IEnumerator RoutineShowAdviceEnemy (Wiki.EnemyWiki oNewEnemy, AdviceEvent clbYesOk)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdviceEnemy(oNewEnemy, clbYesOk);
	}
	
	IEnumerator RoutineShowAdviceTower (Wiki.TowerWiki oTower, AdviceEvent clbYesOk, bool bLongDescription)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdviceTower(oTower, clbYesOk, bLongDescription);
	}
	
	IEnumerator RoutineShowPowerUp (Wiki.PowerUpWiki oPU, AdviceEvent clbYesOk)
	{
		while(m_bAnim)
			yield return null;
		
		ShowAdvicePowerUp(oPU, clbYesOk);
	}
	
	#region CLASS_CALL
	
	/// <summary>
	/// A congratulation popup registers only a positive callback; the subtitle and custom texture
	/// are set after the text.
	/// </summary>
	public void ShowCongratulationAdvice(string sTitle, string sSubTitle, string sMessage, AdviceEvent clbYesOk, Texture oCustomTexture, float fTitleFontSize, float fMessageFontSize)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowCongratulationAdvice(sTitle, sSubTitle, sMessage, clbYesOk, oCustomTexture, fTitleFontSize, fMessageFontSize));
			return;
		}
		
		InternalShowAdvice(AdviceType.CONGRATULATION);
		
		SetTextAndCallback(sTitle, sMessage, clbYesOk, null, fTitleFontSize, fMessageFontSize);
		
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oSubTitleLabel.text = sSubTitle;
		
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oCustomImage.BaseTexture = oCustomTexture;
	}
	
	/// <summary>
	/// The title labels are localized before the show. The popup type depends on the callback:
	/// non-null gives NEW_ENEMY on the new background, null gives ENEMY_WIKI on the wiki
	/// background.
	/// </summary>
	public void ShowAdviceEnemy (Wiki.EnemyWiki oNewEnemy, AdviceEvent clbYesOk)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowAdviceEnemy(oNewEnemy, clbYesOk));
			return;
		}
		
		m_oTypeTitleLabel.UpdateLocalizedText(m_ksEnemyType, GameManager.sk_sENEMIES_SHEET);
		m_oEnergyTitleLabel.UpdateLocalizedText(m_ksEnemyEnergy, GameManager.sk_sENEMIES_SHEET);
		m_oBarrierTitleLabel.UpdateLocalizedText(m_ksEnemyBarrier, GameManager.sk_sENEMIES_SHEET);
		m_oSpeedTitleLabel.UpdateLocalizedText(m_ksEnemySpeed, GameManager.sk_sENEMIES_SHEET);
		m_oDamageTitleLabel.UpdateLocalizedText(m_ksEnemyDamage, GameManager.sk_sENEMIES_SHEET);
		m_oSuggestedTowersLabel.UpdateLocalizedText(m_ksEnemySuggestedTowers, GameManager.sk_sENEMIES_SHEET);
		
		
		AdviceType eType = (clbYesOk!=null) ? AdviceType.NEW_ENEMY : AdviceType.ENEMY_WIKI;
		
		InternalShowAdvice(eType);
		
		
		// Font sizes and line width are looked up per localization key, so each language can size
		// the name and description separately.
		SetTextAndCallback(Language.Get(oNewEnemy.m_sEnemyName, GameManager.sk_sENEMIES_SHEET), Language.Get(oNewEnemy.m_sEnemyDescription, GameManager.sk_sENEMIES_SHEET), clbYesOk, null, 
						Language.GetFontSize(oNewEnemy.m_sEnemyName, GameManager.sk_sENEMIES_SHEET), 
						Language.GetFontSize(oNewEnemy.m_sEnemyDescription, GameManager.sk_sENEMIES_SHEET),
						Language.GetLineWidth(oNewEnemy.m_sEnemyDescription, GameManager.sk_sENEMIES_SHEET));
		
		SetEnemyInfo(oNewEnemy);
	}
	
	public void ShowAdviceTower (Wiki.TowerWiki oTower, AdviceEvent clbYesOk)
	{
		ShowAdviceTower(oTower, clbYesOk, false);
	}
	
	/// <summary>
	/// bLongDescription selects the long or the unlock description text, but the font size and line
	/// width still come from the m_sTowerDescription key.
	/// </summary>
	public void ShowAdviceTower (Wiki.TowerWiki oTower, AdviceEvent clbYesOk, bool bLongDescription)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowAdviceTower(oTower, clbYesOk, bLongDescription));
			return;
		}
		
		m_oTowerDamageTitleLabel.UpdateLocalizedText(m_ksTowerDamage, GameManager.sk_sTOWERS_SHEET);
		m_oTowerPriceTitleLabel.UpdateLocalizedText(m_ksTowerCost, GameManager.sk_sTOWERS_SHEET);
		m_oTowerFrequencyTitleLabel.UpdateLocalizedText(m_ksTowerFreq, GameManager.sk_sTOWERS_SHEET);
		m_oTowerRangeTitleLabel.UpdateLocalizedText(m_ksTowerRange, GameManager.sk_sTOWERS_SHEET);
		
		// A non-null callback gives NEW_TOWER; null gives TOWER_WIKI.
		AdviceType eType = (clbYesOk!=null) ? AdviceType.NEW_TOWER : AdviceType.TOWER_WIKI;
		
		InternalShowAdvice(eType);
		
		string sMessage = bLongDescription ? Singleton<TowerXMLManager>.Instance.GetLongDescription ((int)oTower.m_eTowerType) : Singleton<TowerXMLManager>.Instance.GetUnlockDescription((int)oTower.m_eTowerType);
		SetTextAndCallback(Singleton<TowerXMLManager>.Instance.GetName((int)oTower.m_eTowerType), sMessage, clbYesOk, null,
						  Language.GetFontSize(oTower.m_sTowerName, GameManager.sk_sTOWERS_SHEET),
						  Language.GetFontSize(oTower.m_sTowerDescription, GameManager.sk_sTOWERS_SHEET),
						  Language.GetLineWidth(oTower.m_sTowerDescription, GameManager.sk_sTOWERS_SHEET));
		
		SetTowerInfo(oTower);
	}
	
	public void ShowAdvicePowerUp (Wiki.PowerUpWiki oPU, AdviceEvent clbYesOk)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowPowerUp(oPU, clbYesOk));
			return;
		}
		
		m_oPUCostTitleLabel.UpdateLocalizedText(m_ksPUCost, GameManager.sk_sPU_SHEET);
		// The power-up count is read from PowerUpManager before the show.
		m_oPUNumLabel.text = string.Empty + Singleton<PowerUpManager>.Instance.GetPowerUpNumber((int)oPU.m_ePUType);
		
		InternalShowAdvice(AdviceType.POWERUP);
		
		SetTextAndCallback(Language.Get(oPU.m_sPowerUpName, GameManager.sk_sPU_SHEET), Language.Get(oPU.m_sPowerUpDescription, GameManager.sk_sPU_SHEET), clbYesOk, null, 
						Language.GetFontSize(oPU.m_sPowerUpName, GameManager.sk_sPU_SHEET), 
						Language.GetFontSize(oPU.m_sPowerUpDescription, GameManager.sk_sPU_SHEET),
						Language.GetLineWidth(oPU.m_sPowerUpDescription, GameManager.sk_sPU_SHEET));
		
		SetPowerUpInfo(oPU);
	}
	
	public void ShowAdviceFuelStore(string sTitle, AdviceEvent clbYesOk, AdviceEvent clbNoCancel)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowAdviceFuelStore(sTitle, clbYesOk, clbNoCancel));
			return;
		}
		
		// The pack names are localized on each show, so a language change shows up the next time
		// the store opens.
		m_oStorePack0Label.UpdateLocalizedText(m_ksStorePack0, GameManager.sk_sTUTADV_SHEET);
		m_oStorePack1Label.UpdateLocalizedText(m_ksStorePack1, GameManager.sk_sTUTADV_SHEET);
		m_oStorePack2Label.UpdateLocalizedText(m_ksStorePack2, GameManager.sk_sTUTADV_SHEET);
		
		InternalShowAdvice(AdviceType.FUEL_STORE);
		
		// The fuel store shows a title only; the message is set empty.
		SetTextAndCallback(sTitle, string.Empty, clbYesOk, clbNoCancel);
	}
	
	public void ShowTowerStoreAdvice(string sTitle, int iPrice, string sMessage, AdviceEvent clbYesOk, AdviceEvent clbNoCancel, Texture oCustomTexture, float fTitleFontSize, float fMessageFontSize)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowTowerStoreAdvice(sTitle, iPrice, sMessage, clbYesOk, clbNoCancel, oCustomTexture, fTitleFontSize, fMessageFontSize));
			return;
		}
		
		InternalShowAdvice(AdviceType.TOWER_STORE);
	
		SetTextAndCallback(sTitle, sMessage, clbYesOk, clbNoCancel, fTitleFontSize, fMessageFontSize);
		
		// The price label is shared with the plus-minus layout.
		m_oPriceLabel.text = string.Empty + iPrice;
		
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oCustomImage.BaseTexture = oCustomTexture;
	}
	
	public void ShowAdviceYN(string sTitle, string sMessage, AdviceEvent clbYesOk, AdviceEvent clbNoCancel)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowAdviceYN(sTitle, sMessage, clbYesOk, clbNoCancel));
			return;
		}
		
		InternalShowAdvice(AdviceType.YES_NO);
		
		SetTextAndCallback(sTitle, sMessage, clbYesOk, clbNoCancel);
	}
	
	public void ShowSetting(AdviceEvent clbYesOk, AdviceEvent clbNoCancel)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowSetting(clbYesOk, clbNoCancel));
			return;
		}
		
		InternalShowAdvice(AdviceType.SETTING);
		
		// The settings popup sets no text and keeps only the callbacks.
		SetTextAndCallback(string.Empty, string.Empty, clbYesOk, clbNoCancel);
	}
	
	public void ShowAdviceConfirm(string sTitle, string sMessage, AdviceEvent clbYesOk)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowAdviceConfirm(sTitle, sMessage, clbYesOk));
			return;
		}
		
		InternalShowAdvice(AdviceType.CONFIRM);
		
		SetTextAndCallback(sTitle,sMessage,	clbYesOk, null);
	}
	
	public void ShowAdviceCombo(string sTitle, string sMessage, AdviceEvent clbYesOk, Texture oImage)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowAdviceCombo(sTitle, sMessage, clbYesOk, oImage));
			return;
		}
		
		
		InternalShowAdvice(AdviceType.COMBO);
		
		SetTextAndCallback(sTitle, sMessage, clbYesOk, null);
		
		// The combo image object is activated explicitly before its texture is set.
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oCustomImage.gameObject.SetActive(true);
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oCustomImage.BaseTexture = oImage;
	}
	
	public void ShowAdviceWait(string sTitle, string sMessage)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowAdviceWait(sTitle, sMessage));
			return;
		}
		
		InternalShowAdvice(AdviceType.WAIT);
		
		// Registers no callbacks.
		SetTextAndCallback(sTitle, sMessage, null, null);
	}
	
	/// <summary>
	/// The positive callback goes through OnPositiveResponseWithValue and gets the chosen quantity;
	/// fonts are fixed at 0.55. For example, current value 3 and price 50 show "3x" and "150".
	/// </summary>
	public void ShowAdvicePlusMinus (string sTitle, string sMessage, AdviceEventWithValue clbYesOk, AdviceEvent clbNoCancel, int iCurrentValue, int iMinValue, int iMaxValue,Texture oCustomTexture, int iPricePerUnit)
	{
		if(m_bAnim)
		{
			StartCoroutine(RoutineShowAdvicePlusMinus(sTitle, sMessage, clbYesOk, clbNoCancel, iCurrentValue, iMinValue, iMaxValue, oCustomTexture, iPricePerUnit));
			return;
		}
		
		InternalShowAdvice(AdviceType.PLUS_MINUS);
		
		SetTextAndCallback(sTitle,sMessage,	null, clbNoCancel, 0.55f, 0.55f);
		
		OnPositiveResponseWithValue += clbYesOk;
		
		m_iPricePerUnit = iPricePerUnit;
		m_aoAdvicesInfo[m_iCurrentAdvice].m_oCustomImage.BaseTexture = oCustomTexture;
		m_oQuantityLabel.text = string.Empty + iCurrentValue + "x";
		m_oPriceLabel.text =  string.Empty + iCurrentValue * m_iPricePerUnit;
		m_iCurrentValue = iCurrentValue;
		m_iMinValue = iMinValue;
		m_iMaxValue = iMaxValue;
		
		// A button is hidden when the starting value is already at its limit.
		if (m_iCurrentValue >= m_iMaxValue)
			m_oPlusButton.SetActive(false);
		
		if (m_iCurrentValue <= m_iMinValue)
			m_oMinusButton.SetActive(false);
		
	}
	
	#endregion
	
	/// <summary>
	/// With no popup selected, this only logs. Otherwise it sets m_bAnim so new shows are deferred,
	/// disables the background's colliders, plays the out clip chosen by the same tests as Update,
	/// and times AfterAnimDiscardAdvice to that clip's length.
	/// </summary>
	public void DiscardAdvice()
	{
		if (m_iCurrentAdvice == -1)
		{
			Debug.Log("CurrentAdvice is -1");
			return;
		}
		Debug.Log("CurrentAdvice: "+m_iCurrentAdvice+" which is " +m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType);
		
		
		m_bAnim = true;
		
		if (m_oAdviceFuelBkgAnimMan != null && 
		    m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.FUEL_STORE)
		{
			SetCollider(m_oAdviceFuelBkg, false);
			// The back button's own out animation is played only for the fuel store, matching the
			// in animation in Update.
			m_oAdviceBackButton.animation.Play(m_ksButtonOutAnim);
			m_oAdviceFuelBkgAnimMan.Play(m_ksOutAnim);	
			
			m_oAnimTimer.Start(m_oAdviceFuelBkgAnimMan.GetClip(m_ksOutAnim).length, AfterAnimDiscardAdvice, true);
		}
		else if (m_oAdviceNewBkgAnimMan != null && (m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.NEW_ENEMY || m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.NEW_TOWER))
		{
			SetCollider(m_oAdviceNewBkg, false);
			m_oAdviceNewBkgAnimMan.Play(m_ksOutAnim);
			
			m_oAnimTimer.Start(m_oAdviceNewBkgAnimMan.GetClip(m_ksOutAnim).length, AfterAnimDiscardAdvice, true);
		}
		else if (m_oAdviceWikiBkgAnimMan != null && (m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.ENEMY_WIKI || m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.TOWER_WIKI))
		{
			SetCollider(m_oAdviceWikiBkg, false);
			m_oAdviceWikiBkgAnimMan.Play(m_ksOutAnimWiki);
			
			m_oAnimTimer.Start(m_oAdviceWikiBkgAnimMan.GetClip(m_ksOutAnimWiki).length, AfterAnimDiscardAdvice, true);
		}
		else if(m_oAdvicePUBkgAnimMan != null && m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType == AdviceType.POWERUP)
		{
			SetCollider(m_oAdvicePowerUpBkg, false);
			m_oAdvicePUBkgAnimMan.Play(m_ksOutAnimWikiPU);
			
			m_oAnimTimer.Start(m_oAdvicePUBkgAnimMan.GetClip(m_ksOutAnimWikiPU).length, AfterAnimDiscardAdvice, true);
		}
		else if (m_oAdviceBkgAnimMan != null)
		{
			SetCollider(m_oAdviceBkg, false);
			m_oAdviceBkgAnimMan.Play(m_ksOutAnim);
			
			m_oAnimTimer.Start(m_oAdviceBkgAnimMan.GetClip(m_ksOutAnim).length, AfterAnimDiscardAdvice, true);
		}
	}
	
	/// <summary>
	/// ActivateColliders runs before the index is cleared because it reads the current type, and it
	/// also clears m_bAnim so deferred shows can proceed. The hide event fires last.
	/// </summary>
	void AfterAnimDiscardAdvice()
	{
		ActivateColliders();
		
		MessageUtils.ResetGUITouch();
		m_oAdviceBase.SetActive(false);
		m_iCurrentAdvice = -1;
		
		if (OnAdviceHide != null) OnAdviceHide();
	}
	
	/// <summary>
	/// Returns COUNT when no popup is selected.
	/// </summary>
	public AdviceType GetAdviceType()
	{
		if (m_iCurrentAdvice!=-1)
			return m_aoAdvicesInfo[m_iCurrentAdvice].m_eAdviceType;
		else
			return AdviceType.COUNT;
	}
	
	void RestoreAdviceButtonsScale()
	{
		for (int i = 0; i < m_aoAdviceButtons.Length; i++)
			m_aoAdviceButtons[i].transform.localScale = Vector3.one;
	}
	
	#region BUTTON_CALLS
	/// <summary>
	/// DiscardAdvice runs first, so callbacks run while the out animation is starting and m_bAnim
	/// is true. A show called from a callback is therefore deferred; its callback lands in the main
	/// slot because that slot is cleared right after the call.
	/// </summary>
	public void YesOkConfirm_Pressed()
	{
		MessageUtils.ResetGUITouch();
		DiscardAdvice();
		if(OnPositiveResponse!=null)
		{
			OnPositiveResponse();
			OnPositiveResponse = null;
			
			// The queued positive callback is promoted to the main slot for the next press instead
			// of being run now.
			if (OnOtherPositiveResponse!=null)
			{
				OnPositiveResponse = OnOtherPositiveResponse;
				OnOtherPositiveResponse = null;
			}
		}
		
		// The value callback gets the current quantity and is cleared after one use.
		if(OnPositiveResponseWithValue!=null)
		{
			OnPositiveResponseWithValue(m_iCurrentValue);
			OnPositiveResponseWithValue = null;
		}
		
		// Both negative slots are cleared, so a later No press will not run callbacks registered
		// for this popup.
		OnOtherNegativeResponse = null;
		OnNegativeResponse = null;
		
		RestoreAdviceButtonsScale();
	}
	
	/// <summary>
	/// Mirrors YesOkConfirm_Pressed: it runs and clears the negative callback, promotes a queued
	/// one, and drops every positive and value callback.
	/// </summary>
	public void NoCancel_Pressed()
	{
		MessageUtils.ResetGUITouch();
		DiscardAdvice();
		if(OnNegativeResponse!=null)
		{
			OnNegativeResponse();
			OnNegativeResponse = null;
			
			if (OnOtherNegativeResponse!=null)
			{
				OnNegativeResponse = OnOtherNegativeResponse;
				OnOtherNegativeResponse = null;
			}
		}
		
		OnPositiveResponse = null;
		OnOtherPositiveResponse = null;
		
		OnPositiveResponseWithValue = null;
		
		RestoreAdviceButtonsScale();
	}
	
	/// <summary>
	/// Increments and clamps at the maximum, hiding plus when the limit is reached. For example,
	/// with min 1, max 3 and current 2, a press gives 3, hides plus and shows "3x". Minus is shown
	/// again because the value is now above the minimum.
	/// </summary>
	public void Plus_Pressed()
	{
		m_iCurrentValue++;
		
		if (m_iCurrentValue >= m_iMaxValue)
		{
			m_iCurrentValue = m_iMaxValue;
			m_oPlusButton.SetActive(false);
			RestoreAdviceButtonsScale();
		}
		else
		{
			m_oPlusButton.animation.Play(m_ksButtonUpAnim);
		}
		
		m_oQuantityLabel.text = "" + m_iCurrentValue + "x";
		m_oPriceLabel.text = string.Empty + m_iCurrentValue * m_iPricePerUnit;
		m_oMinusButton.SetActive(true);
	}
	
	/// <summary>
	/// Mirror of Plus_Pressed: clamps at the minimum, hides minus there and shows plus again.
	/// </summary>
	public void Minus_Pressed()
	{
		m_iCurrentValue--;
		
		if (m_iCurrentValue <= m_iMinValue)
		{
			m_iCurrentValue = m_iMinValue;
			m_oMinusButton.SetActive(false);
			RestoreAdviceButtonsScale();
		}
		else
		{
			m_oMinusButton.animation.Play(m_ksButtonUpAnim);
		}
		
		m_oQuantityLabel.text = "" + m_iCurrentValue + "x";
		m_oPriceLabel.text = string.Empty + m_iCurrentValue * m_iPricePerUnit;
		m_oPlusButton.SetActive(true);
	}
	#endregion		// BUTTON_CALLS
	
	/// <summary>
	/// Reads the main background's out clip length, whichever popup type is showing.
	/// </summary>
	public float GetAdviceAnimOutLength()
	{
		return m_oAdviceBkgAnimMan.GetClip(m_ksOutAnim).length;
	}
}
