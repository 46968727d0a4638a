/*
 * Plays level 1 in this process and checks the match: each test launches through PlayLevel, drives
 * time with wait and tap commands, then reads the HUD text from Program.Show or the managers'
 * state. The level data sets the opening screen, an enemy that walks unhindered costs a life, and
 * a spawned heavy walker's steps play a haptic effect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The match as a player plays it: the game launched in this process, a level picked on the wheel and started.</summary>
public class MatchTests : GameTest
{
	static BaseEnemy[] Enemies() => Object.FindObjectsOfType<BaseEnemy>();

	[Fact]
	public void TheLevelsDataIsLoadedIntoTheMatch()
	{
		string sScreen = PlayLevel(1);
		Assert.Contains("scene GameLevel", sScreen);
		// The label reads "1/4": the first of the level's four waves.
		Assert.Contains("Wave_Label \"1/4\"", sScreen);
		Assert.Contains("Lives_Label \"10\"", sScreen);
		Assert.Contains("Money_Label \"150\"", sScreen);
		Assert.Equal(new[] { 0 }, LevelsManager.Instance.GetNextPUAvailable());
	}

	[Fact]
	public void AnEnemyReachingTheCentreTakesALife()
	{
		PlayLevel(1);
		Program.Run("tap Btn_Skip");
		Program.Run("wait 5");
		Assert.NotEmpty(Enemies());
		Assert.Contains("Lives_Label \"10\"", Program.Show());

		// With 5 + 21 = 26 seconds after the skip, the first enemy has reached the centre: lives
		// drop from 10 to 9.
		Program.Run("wait 21");
		Assert.Contains("Lives_Label \"9\"", Program.Show());
		Assert.Equal(9, PlayerBase.Instance.CurrentPlayerLives);
	}

	[Fact]
	public void TheHeavyBossStepsShakeThePhone()
	{
		PlayLevel(1);
		SpawnPoint oSpawnPoint = Object.FindObjectsOfType<SpawnPoint>()[0];
		EnemyManager.Instance.SpawnEnemy(EnemyManager.eEnemyType.HEAVYWALKER, oSpawnPoint, false);
		int iPlayed = TouchSenseEffectBundle.PlayedEffects.Count;
		Program.Run("wait 3");
		// Effects played before the spawn are skipped, and only HEAVY_BOSS entries count: six of
		// them in 3 seconds.
		Assert.Equal(Enumerable.Repeat("HEAVY_BOSS", 6), TouchSenseEffectBundle.PlayedEffects.Skip(iPlayed).Where(s => s == "HEAVY_BOSS"));
	}
}
