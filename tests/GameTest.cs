using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine with a persistent-data folder of its own.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string m_sDataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.PersistentDataPath = m_sDataPath;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(m_sDataPath))
			Directory.Delete(m_sDataPath, true);
	}

	protected static T Add<T>(string sName) where T : Component => new GameObject(sName).AddComponent<T>();

	/// <summary>Launches the game with the levels up to iLevel open, picks iLevel on the wheel and plays it; returns the screen.</summary>
	protected static string PlayLevel(int iLevel)
	{
		for (int i = 1; i <= iLevel; i++)
			PlayerPrefs.SetInt("LEVEL_" + i, 1);
		SceneBuilders.RegisterAll();
		EngineHost.LoadFirstScene();
		foreach (string sCommand in new[] { "wait 3", "tap Btn_Play", "wait 1.5", "tap Btn_Level_" + iLevel, "wait 3", "tap Btn_Start_Play", "wait 1.5" })
			Assert.Null(Program.Run(sCommand));
		return Program.Show();
	}

	/// <summary>The test's own damage kills every enemy as it comes; the skip button calls each next wave, until the level ends.</summary>
	protected static void WinLevel()
	{
		for (int i = 0; i < 200 && !GameManager.Instance.IsLevelEnded(); i++)
		{
			foreach (BaseEnemy oEnemy in UnityEngine.Object.FindObjectsOfType<BaseEnemy>())
				oEnemy.Hurt(1000f);
			Program.Run("wait 1");
			Program.Run("tap Btn_Skip");
		}
		Assert.True(GameManager.Instance.IsLevelEnded());
	}
}
