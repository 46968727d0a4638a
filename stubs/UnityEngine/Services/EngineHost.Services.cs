// Stand-in of the Unity player, services part (the engine is not available here): the frame
// hooks of EngineHost for input, PlayerPrefs, WWW and asset bundles, and the host's API to inject
// input and to register what Resources.Load finds.
using System;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static int s_iServiceFrame;

		/// <summary>Frames begun since the last Reset (WWW and bundle requests finish on a later one).</summary>
		internal static int ServiceFrame => s_iServiceFrame;

		#region Input
		/// <summary>The fingers on the screen from the next frame on, held until changed (none: all lifted).
		/// Phases are worked out frame to frame: Began, Moved/Stationary, then Ended once a finger is gone.</summary>
		public static void SetTouches(params Touch[] touches) => Input.InjectTouches(touches);

		/// <summary>A key press: down during the next frame, up the frame after.</summary>
		public static void PressKey(KeyCode key) => Input.InjectKey(key);
		#endregion

		/// <summary>The clip an Animation was last told to play (null: none yet); clips move nothing here, so the host shows it.</summary>
		public static string LastPlayedClip(Animation animation) => animation.LastPlayed;

		#region Resources
		/// <summary>A prefab Resources.Load(path) returns; build runs once, on first load, as a prefab asset.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) => Resources.Register(path, () => CreatePrefab(build));

		/// <summary>Any other asset (a clip, a texture...) that Resources.Load(path) returns; built once, on first load.</summary>
		public static void RegisterResource(string path, Func<Object> build) => Resources.Register(path, build);
		#endregion

		static partial void ResetServices()
		{
			s_iServiceFrame = 0;
			Input.Reset();
			PlayerPrefs.Forget();
			WWW.Reset();
			AssetBundle.Reset();
			Resources.Reset();
			Screen.Reset();
		}

		static partial void BeginFrameServices()
		{
			s_iServiceFrame++;
			Input.BeginFrame();
			WWW.BeginFrame(s_iServiceFrame);
			AssetBundle.BeginFrame(s_iServiceFrame);
		}

		static partial void QuitServices()
		{
			PlayerPrefs.SaveIfLoaded();
		}
	}
}
