// Stand-in of Unity's Screen, Resolution, SleepTimeout, Handheld, SystemInfo and Gizmos (the
// engine is not available here). There is no display: the screen is a size setting (default
// 1280x720, changed by SetResolution; EngineHost.Reset restores it), movies are only logged,
// gizmos draw nothing, and SystemInfo describes this machine.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class Screen
	{
		const int m_kiDefaultWidth = 1280;
		const int m_kiDefaultHeight = 720;
		const int m_kiDefaultRefresh = 60;

		static int s_iWidth = m_kiDefaultWidth;
		static int s_iHeight = m_kiDefaultHeight;

		// The display modes of a common 16:9 monitor, in ascending order as Unity lists them.
		static readonly int[,] s_aiModes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };

		public static int width => s_iWidth;
		public static int height => s_iHeight;

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static Resolution[] resolutions
		{
			get
			{
				var aoRes = new Resolution[s_aiModes.GetLength(0)];
				for (int i = 0; i < aoRes.Length; i++)
					aoRes[i] = new Resolution { width = s_aiModes[i, 0], height = s_aiModes[i, 1], refreshRate = m_kiDefaultRefresh };
				return aoRes;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			if (width <= 0 || height <= 0)
				return;
			s_iWidth = width;
			s_iHeight = height;
		}

		internal static void Reset()
		{
			s_iWidth = m_kiDefaultWidth;
			s_iHeight = m_kiDefaultHeight;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2,
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFill = 2,
	}

	public sealed class Handheld
	{
		/// <summary>There is no video device: the request is logged and nothing plays.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			return false;
		}
	}

	public sealed class SystemInfo
	{
		public static string operatingSystem => RuntimeInformation.OSDescription;

		public static string deviceModel
		{
			get
			{
				// What the firmware calls this machine (Linux), else the generic name Unity uses for PCs.
				const string m_ksDmi = "/sys/devices/virtual/dmi/id/product_name";
				try
				{
					if (File.Exists(m_ksDmi))
					{
						string sName = File.ReadAllText(m_ksDmi).Trim();
						if (sName.Length > 0)
							return sName;
					}
				}
				catch (IOException) { }
				catch (UnauthorizedAccessException) { }
				return "PC";
			}
		}
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
