using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The front end as a player drives it: the host's scenes in this process, host commands.</summary>
public class FrontEndTests : GameTest
{
	static string Launch(params string[] asCommands)
	{
		SceneBuilders.RegisterAll();
		EngineHost.LoadFirstScene();
		foreach (string sCommand in new[] { "wait 3" }.Concat(asCommands))
			Assert.Null(Program.Run(sCommand));
		return Program.Show();
	}

	[Fact]
	public void CreditsOpenAndTheirBackReturnsToTheMainMenu()
	{
		string sCredits = Launch("tap Btn_Credits", "wait 1.5");
		Assert.Contains("Credits_Panel <Credits>", sCredits);
		Assert.DoesNotContain("Btn_Play", sCredits);

		Assert.Null(Program.Run("tap Btn_Credits_Back"));
		Program.Run("wait 1.5");
		string sMain = Program.Show();
		Assert.Contains("Logo <MM_Logo>", sMain);
		Assert.Contains("Btn_Credits [button]", sMain);
		Assert.DoesNotContain("Credits_Panel", sMain);
	}

	[Fact]
	public void SoundOffStopsTheMusicAndStaysOffAfterARestart()
	{
		string sOff = Launch("tap Btn_Options", "tap Btn_Audio", "wait 0.2");
		Assert.Contains("Audio_Icon <Audio_Off>", sOff);
		Assert.DoesNotContain("(playing Menu_", sOff);

		// A restart: the objects and the PlayerPrefs in memory are gone, the file stays.
		EngineHost.Reset();
		EngineHost.PersistentDataPath = m_sDataPath;
		string sWheel = Launch();
		Assert.Contains("Btn_Level_0", sWheel);
		Assert.DoesNotContain("(playing Menu_", sWheel);
	}

	[Fact]
	public void DraggingTheWheelShowsTheNextWorldWithoutStartingALevel()
	{
		for (int i = 1; i < 8; i++)
			PlayerPrefs.SetInt("LEVEL_" + i, 1);
		// Back from the first level, whose button the wheel already faces.
		PlayerPrefs.SetInt(LevelMenuSliceManager.s_ksLevelButtonToFocusOn, 0);
		Assert.Contains("World_Name <World_Name_1>", Launch("tap Btn_Play", "wait 1.5"));

		// Both drags start on the third level's button; the short one is released on it.
		Program.Run("drag 892 148 850 148");
		Program.Run("drag 892 148 0 148");
		Program.Run("wait 1");
		string sWheel = Program.Show();
		Assert.Contains("World_Name <World_Name_2>", sWheel);
		Assert.Contains("Btn_Level_7 [button]", sWheel);
		Assert.Contains(EngineHost.LogLines, l => l.Contains("Btn_Level_2_OnMouseUp"));
		Assert.DoesNotContain(EngineHost.LogLines, l => l.Contains("Level: GameLevel"));

		// The wheel keeps its turn when it comes back from the wiki.
		Program.Run("tap Btn_Wiki");
		Program.Run("wait 2");
		Program.Run("send SGUI_Common RealBackButtonPressed");
		Program.Run("wait 2");
		Assert.Contains("World_Name <World_Name_2>", Program.Show());
	}

	[Fact]
	public void SignedInFacebookOpensTheGamePage()
	{
		FB.TestSignIn("player");
		try
		{
			Launch("tap Btn_Facebook", "wait 1");
		}
		finally
		{
			// The stand-in has no sign-out; the tests after this one start signed out again.
			typeof(FB).GetProperty(nameof(FB.IsLoggedIn)).SetValue(null, false);
		}
		Assert.Contains(EngineHost.LogLines, l => l.Contains("web view asked to open https://www.facebook.com/ExampleGamePage"));
		Assert.DoesNotContain(EngineHost.LogLines, l => l.Contains("FB_LOGIN"));
	}
}
