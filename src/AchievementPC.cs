/*
 * Offers empty static achievement and leaderboard calls; only IsAuthenticated does anything, and
 * it always returns true.
 */
using UnityEngine;

public class AchievementPC 
{	
	public static void Init()
	{
	}
	
	public static void Authenticate()
	{
	}
	
	public static void ShowAchievement()
	{
	}

	public static void ShowLeaderboard()
	{
	}
	
	public static void SetAchievementDone(AchievementType eAchievementType)
	{
	}

	public static bool IsAuthenticated()
	{
		return true;
	}
	
	public static void ReportLeaderboardScore(int iScore)
	{
	}
}
