using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The match stopped: the pause menu, the tactical pause and a power-up, through the HUD's buttons.</summary>
public class PauseTests : GameTest
{
	static Vector3[] EnemyPlaces() => Object.FindObjectsOfType<BaseEnemy>().Select(e => e.transform.position).ToArray();

	[Fact]
	public void PausingStopsTheEnemiesAndTheRecordingUntilContinue()
	{
		PlayLevel(1);
		Assert.True(Everyplay.IsRecording());
		Program.Run("tap Btn_Skip");
		Program.Run("wait 5");
		Program.Run("tap Btn_Pause");
		Assert.True(Everyplay.IsPaused());
		Vector3[] av3Paused = EnemyPlaces();
		Program.Run("wait 3");
		Assert.NotEmpty(av3Paused);
		Assert.Equal(av3Paused, EnemyPlaces());
		Assert.Contains("Btn_Continue [button]", Program.Show());

		Program.Run("tap Btn_Continue");
		Program.Run("wait 2");
		Assert.False(GameManager.Instance.IsPaused());
		Assert.False(Everyplay.IsPaused());
		Assert.True(Everyplay.IsRecording());
		Assert.NotEqual(av3Paused, EnemyPlaces().Take(av3Paused.Length));

		// The first pause's fade-out, cut short with its menu, leaves the second pause its background.
		Program.Run("tap Btn_Pause");
		Program.Run("wait 1");
		Assert.Contains("BackgroundInGame\n", Program.Show());

		// The wiki closed while it still opens gives back the pause menu, with no store over it.
		Program.Run("tap Btn_Pause_Wiki");
		Program.Run("wait 0.7");
		Program.Run("send SGUI_Common RealBackButtonPressed");
		Program.Run("wait 1.5");
		string sPause = Program.Show();
		Assert.Contains("Btn_Continue [button]\n", sPause);
		Assert.DoesNotContain("Fuel_GUI", sPause);
	}

	[Fact]
	public void TheTacticalPauseWaitsForItsEffectToGoBack()
	{
		PlayLevel(1);
		Program.Run("tap Btn_Skip");
		Program.Run("wait 5");
		Program.Run("tap Btn_TacticalPause");
		Assert.True(GameManager.Instance.IsInTacticalPause());
		Assert.Contains("Advice_Title \"Tactical pause\"", Program.Show());
		Program.Run("tap Btn_Advice_Yes");
		Assert.Equal(1, PlayerPrefs.GetInt("PauseTutorial"));

		Program.Run("tap Btn_TacticalPause");
		// The background's effect fades out first (0.5 s), then the match goes on.
		Assert.True(GameManager.Instance.IsInTacticalPause());
		Assert.Contains("TacticalPause_Effect", Program.Show());
		Program.Run("wait 0.5");
		Assert.False(GameManager.Instance.IsInTacticalPause());
		Assert.DoesNotContain("TacticalPause_Effect", Program.Show());
	}

	[Fact]
	public void APowerUpSpendsAUnitAndEndsAfterItsDuration()
	{
		PlayerPrefs.SetInt("PowerUp_5", 1);
		PlayerPrefs.SetInt("PU_GOODNIGHT", 2);
		PlayLevel(2);
		Program.Run("tap Btn_Skip");
		Program.Run("wait 5");
		Program.Run("tap Btn_PowerUps");
		Program.Run("wait 0.3");
		Assert.Contains("Btn_PowerUp_GOODNIGHT [button]\n            Number \"2\"", Program.Show());
		Program.Run("tap Btn_PowerUp_GOODNIGHT");
		Assert.Equal(1, PowerUpManager.Instance.GetPowerUpNumber((int)PowerUpXMLManager.ePowerUpType.GOODNIGHT));
		Assert.Contains("Btn_Pause [button] (out)", Program.Show());
		Vector3[] av3Asleep = EnemyPlaces();
		Program.Run("wait 7.5");
		Assert.Equal(av3Asleep, EnemyPlaces().Take(av3Asleep.Length));

		// Its 8 seconds are over: the enemies walk and the pause buttons are back.
		Program.Run("wait 1");
		Assert.Equal(-1, PowerUpManager.Instance.RunningPowerUp);
		Assert.NotEqual(av3Asleep, EnemyPlaces().Take(av3Asleep.Length));
		Assert.Contains("Btn_Pause [button]\n", Program.Show());
	}
}
