/*
 * Manages the premium "Fuel" currency and the in-app purchase flow that sells it in packs. Fuel is
 * held in m_iFuel and mirrored in the Unibiller balance: InitFuel loads it once billing is ready,
 * AddFuel and SubtractFuel change both copies, and UpdateFuelLabel shows it. Opening the store
 * runs ShowFuelStore, then a product-list request with a wait advice and a timeout, then
 * UpdateFuelPrice, then ShowFuelStoreAdvice. The flags m_bProductAdviceShowRequested,
 * m_bStoreAdviceShowed and m_bPurchasing record where that flow stands. A purchase subscribes to
 * the IAP callbacks; each outcome unsubscribes and shows a confirm advice, and dismissing that
 * advice clears the flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LantaRa;

public class MainStore : MonoBehaviour 
{

	/// <summary>
	/// Each entry holds one pack's configured quantity and its labels. The product id and name are
	/// filled in by UpdateFuelPrice once the product list arrives.
	/// </summary>
	[System.Serializable] public class FuelPack
	{
		public int m_iFuelQuantity;
		public sGUILabel m_oQuantityLabel;
		public dfLabel m_oQuantityLabelDF;
		public sGUILabel m_oPriceLabel;
		public dfLabel m_oPriceLabelDF;
		[HideInInspector] public string m_sProductIdentifier;
		[HideInInspector] public string m_sProductName;
	}

	public enum eFuelPack
	{
		SMALL_PACK = 0,
		MID_PACK,
		BIG_PACK,
		COUNT,
	}
	
	/// <summary>
	/// Number of frames the GUI stays invisible after Show before the in-animation plays.
	/// </summary>
	private const uint              m_kiFrameNum              = 2;
	private const string            m_ksButtonIn              = "GUI_Button_In";
	private const string            m_ksButtonOut             = "GUI_Button_Out";
	private const float             m_kfMinDelay              = 0.3f;
	private const float             m_kfMaxDelay              = 0.5f;
	private const float 			m_kfInOutAnimLength 	  = 0.6f;
	//Unibill
	private const string            m_ksFirstTime             = "FirstTime";
	private const string            m_ksFuel                  = "Fuel";
	
	//GUI
	[SerializeField] private GameObject              m_oFuelGUI;
	[SerializeField] private Wiki                    m_oWiki;
	[SerializeField] private GameObject              m_oFuelAnim;
	[SerializeField] private GameObject              m_oFuelButton;
	[SerializeField] private sGUILabel               m_oFuelLabel;
    [SerializeField] private dfLabel                    m_oFuelDF;
  	[SerializeField] private int                     m_iInitialFuel;
	[SerializeField] private AdviceManager 			 m_oAdvice;
	[SerializeField] private FuelPack[]			 	 m_aoFuelPack;
	[SerializeField] private LevelsMenu				 m_oLevelsMenu;

	/// <summary>
	/// These values are indexed by the selected pack and sent only as analytics data with purchase
	/// events and revenue.
	/// </summary>
	private double[]			 m_adFuelPackPrice		   = new double[]{ 299d, 799d, 1499d, 99d, 99d};
	
	private uint                     m_iFrameCounter           = 0;
	private bool                     m_bShowStarted            = false;

    private float                    m_fMinTimeConnectionAdvice = 1.5f;
    private bool                     m_bProductListReceived     = false;
    private bool                     m_bProductAdviceShowRequested = false;
    
	private bool                     m_bStoreAdviceShowed      = false;
	private bool                     m_bPurchasing             = false;
	private bool                     m_bHasJustPurchased		   = false;
	private int						 m_iSelectedFuelPack 	   = 0;
	
    private TimerUtils               m_oTimer                  = null;
	
	private int                      m_iFuel                   = 0;
	
	
	//Unibill services
	//Awake  
	private void Awake()
	{
		// The timer is reused for the product-request timeout, the minimum wait-advice time and
		// the delayed purchase-error advice.
		m_oTimer = gameObject.AddComponent<TimerUtils>();
        Initialize();
		Deactivate();
		UpdateFuelLabel();
	}

    private void Update()
	{
		//we need two frames before starting animation
		if(m_bShowStarted)
		{			
			// The counter starts at 0 in Show and is bumped on two frames, so the renderers come
			// back and the animation starts on the third Update.
			if(m_iFrameCounter < m_kiFrameNum)
				m_iFrameCounter++;
			else
			{
				SetMeshRenderer(m_oFuelGUI, true);
				m_bShowStarted = false;
				m_oFuelAnim.animation.Play(m_ksButtonIn);
				// Colliders come back only once the in-animation's length has passed, so the
				// buttons can't be pressed mid-animation.
				StartCoroutine(Wait(m_kfInOutAnimLength, Activate));
			}
		}
	}

	private void OnEnable()
	{
        // Prices are refreshed on every product-list delivery. The handler is removed only when
        // the application quits, not on disable.
        Singleton<IAPManager>.Instance.OnProductListReceived += UpdateFuelPrice;
	}
    
	private void OnApplicationQuit()
	{
        if (Singleton<IAPManager>.IsAvailable)
        {
            Singleton<IAPManager>.Instance.OnProductListReceived -= UpdateFuelPrice;
        }
    }


	public void Show()
	{
		m_bStoreAdviceShowed = false;
		if(DFSGUISettings.UsingDF == true)
		{
			m_oFuelDF.gameObject.SetActive(true);			
		}
		else
		{
			// The GUI is activated with colliders off and renderers hidden, and Update reveals it
			// after the frame delay.
			ColliderUtils.SetCollider(m_oFuelGUI, false, true);
			m_oFuelGUI.SetActive(true);
			m_bShowStarted = true;
			m_iFrameCounter = 0;
			SetMeshRenderer(m_oFuelGUI, false);
		}
	}

	public void Hide()
	{
		if(DFSGUISettings.UsingDF == true)
		{
			m_oFuelDF.gameObject.SetActive(false);
		}
		else
		{
			ColliderUtils.SetCollider(m_oFuelGUI, false, true);
			m_bShowStarted = false;
			m_oFuelAnim.animation.Play(m_ksButtonOut); 
			// The object is deactivated only after the out clip's own length, so the animation
			// finishes first.
			StartCoroutine(Wait(m_oFuelAnim.animation.GetClip(m_ksButtonOut).length, Deactivate));
		}
		m_bStoreAdviceShowed = false;
	}
	
	/// <summary>
	/// Walks the whole hierarchy depth-first, setting every renderer it finds.
	/// </summary>
	private void SetMeshRenderer(GameObject obj, bool bActive)
	{
		//if there is a mesh renderer set the active property
		if(obj.renderer != null)
		{
			obj.renderer.enabled = bActive;
		}
		
		//if there are children do recursive
		if(obj.transform.childCount > 0)
		{
			for(int i = 0; i < obj.transform.childCount; i++)
				SetMeshRenderer(obj.transform.GetChild(i).gameObject, bActive);
		}
	}
	
	public bool IsActive()
	{
		// Stays true while a product-list request is pending, not only while the store advice is
		// visible.
		return m_bStoreAdviceShowed || m_bProductAdviceShowRequested;
	}

	public bool IsButtonActive()
	{
		return m_oFuelButton.activeInHierarchy;
	}

	//Utilities
	private IEnumerator Wait(float fTime, System.Action OnAfterWait)
	{   
		yield return new WaitForSeconds(fTime);
	    OnAfterWait();
	}
	
	private void Activate()
	{		
		ColliderUtils.SetCollider(m_oFuelGUI, true, true);
	}
	
	private void Deactivate()
	{
		// Colliders are switched back on before deactivation, although Show switches them off
		// again on the next open.
		ColliderUtils.SetCollider(m_oFuelGUI, true, true);
		m_oFuelGUI.SetActive(false);
	}
	
	
	// Store
	public void DiscardStore()
	{
		
		// Cancelling the timer here stops a pending request timeout or a delayed advice from
		// firing after the store is closed.
		m_oTimer.Discard();
		m_bProductAdviceShowRequested = false;
		m_bPurchasing = false;
		m_bStoreAdviceShowed = false;
		//Discard advice
		m_oAdvice.DiscardAdvice();
		
		MessageUtils.ResetGUITouch();
		// Ends by restoring or resetting the wiki selection in the same way a dismissed advice
		// does.
		StoreAdviceConfirm();
	}
	
	public void ShowFuelStore()
	{
		m_oFuelButton.animation.Play("GUI_Button_Up");
		
		// Opening is refused while the store advice is already up, or while another advice is
		// active that is not one of the five listed types.
		if(m_bStoreAdviceShowed || 
		  (m_oAdvice.IsActive() && 
			 !m_oAdvice.IsAdviceOfType(AdviceManager.AdviceType.PLUS_MINUS) &&
			 !m_oAdvice.IsAdviceOfType(AdviceManager.AdviceType.TOWER_STORE) &&
			 !m_oAdvice.IsAdviceOfType(AdviceManager.AdviceType.POWERUP) &&
			 !m_oAdvice.IsAdviceOfType(AdviceManager.AdviceType.TOWER_WIKI) &&
			 !m_oAdvice.IsAdviceOfType(AdviceManager.AdviceType.ENEMY_WIKI)))
			return;
        
        //Save previous selected
        if (m_oWiki != null)
			m_oWiki.SavePreviousSelected();
        //reset also the PushMeDown from the gui
        MessageUtils.ResetGUITouch();
        //If not connected to internet discard store and show advice
        //If not request list of products
        if (Application.internetReachability == NetworkReachability.NotReachable &&  !m_bProductAdviceShowRequested)
        {
            // Offline with no request pending: the no-internet advice is shown instead. Offline
            // with a request already pending falls into the next branch, which then does nothing.
            m_oAdvice.DiscardAdvice();
            m_oAdvice.ShowAdviceConfirm(Language.Get("ADV_OPS", GameManager.sk_sTUTADV_SHEET),Language.Get("ADV_NO_INTERNET",GameManager.sk_sTUTADV_SHEET), StoreAdviceConfirm);

        }
        else if (!m_bProductListReceived && !Application.isEditor)
        {
            // Only the first press starts a request, so repeated taps while waiting don't restart
            // the timer or request the list again.
            if (!m_bProductAdviceShowRequested)
            {
				m_bProductAdviceShowRequested = true;
				
				//Discard advice
				m_oAdvice.DiscardAdvice();
				
				//Show the wait advice
				m_oAdvice.ShowAdviceWait(Language.Get("ADV_REQUESTING_TITLE", GameManager.sk_sTUTADV_SHEET),Language.Get("ADV_REQUESTING",GameManager.sk_sTUTADV_SHEET));
				
				// If no usable list arrives within 10 seconds, DiscardStoreRequest replaces the
				// wait advice with a store-unavailable message.
				m_oTimer.Start(10.0f, DiscardStoreRequest);
				
	            Singleton<IAPManager>.Instance.GetProductList();
			}
        }
        else
        {
			// Reached once the list has been received, or always in the editor, where no list is
			// needed.
			m_bProductAdviceShowRequested = false;
            ShowFuelStoreAdvice();
        }

     }   

    private void StoreAdviceConfirm()
	{
		// If neither the power-up store nor the tower store was mid-purchase, the wiki's earlier
		// selection and its advice come back; otherwise the selection is cleared.
		if(!Singleton<StoreManager>.Instance.m_oPowerUpStore.CheckIfIWasBuyingPowerUp() && !Singleton<StoreManager>.Instance.m_oTowerStore.CheckIfIWasBuyingTower())
		{
			if(m_oWiki != null)
			{
                m_oWiki.RestorePreviousSelected();
                m_oWiki.ShowSelectedAdvice();
			}
		}
		else
		{
			if(m_oWiki != null)
				m_oWiki.ResetSelectedItem();
		}
    }
    
	public void DiscardStoreRequest()
	{
		//Restore
		m_bProductAdviceShowRequested = false;
        m_bPurchasing = false;
		m_bStoreAdviceShowed = false;
        MessageUtils.ResetGUITouch();
		//Discard advice
		m_oAdvice.DiscardAdvice();		
		// Used both on the 10-second timeout and when the product list is incomplete.
		m_oAdvice.ShowAdviceConfirm(Language.Get("ADV_OPS", GameManager.sk_sTUTADV_SHEET),Language.Get("ADV_STORE_NO_AV",GameManager.sk_sTUTADV_SHEET), StoreAdviceConfirm);
	}
	
	private void ShowFuelStoreAdvice()
	{
		MessageUtils.ResetGUITouch();
		m_bHasJustPurchased = false;
        // From here IsActive and the guard in ShowFuelStore treat the store as open.
        m_bStoreAdviceShowed = true;
		m_bProductAdviceShowRequested = false;
		
        m_oAdvice.DiscardAdvice();
		//Show advice that informs opf store
		m_oAdvice.ShowAdviceFuelStore(Language.Get("ADV_MORE_BEANS", GameManager.sk_sTUTADV_SHEET), null, null);

		Adjust.trackEvent("ADJUST_STORE_OPENED_TOKEN");
    }

    private void UpdateFuelPrice(PurchasableItem[] aoItem)
    {
		// Counts how many received products matched a configured pack.
		int iCorrectItems = 0;
		for (int i = 0; i < aoItem.Length; i++)
		{
			// SKUs that map to no pack (-1) or to an index beyond m_aoFuelPack are skipped.
			int iFuelPackType = Singleton<IAPManager>.Instance.GetFuelPackTypeWithSku(aoItem[i].Id);
			if (iFuelPackType != -1 && iFuelPackType < m_aoFuelPack.Length)
			{
				m_aoFuelPack[iFuelPackType].m_oPriceLabel.text      = aoItem[i].localizedPriceString;
				m_aoFuelPack[iFuelPackType].m_sProductIdentifier    = aoItem[i].Id;
				m_aoFuelPack[iFuelPackType].m_oQuantityLabel.text   = m_aoFuelPack[iFuelPackType].m_iFuelQuantity.ToString();
				m_aoFuelPack[iFuelPackType].m_sProductName			= aoItem[i].name;
				iCorrectItems++;
			}
		}
        
		// Exactly three matched products are required. On any other count the list is not marked
		// as received, so the next ShowFuelStore requests it again.
		if (iCorrectItems != 3)
		{
			Debug.LogError("The fuel packs are not set corretly in the App store");
            if(m_bProductAdviceShowRequested == true)
                DiscardStoreRequest();

            if(m_oTimer != null)
                m_oTimer.Discard();

			return;
		}
		
		// Keeps the wait advice up for at least m_fMinTimeConnectionAdvice. For example, if the
		// list arrives at 0.4 s, the timer is restarted for 1.5 - 0.4 = 1.1 s before the store is
		// shown.
		if (m_bProductAdviceShowRequested == true)
		{
			float fActTime = m_oTimer.GetActualTime();
			if (fActTime > m_fMinTimeConnectionAdvice)
			{
				m_oTimer.Discard();
				ShowFuelStoreAdvice();
				m_bProductAdviceShowRequested = false;
			}
			else
			{
				if(m_oTimer != null)
				{
					m_oTimer.Discard();
					m_oTimer.Start(m_fMinTimeConnectionAdvice - fActTime, ShowFuelStoreAdvice);
				}
			}
		}
		
		// Later ShowFuelStore calls skip the request and go straight to the store advice.
		m_bProductListReceived = true;
    }
	
	public void BuyFuelPackPressed(int iPack)
	{
		MessageUtils.ResetGUITouch();
		//Check if it's purchasing another pack
		if (m_bPurchasing == false)
        {	
			// m_bPurchasing blocks further presses until a confirm advice runs ResetValues.
			m_bHasJustPurchased = true;
            m_bPurchasing             = true;
			m_iSelectedFuelPack		  = iPack;
			
            if (!Application.isEditor)
            {
				//register to callbacks
                MessageUtils.ResetGUITouch();
                // The handlers are added on every purchase and removed by
                // DeleteCallBackRegistration in each outcome, so they don't pile up across
                // purchases.
                Singleton<IAPManager>.Instance.OnPurchaseSuccess += PurchaseFuelSuccess;
				Singleton<IAPManager>.Instance.OnPurchaseCancel  += PurchaseFuelCancel;
				Singleton<IAPManager>.Instance.OnPurchaseFailed  += PurchaseFuelFailed;
				Singleton<IAPManager>.Instance.PurchaseProduct(m_aoFuelPack[iPack].m_sProductIdentifier);
				
				//Adjust: pack price
				Dictionary<string, string> oExtraInfo = new Dictionary<string, string>();
				
				// The pack index also selects the analytics price from m_adFuelPackPrice.
				oExtraInfo.Add("PACK_PRICE", "" + m_adFuelPackPrice[m_iSelectedFuelPack]);
				Adjust.trackEvent("ADJUST_PURCHASE_STARTED_TOKEN", oExtraInfo);
            }
            else
            {
                // In the editor the purchase counts as a success at once, with no store call and a
                // null event.
                PurchaseFuelSuccess(null);
            }
        }
	}

    private void PurchaseFuelSuccess(PurchaseEvent oItem)
    {
        // Relies on m_iSelectedFuelPack set in BuyFuelPackPressed to know which pack was bought.
        MessageUtils.ResetGUITouch();
            
		//Add amount of fuel
		m_iFuel += m_aoFuelPack[m_iSelectedFuelPack].m_iFuelQuantity;
       	DeleteCallBackRegistration(); 
	    m_oAdvice.DiscardAdvice();
		
		string sText = Language.Get("ADV_PURCHASED_COINPACK", GameManager.sk_sTUTADV_SHEET);
		// "[1]" in the localized message is replaced with the pack's localized product name.
		sText = sText.Replace("[1]", Language.Get(m_aoFuelPack[m_iSelectedFuelPack].m_sProductName, GameManager.sk_sTUTADV_SHEET));
        m_oAdvice.ShowAdviceConfirm(Language.Get("ADV_CONGRATULATION", GameManager.sk_sTUTADV_SHEET),sText , FuelAdviceConfirm);

		//Adjust
		Dictionary<string, string> oExtraInfo = new Dictionary<string, string>();
		
		oExtraInfo.Add("ID", "" + m_aoFuelPack[m_iSelectedFuelPack].m_sProductIdentifier);
		oExtraInfo.Add("Quantity", "" + m_aoFuelPack[m_iSelectedFuelPack].m_iFuelQuantity);
		
		// Reports revenue using the analytics price of the selected pack.
		Adjust.trackRevenue( m_adFuelPackPrice[m_iSelectedFuelPack], "ADJUST_REVENUE_TOKEN");

        UpdateFuelLabel();
    }

    private void PurchaseFuelCancel(PurchasableItem oItem)
    {
        Debug.Log("In MainStorePurchaseFuelCancel");
        MessageUtils.ResetGUITouch();
        DeleteCallBackRegistration();
       	// The error advice is shown after 0.2 s instead of immediately.
       	m_oTimer.Start(0.2f, ShowPurchaseError);
	}
	
    private void PurchaseFuelFailed(PurchasableItem oItem)
    {
        MessageUtils.ResetGUITouch();
        DeleteCallBackRegistration();
        m_oTimer.Start(0.2f, ShowPurchaseError);
		
		//Adjust
		Dictionary<string, string> oExtraInfo = new Dictionary<string, string>();
		
		oExtraInfo.Add("PACK_PRICE", "" + m_adFuelPackPrice[m_iSelectedFuelPack]);
		Adjust.trackEvent("ADJUST_PURCHASE_FAILED_TOKEN", oExtraInfo);
    }
	
	private void ShowPurchaseError()
	{
        Debug.Log("ShowPurchaseError");
		m_oAdvice.DiscardAdvice();
		m_oAdvice.ShowAdviceConfirm(Language.Get("ADV_OPS", GameManager.sk_sTUTADV_SHEET),Language.Get("ADV_ERROR_PROCESS",GameManager.sk_sTUTADV_SHEET), FuelAdviceConfirm);
	}
	
    private void DeleteCallBackRegistration()
    {
        // Removes all three handlers whichever outcome arrived, so a later purchase doesn't
        // trigger stale handlers.
        Singleton<IAPManager>.Instance.OnPurchaseSuccess -= PurchaseFuelSuccess;
        Singleton<IAPManager>.Instance.OnPurchaseCancel -= PurchaseFuelCancel;
        Singleton<IAPManager>.Instance.OnPurchaseFailed -= PurchaseFuelFailed;
    }
	
	private void ResetValues()
	{
        m_bPurchasing           = false;
        m_bStoreAdviceShowed    = false;
		
		if(m_oLevelsMenu != null)
		{
			// Level buttons are briefly disabled after the advice closes.
			m_oLevelsMenu.DisableButtonsForWhile();
		}
	}
	
	private void FuelAdviceConfirm()
	{
		ResetValues();
		StoreAdviceConfirm();		
	}
    
	private void FuelErrorAdviceConfirm()
	{
		ResetValues();
		
		// Only while paused: the main store is hidden, and once the advice's out-animation has
		// played, the game returns to tactical pause or to the match, whichever state it was in.
		if(GameManager.Instance.IsPaused())
		{		
			Singleton<StoreManager>.Instance.m_oMainStore.Hide();
			if(GameManager.Instance.IsInTacticalPause())
				StartCoroutine(Wait(m_oAdvice.GetAdviceAnimOutLength(), GameManager.Instance.ForceTacticalPause));
			else
				StartCoroutine(Wait(m_oAdvice.GetAdviceAnimOutLength(), GameManager.Instance.Match));
			
			//restore Touch
			Singleton<CirclesManager>.Instance.RestoreTouch();
		}
	}
	
	public void AddFuel(int iFuel)
	{
		// Zero amounts are ignored. Any other amount changes both the Unibiller balance and the
		// local counter, then refreshes the label.
		if(iFuel != 0)
		{
			Unibiller.CreditBalance(m_ksFuel, iFuel);
			m_iFuel += iFuel;
			UpdateFuelLabel();
		}
	}
	
	public void SubtractFuel(int iFuel)
	{
		if(iFuel != 0)
		{
			Unibiller.DebitBalance(m_ksFuel, iFuel);
			m_iFuel -= iFuel;
			UpdateFuelLabel();
		}
	}
	
	public bool CanBuyWithFuel(int iPrice)
	{
		return (Fuel >= iPrice);
	}
	
	public bool HasJustPurchased()
	{
		return m_bHasJustPurchased;
	}
	
	public int Fuel
	{
		get	{return m_iFuel;}
	}
	
	private void AdviceFuelConfirm(){}
	
	private void UpdateFuelLabel()
	{
        if (DFSGUISettings.UsingDF)
        {
            m_oFuelDF.Text = "" + m_iFuel;
        }
        else
        {
			// In the sGUI path the local counter is reloaded from the Unibiller balance, replacing
			// any value set directly on m_iFuel. The DF path shows m_iFuel as it is.
			m_iFuel = (int)Unibiller.GetCurrencyBalance(m_ksFuel);
            m_oFuelLabel.text = "" + m_iFuel;
        }
	}
	
	void Initialize()
	{
        Unibiller.onBillerReady += InitFuel;
        Singleton<IAPManager>.Instance.Init();
    }
	
	void InitFuel(UnibillState eState)
	{
		if(eState == UnibillState.SUCCESS)
		{
			// The PlayerPrefs flag ensures the initial fuel is credited only on the first
			// successful billing start. If billing does not succeed, m_iFuel is left unchanged.
			if(PlayerPrefs.GetInt(m_ksFirstTime, 0) == 0)
			{
				Unibiller.CreditBalance(m_ksFuel, m_iInitialFuel);
				PlayerPrefs.SetInt(m_ksFirstTime, 1);
				m_iFuel = (int)Unibiller.GetCurrencyBalance(m_ksFuel);
			}
			else
			{
				m_iFuel = (int)Unibiller.GetCurrencyBalance(m_ksFuel);
			}
			UpdateFuelLabel();
		}
	}

}
