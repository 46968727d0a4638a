/*
 * Plays levels in this process through GameTest's PlayLevel and WinLevel and the host commands
 * tap, wait and drag. It then checks the printed screen from Program.Show together with
 * PlayerPrefs, currency and the manager singletons. Level indexes are zero-based while labels
 * count from one: after PlayLevel(1), the label reads "2", and a win there sets LEVEL_2.
 */
using UnityEngine;
using Xunit;

/// <summary>The end of a level as a player sees it: the final menu, its rewards and unlocks, and where each button leads.</summary>
public class EndLevelTests : GameTest
{
	[Fact]
	public void AWinShowsAndSavesTheStarsTheScoreAndTheFuelReward()
	{
		PlayLevel(1);
		decimal dFuel = Unibiller.GetCurrencyBalance("Fuel");
		WinLevel();
		// GetLastWave is a zero-based index, so +1 is the wave count: four.
		Assert.Equal(4, SpawnManager.Instance.GetLastWave() + 1);
		Assert.Equal(10, PlayerBase.Instance.CurrentPlayerLives);
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_2", 0));
		string sScreen = Program.Show();
		Assert.Contains("Result_Label \"Level complete!\"", sScreen);
		Assert.Contains("Star_2 <Star_On>", sScreen);
		// 10 lives kept and the first three of four waves called early: 1000 + 3 x 50; fuel 3 x 2 + 1.
		Assert.Contains("Score_Label \"1150\"", sScreen);
		Assert.Contains("Fuel_Reward_Label \"+7\"", sScreen);
		Assert.Contains("Btn_Final_Next [button]", sScreen);
		Assert.Equal(3, PlayerPrefs.GetInt(FinalMenu.m_ksLevelStarsTitle + 1, 0));
		// The total score equals this single win's score.
		Assert.Equal(1150, PlayerPrefs.GetInt(FinalMenu.m_ksTotalGameScore, 0));
		Assert.Equal(dFuel + 7, Unibiller.GetCurrencyBalance("Fuel"));
	}

	[Fact]
	public void ALossOffersOnlyRestartAndTheRestartGivesTheSameLevel()
	{
		PlayLevel(1);
		// This call ends the match as a loss; the wait gives the final menu time to appear.
		GameManager.Instance.EnemyReachCenter(-1);
		Program.Run("wait 1");
		string sLost = Program.Show();
		Assert.Contains("Result_Label \"The monsters got through.\"", sLost);
		Assert.DoesNotContain("Win_Results", sLost);
		Assert.DoesNotContain("Btn_Final_Next", sLost);

		Program.Run("tap Btn_Final_Restart");
		Program.Run("wait 2");
		string sStart = Program.Show();
		Assert.Contains("Level_Label \"2\"", sStart);
		Assert.DoesNotContain("FinalMenu_GUI", sStart);
	}

	[Fact]
	public void WinningALevelAnnouncesItsNewPowerUpThenTheWheelShowsTheNextLevel()
	{
		PlayLevel(1);
		WinLevel();
		Program.Run("tap Btn_Final_Menu");
		Program.Run("wait 1");
		Assert.Contains("Advice_SubTitle \"Freeze\"", Program.Show());
		// Winning level index 1 unlocks Freeze and grants one of it.
		Assert.True(PowerUpManager.Instance.IsPowerUpAvailable((int)PowerUpXMLManager.ePowerUpType.FREEZE_TOWER));
		Assert.Equal(1, PowerUpManager.Instance.GetPowerUpNumber((int)PowerUpXMLManager.ePowerUpType.FREEZE_TOWER));

		Program.Run("tap Btn_Advice_Yes");
		Program.Run("wait 5");
		string sWheel = Program.Show();
		Assert.Contains("scene MenuLevel", sWheel);
		Assert.Contains("Btn_Level_2 [button]", sWheel);
		// The counter includes the three stars just won.
		Assert.Contains("Star_Counter \"3/72\"", sWheel);
	}

	[Fact]
	public void NextLevelOpensTheNextLevelsStartMenu()
	{
		PlayLevel(1);
		WinLevel();
		Program.Run("tap Btn_Final_Next");
		Program.Run("wait 3");
		Program.Run("tap Btn_Advice_Yes");
		Program.Run("wait 3");
		string sStart = Program.Show();
		Assert.Contains("Level_Label \"3\"", sStart);
		// The next level from index 1 is index 2, labelled "3".
		Assert.Equal(2, LevelsManager.Instance.GetCurrentLevel());
		Assert.Equal(EnemyManager.eEnemyType.TINYWINGS, LevelsManager.Instance.GetWave(0)[0].m_eEnemyType);

		// The match starts with the HUD of a launch's first match.
		Program.Run("tap Btn_Start_Play");
		Program.Run("wait 2");
		// The trailing newline requires the line to end right after [button].
		Assert.Contains("Btn_TacticalPause [button]\n", Program.Show());
	}

	[Fact]
	public void TheTutorialLeadsThroughItsStepsInOrderWhileTheEnemiesWait()
	{
		// Level index 0 runs the tutorial.
		PlayLevel(0);
		InGameTutorial oTutorial = InGameTutorial.Instance;
		Assert.Equal(InGameTutorial.eTutorialState.TOWER_CREATION, oTutorial.State);
		Assert.Contains("Advice_Title \"Tutorial\"", Program.Show());
		Program.Run("tap Btn_Advice_Yes");
		Program.Run("wait 0.5");
		Assert.False(oTutorial.CanUpgrade);

		Program.Run("tap Slot_1_0");
		Program.Run("tap Btn_Tower_ZAPPER");
		Program.Run("wait 0.5");
		Assert.Equal(InGameTutorial.eTutorialState.TOWER_UPGRADE, oTutorial.State);
		Assert.True(oTutorial.CanUpgrade);
		Program.Run("tap Btn_Advice_Yes");
		Program.Run("wait 0.5");
		Program.Run("tap Slot_1_0");
		Program.Run("tap Btn_Tower_Upgrade");
		Program.Run("wait 0.5");
		Assert.Equal(InGameTutorial.eTutorialState.SPECIAL_ELEMENT, oTutorial.State);
		Program.Run("tap Btn_Advice_Yes");
		Program.Run("wait 0.5");
		// Screen-pixel drag from (795, 360) to (640, 515), which completes the special element
		// step.
		Program.Run("drag 795 360 640 515");
		Program.Run("wait 0.5");
		Assert.Equal(InGameTutorial.eTutorialState.TOWER_SECOND_CREATION, oTutorial.State);
		// Ten seconds into the tutorial, no wave has come.
		Assert.Empty(Object.FindObjectsOfType<BaseEnemy>());
		Program.Run("tap Btn_Advice_Yes");
		Program.Run("wait 0.5");
		Program.Run("tap Slot_1_3");
		Program.Run("tap Btn_Tower_ZAPPER");
		// After the second tower, ten seconds let the tutorial finish and the first wave spawn.
		Program.Run("wait 10");
		Assert.Equal(InGameTutorial.eTutorialState.NONE, oTutorial.State);
		Assert.NotEmpty(Object.FindObjectsOfType<BaseEnemy>());
	}
}
