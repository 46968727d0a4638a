using UnityEngine;
using Xunit;

/// <summary>The fuel store, opened from the fuel button on the level wheel.</summary>
public class StoreTests : GameTest
{
	public StoreTests()
	{
		SceneBuilders.RegisterAll();
		EngineHost.LoadFirstScene();
		Play("wait 3", "tap Btn_Play", "wait 2", "tap Btn_Fuel", "wait 2.5");
	}

	static void Play(params string[] asCommands)
	{
		foreach (string sCommand in asCommands)
			Assert.Null(Program.Run(sCommand));
	}

	[Fact]
	public void ProductListFillsThePackLabels()
	{
		string sScreen = Program.Show();
		Assert.Contains("Advice_Title \"More fuel\"", sScreen);
		Assert.Contains("Btn_Fuel_Pack_1 [button]\n            Name \"Medium fuel pack\"\n            Quantity \"300\"\n            Price \"$7.99\"", sScreen);
		Assert.Contains("Price \"$14.99\"", sScreen);
	}

	[Fact]
	public void PaidPurchaseAddsTheFuelAndCongratulates()
	{
		Unibiller.TestSetPurchasesSucceed(true);
		try
		{
			Play("tap Btn_Fuel_Pack_1", "wait 1");
		}
		finally
		{
			Unibiller.TestSetPurchasesSucceed(false);
		}
		string sScreen = Program.Show();
		Assert.Contains("Fuel_Label \"300\"", sScreen);
		Assert.Contains("Advice_Message \"You got the Medium fuel pack.\"", sScreen);
		Assert.Equal(300, StoreManager.Instance.m_oMainStore.Fuel);
	}

	[Fact]
	public void UnpaidPurchaseShowsTheErrorCardAndLaterNoInternet()
	{
		Play("tap Btn_Fuel_Pack_0", "wait 1");
		Assert.Contains("Advice_Message \"Something went wrong. Please try again later.\"", Program.Show());
		Play("tap Btn_Advice_Yes", "wait 1");
		EngineHost.InternetReachability = NetworkReachability.NotReachable;
		Play("tap Btn_Fuel", "wait 1");
		string sScreen = Program.Show();
		Assert.Contains("Advice_Message \"There is no internet connection.\"", sScreen);
		Assert.Contains("Fuel_Label \"0\"", sScreen);
	}
}
