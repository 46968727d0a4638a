// Stand-in for Unity's core enums (engine not available here).
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17,
		BlackBerryPlayer = 22,
	}

	/// <summary>
	/// Unity also declares ReachableViaCarrierDataNetwork (1), which this stub leaves out.
	/// </summary>
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2,
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	[Flags]
	public enum HideFlags
	{
		NotEditable = 8,
		HideAndDontSave = 61,
	}

	public enum SystemLanguage
	{
		English = 10,
		Spanish = 34,
		Unknown = 42,
	}
}
