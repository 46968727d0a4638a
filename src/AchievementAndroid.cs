/*
 * Forwards every achievement and leaderboard call unchanged to the shared PlayGameServicesAndroid
 * instance, keeping no state of its own.
 */
using UnityEngine;

/// <summary>
/// Android achievement backend: Google Play Games through PlayGameServicesAndroid.
/// </summary>
public class AchievementAndroid
{
	public static void Init()
	{
		PlayGameServicesAndroid.Instance.Init();
	}

	public static void Authenticate()
	{
		PlayGameServicesAndroid.Instance.Authenticate();
	}

	public static void ShowAchievement()
	{
		PlayGameServicesAndroid.Instance.ShowAchievement();
	}

	public static void ShowLeaderboard()
	{
		PlayGameServicesAndroid.Instance.ShowLeaderboard();
	}

	/// <summary>
	/// Marking an achievement done unlocks it through the instance, and the enum value goes through
	/// as given.
	/// </summary>
	public static void SetAchievementDone(AchievementType eAchievementType)
	{
		PlayGameServicesAndroid.Instance.UnlockAchievement(eAchievementType);
	}

	/// <summary>
	/// The answer comes from the PlayGameServicesAndroid instance each time and is not stored here.
	/// </summary>
	public static bool IsAuthenticated()
	{
		return PlayGameServicesAndroid.Instance.IsAuthenticated();
	}

	public static void ReportLeaderboardScore(int iScore)
	{
		PlayGameServicesAndroid.Instance.ReportLeaderboard(iScore);
	}
}
