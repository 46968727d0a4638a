/*
 * Launches the real host as a separate dotnet process, once per launch, with every launch sharing
 * one data folder; the commands go in on standard input and the checks read what it printed. The
 * first launch caches the menu bundle and plays the intro movie before the main menu. The second
 * launch finds that data saved and goes straight to the level wheel.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>The start, as a player launches the game: the host program, one process per launch.</summary>
public class StartTests : IDisposable
{
	readonly string m_sDataPath = Path.Combine(Path.GetTempPath(), "gamestart-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(m_sDataPath))
			Directory.Delete(m_sDataPath, true);
	}

	/// <summary>Runs the host with these commands; returns what it printed.</summary>
	string Launch(string sCommands)
	{
		// Both streams are redirected, and UseShellExecute must be false for that.
		ProcessStartInfo oStart = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		foreach (string sArg in new[] { typeof(Program).Assembly.Location, "--data", m_sDataPath })
			oStart.ArgumentList.Add(sArg);
		using Process oHost = Process.Start(oStart);
		oHost.StandardInput.Write(sCommands);
		// Closing input ends the command list, and reading all output before WaitForExit keeps the
		// child from blocking on a full pipe.
		oHost.StandardInput.Close();
		string sOut = oHost.StandardOutput.ReadToEnd();
		oHost.WaitForExit();
		return sOut;
	}

	/// <summary>
	/// Keeps the text from the echoed "&gt; show" onwards, so screen checks ignore the earlier log;
	/// if that text is missing, IndexOf gives -1 and Substring throws.
	/// </summary>
	static string Screen(string sOut) => sOut.Substring(sOut.IndexOf("> show", StringComparison.Ordinal));

	[Fact]
	public void FirstLaunchShowsTheMainMenuAndLaterLaunchesTheLevelWheel()
	{
		string sFirst = Launch("wait 3\nshow\nquit\n");
		Assert.Contains("CacheBundleRoutine - Caching: levels/menulevel", sFirst);
		Assert.Contains("Handheld.PlayFullScreenMovie", sFirst);
		string sMainMenu = Screen(sFirst);
		Assert.Contains("scene MenuLevel", sMainMenu);
		Assert.Contains("Btn_Play [button]", sMainMenu);
		Assert.Contains("Monster_Face", sMainMenu);
		Assert.Contains("Music_Intro (playing", sMainMenu);
		Assert.DoesNotContain("Btn_Level_0", sMainMenu);

		string sLater = Launch("wait 3\nshow\nquit\n");
		Assert.Contains("AB Cached - End", sLater);
		Assert.DoesNotContain("CacheBundleRoutine", sLater);
		Assert.DoesNotContain("PlayFullScreenMovie", sLater);
		string sWheel = Screen(sLater);
		Assert.Contains("Btn_Level_0 [button]", sWheel);
		// The trailing space keeps this from matching Btn_Level_10 and later levels.
		Assert.DoesNotContain("Btn_Level_1 ", sWheel);
		// No stars earned yet, out of 72.
		Assert.Contains("Star_Counter \"0/72\"", sWheel);
		Assert.Contains("Btn_Fuel [button]", sWheel);
		Assert.Contains("Music_Intro (playing", sWheel);
		Assert.DoesNotContain("Btn_Play", sWheel);
	}
}
