using UnityEngine;
using LantaRa;

/// <summary>
/// The tutorial of the first level: the enemies wait while it leads the player, one card a step,
/// through building a tower on the slot it points at, upgrading it, turning a circle and building
/// a second tower; then the match goes on.
/// </summary>
public class InGameTutorial : Singleton<InGameTutorial>
{
	public enum eTutorialState
	{
		NONE,
		TOWER_CREATION,
		TOWER_UPGRADE,
		SPECIAL_ELEMENT,
		TOWER_SECOND_CREATION
	}

	private const string m_ksTitle = "TUT_TITLE";

	[SerializeField] private AdviceManager m_oAdvice = null;
	/// <summary>
	/// The slot the first tower goes on, and the pointer over it.
	/// </summary>
	[SerializeField] private Slot m_oTutorialSlot = null;
	[SerializeField] private GameObject m_oPointer = null;
	[SerializeField] private Circle[] m_aoCircles = null;

	private eTutorialState m_eState = eTutorialState.NONE;
	private bool m_bCanUpgrade;
	private bool m_bInterfaceActive;
	private bool m_bPaused;
	private Quaternion[] m_aoCircleRotations;

	public eTutorialState State
	{
		get { return m_eState; }
	}

	public bool CanUpgrade
	{
		get { return m_bCanUpgrade; }
	}

	public void StartTutorial()
	{
		m_bCanUpgrade = false;
		m_bPaused = false;
		Singleton<EnemyManager>.Instance.PauseForCircleRotation();
		GoToStep(eTutorialState.TOWER_CREATION);
	}

	public void Pause()
	{
		m_bPaused = true;
		m_oPointer.SetActive(false);
	}

	public void UnPause()
	{
		m_bPaused = false;
		m_oPointer.SetActive(m_eState == eTutorialState.TOWER_CREATION && !m_bInterfaceActive);
	}

	public bool IsTutorialInterfaceActive()
	{
		return m_bInterfaceActive;
	}

	/// <summary>
	/// Each step shows its card; the board waits for the player until the card is read.
	/// </summary>
	private void GoToStep(eTutorialState eState)
	{
		m_eState = eState;
		m_bInterfaceActive = true;
		m_oPointer.SetActive(false);
		Singleton<CirclesManager>.Instance.DiscardTouch();
		if (eState == eTutorialState.TOWER_UPGRADE)
		{
			m_bCanUpgrade = true;
		}
		m_oAdvice.ShowAdviceConfirm(Language.Get(m_ksTitle, GameManager.sk_sTUTADV_SHEET), Language.Get("TUT_" + eState, GameManager.sk_sTUTADV_SHEET), CardRead);
	}

	private void CardRead()
	{
		m_bInterfaceActive = false;
		Singleton<CirclesManager>.Instance.RestoreTouch();
		m_oPointer.SetActive(m_eState == eTutorialState.TOWER_CREATION);
		m_aoCircleRotations = System.Array.ConvertAll(m_aoCircles, c => c.transform.rotation);
	}

	private void Update()
	{
		if (m_eState == eTutorialState.NONE || m_bInterfaceActive || m_bPaused)
		{
			return;
		}

		switch (m_eState)
		{
			case eTutorialState.TOWER_CREATION:
				if (m_oTutorialSlot.Tower != null)
				{
					GoToStep(eTutorialState.TOWER_UPGRADE);
				}
				break;
			case eTutorialState.TOWER_UPGRADE:
				if (m_oTutorialSlot.Tower != null && m_oTutorialSlot.Tower.CurrentUpgrade >= 0)
				{
					GoToStep(eTutorialState.SPECIAL_ELEMENT);
				}
				break;
			case eTutorialState.SPECIAL_ELEMENT:
				if (!Singleton<CirclesManager>.Instance.IsAnyCircleRotating() && System.Array.Exists(m_aoCircles, c => c.transform.rotation != m_aoCircleRotations[System.Array.IndexOf(m_aoCircles, c)]))
				{
					GoToStep(eTutorialState.TOWER_SECOND_CREATION);
				}
				break;
			case eTutorialState.TOWER_SECOND_CREATION:
				if (System.Array.FindAll(FindObjectsOfType<Slot>(), s => s.Tower != null).Length >= 2)
				{
					// The player has done it all: the enemies come.
					m_eState = eTutorialState.NONE;
					Singleton<EnemyManager>.Instance.UnPauseAfterCircleRotation(false);
				}
				break;
		}
	}
}
