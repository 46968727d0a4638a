using UnityEngine;

/// <summary>
/// The screen before a match: the level's number, play (zooms to the board and starts the match)
/// and the wiki.
/// </summary>
public class StartMenu : MonoBehaviour
{
	private const string m_ksButtonIn = "GUI_Button_In";

	[SerializeField] private GameObject m_oStartMenuGUI = null;
	[SerializeField] private sGUILabel m_oLevelLabel = null;
	[SerializeField] private GameObject[] m_aoButtons = null;
	/// <summary>
	/// The jump option, not offered on the first levels.
	/// </summary>
	[SerializeField] private GameObject m_oJump = null;

	private bool m_bIgnoreHide;

	/// <summary>
	/// While set, the next hide is skipped (MenuManager resets it).
	/// </summary>
	public bool IgnoreHide
	{
		get { return m_bIgnoreHide; }
		set { m_bIgnoreHide = value; }
	}

	public void Show()
	{
		Show(false, true);
	}

	public void Show(bool bFirstLevels, bool bShowJump)
	{
		m_oStartMenuGUI.SetActive(true);
		m_oLevelLabel.text = string.Empty + (LevelsManager.Instance.GetCurrentLevel() + 1);
		for (int i = 0; i < m_aoButtons.Length; i++)
		{
			m_aoButtons[i].animation.Play(m_ksButtonIn);
		}
		m_oJump.SetActive(bShowJump);
	}

	public void Hide()
	{
		m_oStartMenuGUI.SetActive(false);
	}

	public void PlayButtonPressed()
	{
		GameManager.Instance.Zoom();
	}

	public void WikiButtonPressed()
	{
		MenuManager.Instance.WikiButtonPressed();
	}
}
