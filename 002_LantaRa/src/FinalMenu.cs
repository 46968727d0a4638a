using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class FinalMenu : MonoBehaviour
{
	// PlayerPrefs keys; the per-level ones take the level index as suffix.
	public static string m_ksLevelStarsTitle = "LevelStars_";
	public static string m_ksLevelScore = "LevelScore_";
	public static string m_ksTotalGameScore = "TotalGameScore";

	private EndLevelReward m_oEndLevelReward;

	public void SetEndLevelReward(EndLevelReward oEndLevelReward)
	{
		m_oEndLevelReward = oEndLevelReward;
	}

	public void ResetFinalMenuGUI()
	{
	}

	public void Show()
	{
	}

	public void Hide()
	{
	}
}
