/*
 * Tracks the player's in-match money and shows it on either a DF label or an sGUI label, depending
 * on DFSGUISettings.UsingDF. The match-start event resets money to the level's starting amount.
 * Earning money plays a two-stage scale bounce on the sGUI label, and buying a tower or upgrade
 * deducts its cost only when enough money is available. OnMoneyEarned fires after every earn and
 * every successful purchase, so listeners can react to any change in the balance.
 */
using UnityEngine;
using System.Collections;

public class InMatchStore : MonoBehaviour 
{
	[SerializeField] private sGUILabel      m_oTotalMoneyLabel   = null;
    [SerializeField] private dfLabel        m_oTotalMoneyLabelDF = null;

    private int                             m_iTotalMoney;
    private Hashtable                       m_oBounceOutHT;
    private Hashtable                       m_oBounceInHT;
    [SerializeField] private float          m_fBounceScale;
	[SerializeField] private float          m_fBounceTime;
	
	public delegate void                    MoneyEarned();
	public event MoneyEarned                OnMoneyEarned;
    
	
	void OnEnable()
	{
		// The match-start hook is added only in the scene named "GameLevel". It is removed under
		// the same scene check, and only while GameManager still exists.
		if(Application.loadedLevelName.Equals("GameLevel"))
			GameManager.Instance.OnMatchStarted += StartMatch;
	}

	void OnDisable()
	{
        if (GameManager.IsAvailable && Application.loadedLevelName.Equals("GameLevel"))
        {
            GameManager.Instance.OnMatchStarted -= StartMatch;
        }
	}

	/** Initialize. */
	void Start ()
	{
        // The tween tables are built once here and reused on every bounce. The outward tween's
        // oncomplete calls BounceIn, so one EarnMoney produces a scale 1 → m_fBounceScale → 1
        // sequence lasting 2 × m_fBounceTime.
        m_oBounceOutHT = iTween.Hash("from", 1f, "to", m_fBounceScale, "time", m_fBounceTime, "onupdate", "BounceUpdate", "onupdatetarget", gameObject, "oncomplete", "BounceIn", "oncompletetarget", gameObject);
        m_oBounceInHT = iTween.Hash("from", m_fBounceScale, "to", 1f, "time", m_fBounceTime, "onupdate", "BounceUpdate", "onupdatetarget", gameObject);
	}

	public void EarnMoney(int iMoney)
	{	
        // The bounce starts before the balance changes, and the event fires after it.
        iTween.ValueTo(gameObject, m_oBounceOutHT);
        Money += iMoney;
		if(OnMoneyEarned != null)
			OnMoneyEarned.Invoke();
	}

    private void BounceIn()
    {
        iTween.ValueTo(gameObject, m_oBounceInHT);
    }

    private void BounceUpdate(float fValue)
    {
        // Only the sGUI label is scaled, so no bounce is visible in DF mode.
        if (!DFSGUISettings.UsingDF)
            m_oTotalMoneyLabel.transform.localScale = new Vector3(fValue, fValue, fValue);
    }
	
	private void StartMatch()
	{
		// Goes through the Money setter, so the label shows the level's starting amount.
		Money = LevelsManager.Instance.GetLevelInitialMoney();
	}

	public bool CanBuyTower(int iTowerType)
	{
		return (Money >= TowerManager.Instance.GetCreationTowerCost(iTowerType));
	}
	
	public bool CanBuyUpgrade(int iUpgradeCost)
	{
		// In level 0 the tutorial can block upgrades even when enough money is available.
		if(LevelsManager.Instance.GetCurrentLevel() == 0 && InGameTutorial.Instance.CanUpgrade == false)
			return false;
	
		return (Money >= iUpgradeCost);
	}

	public bool BuyTower(int iTowerType)
	{
		// Unlike CanBuyUpgrade, no tutorial check is made; only the cost is compared.
		if(Money >= TowerManager.Instance.GetCreationTowerCost(iTowerType))
		{
			Money -= TowerManager.Instance.GetCreationTowerCost(iTowerType);
			// The event fires on spending as well as earning, so listeners can refresh anything
			// that depends on the balance.
			if(OnMoneyEarned != null) OnMoneyEarned();
            return true;
		}
        return false;
    }

    public bool BuyTowerUpgrade(int iUpgradeCost)
	{
		if(Money >= iUpgradeCost)
		{
			Money -= iUpgradeCost;
			if(OnMoneyEarned != null) OnMoneyEarned();
			return true;
		}
        return false;
    }

    public int Money
    {
        set
        {
            // Assigning the current value changes nothing and skips the label update.
            if (value != m_iTotalMoney)
            {
                m_iTotalMoney = value;
				if(DFSGUISettings.UsingDF)
                	m_oTotalMoneyLabelDF.Text = "" + m_iTotalMoney;
				else
					m_oTotalMoneyLabel.text = "" + m_iTotalMoney;
            }
        }
        get 
		{
            return m_iTotalMoney;
        }
    }
}
