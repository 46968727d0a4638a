/*
 * Opens the level wheel in the constructor and sets the fuel to 50, then each test taps through
 * the fuel packs, the wiki's tower cards or a power-up card and checks labels, saved prefs and
 * store state. Purchases fail unless Unibiller.TestSetPurchasesSucceed(true) is set, and the
 * paid-purchase test sets it back in a finally block so that the tests after it see failing
 * purchases again. Tower and power-up prices are paid in fuel.
 */
using UnityEngine;
using Xunit;

/// <summary>The stores from the level wheel: fuel from its fuel button, towers and power-ups with fuel from the wiki (50 to start with).</summary>
public class StoreTests : GameTest
{
	public StoreTests()
	{
		SceneBuilders.RegisterAll();
		EngineHost.LoadFirstScene();
		Play("wait 3", "tap Btn_Play", "wait 2");
		// Unibill reports ready once a run, so only the run's first MainStore credits the starting
		// fuel: each test starts from the 50 of a first launch.
		MainStore oStore = StoreManager.Instance.m_oMainStore;
		// Adds the difference, so any leftover amount becomes exactly 50: 0 gets +50 and 50 gets
		// +0.
		oStore.AddFuel(50 - oStore.Fuel);
	}

	static void Play(params string[] asCommands)
	{
		// A command that returns a result other than null fails the test at that command.
		foreach (string sCommand in asCommands)
			Assert.Null(Program.Run(sCommand));
	}

	[Fact]
	public void ProductListFillsThePackLabels()
	{
		Play("tap Btn_Fuel", "wait 2.5");
		string sScreen = Program.Show();
		Assert.Contains("Advice_Title \"More fuel\"", sScreen);
		// Pack 1 is the medium pack, with 300 fuel for $7.99.
		Assert.Contains("Btn_Fuel_Pack_1 [button]\n            Name \"Medium fuel pack\"\n            Quantity \"300\"\n            Price \"$7.99\"", sScreen);
		Assert.Contains("Price \"$14.99\"", sScreen);
	}

	[Fact]
	public void PaidPurchaseAddsTheFuelAndCongratulates()
	{
		Play("tap Btn_Fuel", "wait 2.5");
		Unibiller.TestSetPurchasesSucceed(true);
		try
		{
			Play("tap Btn_Fuel_Pack_1", "wait 1");
		}
		finally
		{
			// This runs even when a command's assertion throws, so success never leaks into
			// another test.
			Unibiller.TestSetPurchasesSucceed(false);
		}
		string sScreen = Program.Show();
		// 50 + 300 = 350.
		Assert.Contains("Fuel_Label \"350\"", sScreen);
		Assert.Contains("Advice_Message \"You got the Medium fuel pack.\"", sScreen);
		Assert.Equal(350, StoreManager.Instance.m_oMainStore.Fuel);
	}

	[Fact]
	public void UnpaidPurchaseShowsTheErrorCardAndLaterNoInternet()
	{
		// Success is not set, so buying pack 0 brings up the error card.
		Play("tap Btn_Fuel", "wait 2.5", "tap Btn_Fuel_Pack_0", "wait 1");
		Assert.Contains("Advice_Message \"Something went wrong. Please try again later.\"", Program.Show());
		Play("tap Btn_Advice_Yes", "wait 1");
		// With no network, opening the fuel store shows the no-internet message, and the fuel
		// stays at 50.
		EngineHost.InternetReachability = NetworkReachability.NotReachable;
		Play("tap Btn_Fuel", "wait 1");
		string sScreen = Program.Show();
		Assert.Contains("Advice_Message \"There is no internet connection.\"", sScreen);
		Assert.Contains("Fuel_Label \"50\"", sScreen);
	}

	[Fact]
	public void TowerBoughtWithFuelIsAvailableInTheWiki()
	{
		Play("tap Btn_Wiki", "wait 2", "tap Wiki_Tower_STOP", "wait 1");
		// The STOP tower costs 40 fuel.
		Assert.Contains("Advice_Price \"40\"", Program.Show());
		Play("tap Btn_Advice_Yes", "wait 1", "tap Wiki_Tower_STOP", "wait 1");
		string sScreen = Program.Show();
		// 50 − 40 leaves 10, and TS_STOP is saved as AVAILABLE.
		Assert.Contains("Fuel_Label \"10\"", sScreen);
		Assert.Contains("TowerPriceLabel \"90\"", sScreen);
		Assert.Equal((int)TowerXMLManager.eTowerState.AVAILABLE, PlayerPrefs.GetInt("TS_STOP", 0));
	}

	[Fact]
	public void TowerWithoutEnoughFuelOpensTheFuelStore()
	{
		// Without enough fuel, the yes button opens the fuel store, the fuel stays at 50 and the
		// laser stays in the BUY state.
		Play("tap Btn_Wiki", "wait 2", "tap Wiki_Tower_LASER", "wait 1", "tap Btn_Advice_Yes", "wait 3");
		string sScreen = Program.Show();
		Assert.Contains("Advice_Title \"More fuel\"", sScreen);
		Assert.Contains("Fuel_Label \"50\"", sScreen);
		Assert.Equal((int)TowerXMLManager.eTowerState.BUY, (int)TowerXMLManager.Instance.GetTowerState((int)TowerXMLManager.eTowerType.LASER));
	}

	[Fact]
	public void PickerBuysTwoPowerUpsFromTheirCard()
	{
		PlayerPrefs.SetInt("PowerUp_0", 1);
		// The two right-to-left drags scroll the picker to the FREEZE_TOWER card, and the plus
		// button raises the order to two units, which take 10 of the 50 fuel.
		Play("tap Btn_Wiki", "wait 2", "drag 1270 148 0 148", "wait 0.5", "drag 1270 148 0 148", "wait 0.5", "tap Wiki_PowerUp_FREEZE_TOWER", "wait 1",
			"tap Btn_PowerUp_Buy", "wait 1", "tap Btn_Advice_Plus", "tap Btn_Advice_Yes", "wait 1");
		string sScreen = Program.Show();
		Assert.Contains("Fuel_Label \"40\"", sScreen);
		Assert.Contains("PUNumLabel \"2\"", sScreen);
		Assert.Equal(2, PowerUpManager.Instance.GetPowerUpNumber(0));
	}
}
