/*
 * Opens the wiki from the level wheel in a fresh engine and reads its cards by tapping. A tower
 * card shows the tower's price and damage, and its upgrade buttons change those values and the
 * range ring's scale. Locked entries open no card until a state is saved for them.
 */
using UnityEngine;
using Xunit;

/// <summary>The wiki, opened from the level wheel of the host's MenuLevel scene and read by taps.</summary>
public class WikiTests : GameTest
{
	static string OpenWiki()
	{
		SceneBuilders.RegisterAll();
		EngineHost.LoadFirstScene();
		foreach (string sCommand in new[] { "wait 3", "tap Btn_Play", "wait 2", "tap Btn_Wiki", "wait 2" })
			Assert.Null(Program.Run(sCommand));
		return Program.Show();
	}

	[Fact]
	public void TowerCardShowsTheTowerDataAndAnUpgrade()
	{
		Assert.Contains("Wiki_Tower_ZAPPER [button]", OpenWiki());
		Program.Run("tap Wiki_Tower_ZAPPER");
		Program.Run("wait 1");
		string sCard = Program.Show();
		Assert.Contains("Advice_Title \"Zapper\"", sCard);
		Assert.Contains("TowerPriceLabel \"60\"", sCard);
		Assert.Contains("TowerDamage \"1\"", sCard);

		Program.Run("tap Btn_Tower_Upgrade_3");
		sCard = Program.Show();
		Assert.Contains("TowerPriceLabel \"110\"", sCard);
		Assert.Contains("TowerDamage \"3\"", sCard);
		// The ring's x scale is 1.3 divided by Wiki.m_kfMaxRadius, then halved, compared to four
		// decimal places.
		Assert.Equal(1.3f / Wiki.m_kfMaxRadius * 0.5f, GameObject.Find("TowerRadius").transform.localScale.x, 4);
	}

	[Fact]
	public void LockedEntryOpensNothingUntilItsStateIsSaved()
	{
		OpenWiki();
		Program.Run("tap Wiki_Tower_RADIANT");
		Program.Run("tap Wiki_Enemy_TINYWINGS");
		Program.Run("wait 1");
		Assert.DoesNotContain("Advice_Title", Program.Show());

		// Saving AVAILABLE while the wiki is open is enough for the next tap to open the card, so
		// the state is read when the entry is tapped.
		PlayerPrefs.SetInt("TS_RADIANT", (int)TowerXMLManager.eTowerState.AVAILABLE);
		Program.Run("tap Wiki_Tower_RADIANT");
		Program.Run("wait 1");
		Assert.Contains("Advice_Title \"Radiant\"", Program.Show());
	}
}
