/*
 * Checks the analytics calls a launch sends, end to end. The constructor picks a free loopback
 * address that serves as the server's address. The first test runs the analytics server and two
 * game launches as separate dotnet processes, then matches the server's log. The second test runs
 * the game in this process against an HttpListener that answers the first /user request with a
 * non-number. Each instance has its own data folder, deleted on Dispose, so a saved user id is
 * shared only between the launches of one test.
 */
extern alias server;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The analytics of two launches, reported to the replacement server, each one a program of its own.</summary>
public class AnalyticsTests : IDisposable
{
	readonly string m_sDataPath = Path.Combine(Path.GetTempPath(), "gameanalytics-" + Guid.NewGuid().ToString("N"));
	readonly string m_sServer;

	public AnalyticsTests()
	{
		// Port 0 lets the system pick a free port; the listener is stopped at once so the server
		// or HttpListener can bind that port.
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
		// Host commands: run 12 seconds, then quit. Reading the output to its end before
		// WaitForExit keeps a full pipe from stalling the child.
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
		// The server never exits on its own; killing it closes its output so ReadToEnd returns.
		oServer.Kill();
		string sLog = oServer.StandardOutput.ReadToEnd();

		// Groups are the model, the version and the id the server answered with.
		Match oCreate = Regex.Match(sLog, "POST /user project=LantaRa a=create platform=Android model=(.*) os=.* version=(.*) -> 200 (\\d+)");
		Assert.True(oCreate.Success, sLog);
		Assert.Equal(SystemInfo.deviceModel, oCreate.Groups[1].Value);
		Assert.Equal(BSA_BundleVersion.Version, oCreate.Groups[2].Value);
		// Two launches but one create: the second launch reuses the id saved in the shared data
		// folder and only logs in.
		Assert.Single(Regex.Matches(sLog, "a=create"));
		Assert.Equal(2, Regex.Matches(sLog, "POST /action project=LantaRa uid=" + oCreate.Groups[3].Value + " action=Login -> 200").Count);
	}

	[Fact]
	public void AnAnswerThatIsNoIdLetsTheNextActionCreateTheUserAgain()
	{
		HttpListener oServer = new HttpListener();
		oServer.Prefixes.Add(m_sServer + "/");
		oServer.Start();
		// The server address is static state; it is restored and the host reset in finally so
		// later tests are unaffected.
		string sBefore = BSA_Strings.Server;
		BSA_Strings.Server = m_sServer;
		EngineHost.Reset();
		EngineHost.PersistentDataPath = m_sDataPath;
		try
		{
			// "busy" is not an id, so HasID stays false; the next /user request gets "7". Other
			// paths get "ok".
			string[] asAnswers = { "busy", "7" };
			Task.Run(() =>
			{
				foreach (string sAnswer in asAnswers)
				{
					HttpListenerContext oContext = oServer.GetContext();
					byte[] abAnswer = Encoding.UTF8.GetBytes(oContext.Request.Url.AbsolutePath == "/user" ? sAnswer : "ok");
					oContext.Response.OutputStream.Write(abAnswer, 0, abAnswer.Length);
					oContext.Response.Close();
				}
			});
			new GameObject("BSA").AddComponent<BSA_Manager>();
			EngineHost.RunFor(2f);
			Assert.False(BSA_Singleton<BSA_Manager>.Instance.HasID());

			BSA_Singleton<BSA_Manager>.Instance.SaveAction("Button");
			EngineHost.RunFor(2f);
			Assert.Equal(7, BSA_Singleton<BSA_Manager>.Instance.ID);
		}
		finally
		{
			BSA_Strings.Server = sBefore;
			oServer.Stop();
			EngineHost.Reset();
		}
	}
}
