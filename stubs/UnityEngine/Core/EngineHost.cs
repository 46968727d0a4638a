// Stand-in for the Unity player itself (engine not available here): the host and the tests drive
// the frame loop, register scene builders and choose platform and folders through this class.
// The services part (Services/EngineHost.Services.cs) implements the partial hooks below.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// A component that accepts SendMessage calls for methods it does not declare (the host routes
	/// sGUI button messages to their handlers this way). True means the message was handled.
	/// </summary>
	public interface ISceneMessageTarget
	{
		bool ReceiveMessage(string methodName, object arg);
	}

	public static partial class EngineHost
	{
		public const RuntimePlatform DefaultPlatform = RuntimePlatform.Android;

		/// <summary>Unscaled seconds per frame (Time.deltaTime = FrameStep * Time.timeScale).</summary>
		public static float FrameStep { get; set; } = 1f / 30f;

		public static RuntimePlatform Platform { get; set; } = DefaultPlatform;

		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Application.systemLanguage.</summary>
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>Recent Debug output, oldest first (at most 2000 entries).</summary>
		public static List<string> LogLines { get; } = new List<string>();

		/// <summary>True once Quit ran (Application.Quit quits at the end of its frame).</summary>
		public static bool HasQuit { get; private set; }

		internal static bool s_quitRequested;

		static partial void ResetServices();
		static partial void BeginFrameServices();
		static partial void QuitServices();

		#region Folders

		private static string s_projectRoot;
		private static string s_persistentDataPath;

		/// <summary>The folder holding Game.csproj (found upwards from the program, then the current directory).</summary>
		public static string ProjectRoot
		{
			get
			{
				if (s_projectRoot == null)
					s_projectRoot = FindProjectRoot(AppContext.BaseDirectory) ?? FindProjectRoot(Directory.GetCurrentDirectory()) ?? Directory.GetCurrentDirectory();
				return s_projectRoot;
			}
			set { s_projectRoot = value; }
		}

		private static string FindProjectRoot(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
					return d.FullName;
			}
			return null;
		}

		/// <summary>Application.persistentDataPath; default ~/.config/unity3d/LantaRa/Game.</summary>
		public static string PersistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
					s_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "LantaRa", "Game");
				return s_persistentDataPath;
			}
			set { s_persistentDataPath = value; }
		}

		internal static string EnsurePersistentDataPath()
		{
			string path = PersistentDataPath;
			Directory.CreateDirectory(path);
			return path;
		}

		#endregion

		#region Scenes

		/// <summary>Registers a scene builder; build index = order of registration among inBuild scenes.</summary>
		public static void RegisterScene(string name, Action build, bool inBuild = true) => Scenes.Register(name, build, inBuild);

		/// <summary>Loads scene 0 now, as the player does at boot.</summary>
		public static void LoadFirstScene() => Scenes.LoadFirst();

		/// <summary>
		/// Builds a prefab asset: objects made by build are not part of the scene (no messages, not
		/// found, not unloaded); their empty serialized fields are filled like a scene's. Instantiate clones it.
		/// </summary>
		public static GameObject CreatePrefab(Func<GameObject> build)
		{
			Engine.BuildContext ctx = Engine.BeginBuild(true);
			GameObject root = null;
			try
			{
				root = build();
			}
			finally
			{
				Engine.EndBuild(ctx);
			}
			return root;
		}

		/// <summary>Inside a builder: these serialized fields of target stay unassigned, as in a scene that leaves them empty.</summary>
		public static void LeaveEmpty(Object target, params string[] fields)
		{
			foreach (string field in fields)
				Engine.CurrentBuild.Empty.Add((target, field));
		}

		/// <summary>Live scene objects (no prefab assets), in creation order.</summary>
		public static IEnumerable<GameObject> AllGameObjects => Engine.SceneGameObjects();

		#endregion

		#region Frames

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Engine.Frame();
			if (s_quitRequested && !HasQuit)
				Quit();
		}

		/// <summary>Runs frames until that much unscaled time has passed.</summary>
		public static void RunFor(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1E-4);
			for (int i = 0; i < frames; i++)
				Step();
		}

		internal static void BeginFrame() => BeginFrameServices();

		/// <summary>OnApplicationPause(paused) to every active MonoBehaviour.</summary>

		#endregion

		/// <summary>Forgets every object (no messages), the scenes, time, random seed and engine statics.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Scenes.Reset();
			FrameStep = 1f / 30f;
			Time.ResetClock();
			Random.Reseed(Random.DefaultSeed);
			Platform = DefaultPlatform;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			SystemLanguage = SystemLanguage.English;
			HasQuit = false;
			s_quitRequested = false;
			lock (LogLines)
				LogLines.Clear();
			ResetServices();
		}

		/// <summary>Unity's quit: OnApplicationQuit to every active MonoBehaviour, then the services (PlayerPrefs saved).</summary>
		public static void Quit()
		{
			HasQuit = true;
			s_quitRequested = false;
			Engine.SendToAll("OnApplicationQuit", null, false);
			QuitServices();
		}
	}
}
