extern alias server;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The analytics of two launches, reported to the replacement server, each one a program of its own.</summary>
public class AnalyticsTests : IDisposable
{
	readonly string m_sDataPath = Path.Combine(Path.GetTempPath(), "gameanalytics-" + Guid.NewGuid().ToString("N"));
	readonly string m_sServer;

	public AnalyticsTests()
	{
		TcpListener oFree = new TcpListener(IPAddress.Loopback, 0);
		oFree.Start();
		m_sServer = "http://127.0.0.1:" + ((IPEndPoint)oFree.LocalEndpoint).Port;
		oFree.Stop();
	}

	public void Dispose()
	{
		if (Directory.Exists(m_sDataPath))
			Directory.Delete(m_sDataPath, true);
	}

	/// <summary>Starts that program with the server's address set as the game reads it.</summary>
	Process Start(string sAssembly, params string[] asArgs)
	{
		ProcessStartInfo oStart = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		oStart.ArgumentList.Add(sAssembly);
		foreach (string sArg in asArgs)
			oStart.ArgumentList.Add(sArg);
		oStart.Environment["BSA_SERVER"] = m_sServer;
		return Process.Start(oStart);
	}

	void Launch()
	{
		using Process oHost = Start(typeof(Program).Assembly.Location, "--data", m_sDataPath);
		oHost.StandardInput.Write("wait 12\nquit\n");
		oHost.StandardInput.Close();
		oHost.StandardOutput.ReadToEnd();
		oHost.WaitForExit();
	}

	[Fact]
	public void FirstLaunchCreatesTheUserAndEveryLaunchLogsInWithItsId()
	{
		using Process oServer = Start(typeof(server::AnalyticsServer).Assembly.Location);
		Assert.Contains("listening on " + m_sServer, oServer.StandardOutput.ReadLine());
		Launch();
		Launch();
		oServer.Kill();
		string sLog = oServer.StandardOutput.ReadToEnd();

		Match oCreate = Regex.Match(sLog, "POST /user project=LantaRa a=create platform=Android model=(.*) os=.* version=(.*) -> 200 (\\d+)");
		Assert.True(oCreate.Success, sLog);
		Assert.Equal(SystemInfo.deviceModel, oCreate.Groups[1].Value);
		Assert.Equal(BSA_BundleVersion.Version, oCreate.Groups[2].Value);
		Assert.Single(Regex.Matches(sLog, "a=create"));
		Assert.Equal(2, Regex.Matches(sLog, "POST /action project=LantaRa uid=" + oCreate.Groups[3].Value + " action=Login -> 200").Count);
	}
}
