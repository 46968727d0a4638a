using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class InGameTutorial : Singleton<InGameTutorial>
{
	public enum eTutorialState
	{
		TOWER_CREATION,
		TOWER_UPGRADE,
		TOWER_SECOND_CREATION,
		SPECIAL_ELEMENT
	}

	private eTutorialState m_eState;
	private bool m_bCanUpgrade;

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
	}

	public void Pause()
	{
	}

	public void UnPause()
	{
	}

	public bool IsTutorialInterfaceActive()
	{
		return false;
	}
}
