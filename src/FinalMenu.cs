using UnityEngine;

/// <summary>
/// The screen at the end of a level: won or lost, on a win the stars, the score and the fuel
/// reward (saved with the level), and restart, next level and back to the wheel.
/// </summary>
public class FinalMenu : MonoBehaviour
{
	// PlayerPrefs keys; the per-level ones take the level index as suffix.
	public static string m_ksLevelStarsTitle = "LevelStars_";
	public static string m_ksLevelScore = "LevelScore_";
	public static string m_ksTotalGameScore = "TotalGameScore";

	private const string m_ksWon = "FINAL_WON";
	private const string m_ksLost = "FINAL_LOST";
	private const int m_kiNumLevels = 24;
	private const int m_kiScorePerLife = 100;
	private const int m_kiScorePerWaveCalledEarly = 50;

	[SerializeField] private GameObject m_oFinalMenuGUI = null;
	[SerializeField] private sGUILabel m_oResultLabel = null;
	[SerializeField] private GameObject m_oWinResults = null;
	[SerializeField] private sGUIImage[] m_aoStars = null;
	[SerializeField] private Texture m_oStarOn = null;
	[SerializeField] private Texture m_oStarOff = null;
	[SerializeField] private sGUILabel m_oScoreLabel = null;
	[SerializeField] private sGUILabel m_oFuelRewardLabel = null;
	[SerializeField] private GameObject m_oNextLevelButton = null;
	[SerializeField] private InGameGUI m_oInGameGUI = null;

	private EndLevelReward m_oEndLevelReward;

	public void SetEndLevelReward(EndLevelReward oEndLevelReward)
	{
		m_oEndLevelReward = oEndLevelReward;
	}

	public void ResetFinalMenuGUI()
	{
		m_oResultLabel.text = string.Empty;
		m_oScoreLabel.text = string.Empty;
		m_oFuelRewardLabel.text = string.Empty;
		for (int i = 0; i < m_aoStars.Length; i++)
		{
			m_aoStars[i].BaseTexture = m_oStarOff;
		}
	}

	public void Show()
	{
		ResetFinalMenuGUI();
		m_oFinalMenuGUI.SetActive(true);
		int iLives = PlayerBase.Instance.CurrentPlayerLives;
		bool bWon = iLives > 0;
		m_oResultLabel.text = Language.Get(bWon ? m_ksWon : m_ksLost, GameManager.sk_sTUTADV_SHEET);
		m_oWinResults.SetActive(bWon);
		m_oNextLevelButton.SetActive(bWon && LevelsManager.Instance.GetCurrentLevel() + 1 < m_kiNumLevels);
		if (bWon)
		{
			SaveWin(iLives);
		}
	}

	public void Hide()
	{
		m_oFinalMenuGUI.SetActive(false);
	}

	/// <summary>
	/// Stars from the lives kept (all of them 3, half or more 2, else 1), the score from the lives
	/// and the waves called early; the level keeps its best, the total adds up the levels' scores.
	/// </summary>
	private void SaveWin(int iLives)
	{
		int iLevel = LevelsManager.Instance.GetCurrentLevel();
		int iLevelLives = LevelsManager.Instance.GetLevelLives();
		int iStars = iLives >= iLevelLives ? 3 : (2 * iLives >= iLevelLives ? 2 : 1);
		int iScore = iLives * m_kiScorePerLife;
		for (int i = 0; i < LevelsManager.Instance.GetNumOfWavesInLevel(); i++)
		{
			PlayWaveStatistics oWave = GameManager.Instance.GetPlayWaveStatistic(i);
			if (oWave != null && oWave.m_bCalledEarly)
			{
				iScore += m_kiScorePerWaveCalledEarly;
			}
		}

		for (int i = 0; i < m_aoStars.Length; i++)
		{
			m_aoStars[i].BaseTexture = i < iStars ? m_oStarOn : m_oStarOff;
		}
		m_oScoreLabel.text = string.Empty + iScore;
		m_oFuelRewardLabel.text = "+" + m_oEndLevelReward.FuelReward;

		PlayerPrefs.SetInt(m_ksLevelStarsTitle + iLevel, Mathf.Max(iStars, PlayerPrefs.GetInt(m_ksLevelStarsTitle + iLevel, 0)));
		PlayerPrefs.SetInt(m_ksLevelScore + iLevel, Mathf.Max(iScore, PlayerPrefs.GetInt(m_ksLevelScore + iLevel, 0)));
		int iTotal = 0;
		for (int i = 0; i < m_kiNumLevels; i++)
		{
			iTotal += PlayerPrefs.GetInt(m_ksLevelScore + i, 0);
		}
		PlayerPrefs.SetInt(m_ksTotalGameScore, iTotal);
		PlayerPrefs.Save();
	}

	// Like the pause menu's restart, the next match's HUD comes in with its buttons.
	public void RestartButtonPressed()
	{
		m_oInGameGUI.WithAnimation = true;
		GameManager.Instance.RestartMatch();
	}

	public void NextLevelButtonPressed()
	{
		m_oInGameGUI.WithAnimation = true;
		GameManager.Instance.GoToNextLevel();
	}

	public void MenuButtonPressed()
	{
		MenuManager.Instance.BackToLevelMenuFromGameLevel();
	}
}
