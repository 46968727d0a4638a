// Stand-in for Unity's Application (engine not available here): platform, paths and reachability
// are EngineHost settings; level loading goes through the scene builders the host registered.
namespace UnityEngine
{
	public sealed class Application
	{
		public static RuntimePlatform platform => EngineHost.Platform;

		/// <summary>
		/// Always true in this stub, whereas Unity gives false in the Editor outside Play mode.
		/// </summary>
		public static bool isPlaying => true;

		public static bool isEditor => EngineHost.Platform == RuntimePlatform.WindowsEditor || EngineHost.Platform == RuntimePlatform.OSXEditor || EngineHost.Platform == RuntimePlatform.LinuxEditor;

		public static string persistentDataPath => EngineHost.EnsurePersistentDataPath();

		public static string streamingAssetsPath => System.IO.Path.Combine(EngineHost.ProjectRoot, "StreamingAssets");


		public static NetworkReachability internetReachability => EngineHost.InternetReachability;

		public static SystemLanguage systemLanguage => EngineHost.SystemLanguage;


		public static string loadedLevelName => Scenes.s_loadedLevelName;

		public static void LoadLevel(string name) => Scenes.Request(name, false, false);
		public static AsyncOperation LoadLevelAsync(string levelName) => Scenes.Request(levelName, false, true);
		public static void LoadLevelAdditive(string name) => Scenes.Request(name, true, false);
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) => Scenes.Request(levelName, true, true);

	}
}
