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
}
