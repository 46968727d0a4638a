/*
 * Plays a level through PlayLevel(1) and works its towers the way a player would: slots are
 * tapped, then the pop-up's buttons, and the checks read in-match money, the HUD and scene
 * objects. Money starts at 150. The last test bypasses the command runner and feeds touches
 * straight to EngineHost to turn a circle, stepping the engine between touches.
 */
using UnityEngine;
using Xunit;

/// <summary>The towers as a player uses them in a match of the second level: slots tapped, the pop-up's buttons, a circle turned.</summary>
public class TowerTests : GameTest
{
	static void Run(params string[] asCommands)
	{
		foreach (string sCommand in asCommands)
			Assert.Null(Program.Run(sCommand));
	}

	static int Money => StoreManager.Instance.m_oInMatchStore.Money;

	[Fact]
	public void BuildingUpgradingAndSellingATowerSpendsItsCostsAndGivesBackThreeQuarters()
	{
		PlayLevel(1);
		Run("tap Slot_1_3", "tap Btn_Tower_ZAPPER");
		// The zapper costs 60: 150 − 60 = 90.
		Assert.Equal(90, Money);
		Assert.NotNull(GameObject.Find("Slot_1_3").GetComponentInChildren<BeamTower>());

		Run("tap Slot_1_3", "tap Btn_Tower_Upgrade", "tap Slot_1_3");
		Assert.Equal(50, Money);
		// The upgrade costs 40, leaving 50; the 100 spent in all gives three quarters back, which
		// is 75.
		Assert.Contains("Refund \"75\"", Program.Show());

		Run("tap Btn_Tower_Sell");
		// 50 + 75 = 125, and the empty slot's image is back.
		Assert.Contains("Money_Label \"125\"", Program.Show());
		Assert.Null(GameObject.Find("Slot_1_3").GetComponentInChildren<BaseTower>());
		Assert.NotNull(GameObject.Find("Slot_1_3/Slot_Image"));
	}

	[Fact]
	public void AZapperKillsAnEnemyInItsRangeWhichPaysItsMoney()
	{
		PlayLevel(1);
		Run("tap Slot_1_3", "tap Btn_Tower_ZAPPER");
		// Polls in 0.2 s steps, up to 40 s, until the money changes.
		for (int i = 0; i < 200 && Money == 90; i++)
			Run("wait 0.2");

		// The kill pays 8: 90 + 8 = 98.
		Assert.Equal(98, Money);
		string sScreen = Program.Show();
		Assert.Contains("Enemy_Money_Label \"+8\"", sScreen);
		Assert.Contains("Money_Label \"98\"", sScreen);
		Assert.Equal(10, PlayerBase.Instance.CurrentPlayerLives);
	}

	[Fact]
	public void AnIceTowersShotsHalveTheSpeedOfTheEnemyTheyHit()
	{
		PlayerPrefs.SetInt("TS_STOP", (int)TowerXMLManager.eTowerState.AVAILABLE);
		PlayLevel(1);
		Run("tap Slot_1_3", "tap Btn_Tower_STOP");
		BaseEnemy oHit = null;
		for (int i = 0; i < 200 && oHit == null; i++)
		{
			Run("wait 0.2");
			// Energy under 8 marks the first enemy that was hit.
			oHit = System.Array.Find(Object.FindObjectsOfType<BaseEnemy>(), e => e.Energy < 8f);
		}

		float fDistance = oHit.EnemyMovement.GetDistanceFromCenter(true, 0);
		Run("wait 1");
		// In the next second the slowed enemy gets 0.11 to 0.13 closer to the centre.
		Assert.InRange(fDistance - oHit.EnemyMovement.GetDistanceFromCenter(true, 0), 0.11f, 0.13f);
	}

	[Fact]
	public void TurningACircleTurnsItsTowersAndPausesTheMatchUntilTheFingerLifts()
	{
		PlayLevel(1);
		Run("tap Slot_1_0", "tap Btn_Tower_ZAPPER", "tap Btn_Skip", "wait 5");
		BaseEnemy oEnemy = Object.FindObjectOfType<BaseEnemy>();
		Vector3 v3Enemy = oEnemy.transform.position;

		// A finger on circle 1, right of the centre, moved to above it: a quarter turn.
		EngineHost.SetTouches(new Touch { position = new Vector2(795f, 360f) });
		EngineHost.Step();
		EngineHost.SetTouches(new Touch { position = new Vector2(640f, 515f) });
		EngineHost.Step();
		Run("wait 2");
		Assert.True(GameManager.Instance.IsPausedForCircleRotation());
		// While the circle turns, the enemy moves less than 0.02.
		Assert.True(Vector3.Distance(v3Enemy, oEnemy.transform.position) < 0.02f);
		Vector3 v3Tower = GameObject.Find("Slot_1_0").GetComponentInChildren<BaseTower>().transform.position;
		Assert.True(Vector3.Distance(new Vector3(100f, 2.15f, 0f), v3Tower) < 0.01f);

		// With no touches, the finger is lifted: the pause ends, and the enemy moves more than 0.2
		// within a second.
		EngineHost.SetTouches();
		Run("wait 1");
		Assert.False(GameManager.Instance.IsPausedForCircleRotation());
		Assert.True(Vector3.Distance(v3Enemy, oEnemy.transform.position) > 0.2f);
	}
}
