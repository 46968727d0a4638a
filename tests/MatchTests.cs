using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The match as a player plays it: the game launched in this process, a level picked on the wheel and started.</summary>
public class MatchTests : GameTest
{
	/// <summary>Launches the game with the levels up to iLevel open, picks iLevel and plays it; returns the screen.</summary>
	internal static string PlayLevel(int iLevel)
	{
		for (int i = 1; i <= iLevel; i++)
			PlayerPrefs.SetInt("LEVEL_" + i, 1);
		SceneBuilders.RegisterAll();
		EngineHost.LoadFirstScene();
		foreach (string sCommand in new[] { "wait 3", "tap Btn_Play", "wait 1.5", "tap Btn_Level_" + iLevel, "wait 3", "tap Btn_Start_Play", "wait 1.5" })
			Assert.Null(Program.Run(sCommand));
		return Program.Show();
	}

	static BaseEnemy[] Enemies() => Object.FindObjectsOfType<BaseEnemy>();

	[Fact]
	public void TheLevelsDataIsLoadedIntoTheMatch()
	{
		string sScreen = PlayLevel(1);
		Assert.Contains("scene GameLevel", sScreen);
		Assert.Contains("Wave_Label \"1/4\"", sScreen);
		Assert.Contains("Lives_Label \"10\"", sScreen);
		Assert.Contains("Money_Label \"150\"", sScreen);
		Assert.Equal(new[] { 0 }, LevelsManager.Instance.GetNextPUAvailable());
	}

	[Fact]
	public void AnEnemyReachingTheCentreTakesALife()
	{
		PlayLevel(1);
		Program.Run("wait 5");
		Assert.NotEmpty(Enemies());
		Assert.Contains("Lives_Label \"10\"", Program.Show());

		Program.Run("wait 21");
		Assert.Contains("Lives_Label \"9\"", Program.Show());
		Assert.Equal(9, PlayerBase.Instance.CurrentPlayerLives);
	}

	[Fact]
	public void ClearingTheLastWaveWinsTheLevel()
	{
		PlayLevel(1);
		// The test's own damage: every enemy dies as it comes; the skip button calls each next wave.
		for (int i = 0; i < 120 && !GameManager.Instance.IsLevelEnded(); i++)
		{
			foreach (BaseEnemy oEnemy in Enemies())
				oEnemy.Hurt(1000f);
			Program.Run("wait 1");
			Program.Run("tap Btn_Skip");
		}
		Assert.True(GameManager.Instance.IsLevelEnded());
		Assert.Equal(4, SpawnManager.Instance.GetLastWave() + 1);
		Assert.Equal(10, PlayerBase.Instance.CurrentPlayerLives);
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_2", 0));
	}
}
