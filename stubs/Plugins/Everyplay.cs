// Stand-in for the Everyplay gameplay-recording SDK; the real SDK is not available here.
// The device here has a recorder whose video goes nowhere: the recording calls keep the recording
// state (recording, paused, last recording) and log each change; no video or thumbnail is ever
// produced, so ThumbnailReadyAtFilePath and ReadyForRecording are never raised.
using System;
using System.IO;
using UnityEngine;

// Some events are declared for the game's handlers only: no service here ever raises them.
#pragma warning disable CS0067
public class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void ThumbnailReadyAtFilePathDelegate(string filePath);
	public delegate void ThumbnailLoadReadyDelegate(Texture2D texture);
	public delegate void ThumbnailLoadFailedDelegate(string error);

	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event ThumbnailReadyAtFilePathDelegate ThumbnailReadyAtFilePath;

	private static bool s_bRecording;
	private static bool s_bPaused;
	private static bool s_bHasLastRecording;

	/// <summary>The SDK runs on phones only.</summary>
	public static bool IsSupported()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static bool IsSingleCoreDevice()
	{
		return Environment.ProcessorCount == 1;
	}

	public static void SetLowMemoryDevice(bool state)
	{
		Debug.Log("Everyplay - low memory device: " + state);
	}

	public static void SetTargetFPS(int fps)
	{
		Debug.Log("Everyplay - target fps: " + fps);
	}

	public static bool IsRecording()
	{
		return s_bRecording;
	}

	public static bool IsPaused()
	{
		return s_bPaused;
	}

	public static void StartRecording()
	{
		s_bRecording = true;
		s_bPaused = false;
		Debug.Log("Everyplay - recording started");
	}

	public static void StopRecording()
	{
		if (s_bRecording)
		{
			s_bHasLastRecording = true;
			Debug.Log("Everyplay - recording stopped (the video goes nowhere)");
		}
		s_bRecording = false;
		s_bPaused = false;
	}

	public static void PauseRecording()
	{
		if (s_bRecording && !s_bPaused)
		{
			s_bPaused = true;
			Debug.Log("Everyplay - recording paused");
		}
	}

	public static void ResumeRecording()
	{
		if (s_bPaused)
		{
			s_bPaused = false;
			Debug.Log("Everyplay - recording resumed");
		}
	}

	public static void SetMetadata(string key, object val)
	{
		if (s_bRecording)
		{
			Debug.Log("Everyplay - recording metadata " + key + " = " + val);
		}
	}

	public static void PlayLastRecording()
	{
		Debug.Log(s_bHasLastRecording ? "Everyplay - no video player on this device" : "Everyplay - there is no recording to play");
	}

	public static void Show()
	{
		Debug.Log("Everyplay - the Everyplay view is not available on this device");
	}

	public static void LoadThumbnailFromFilePath(string filePath, ThumbnailLoadReadyDelegate readyDelegate, ThumbnailLoadFailedDelegate failedDelegate)
	{
		if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
		{
			if (failedDelegate != null)
			{
				failedDelegate("Thumbnail not found: " + filePath);
			}
			return;
		}
		// Textures carry no pixels in this engine: the thumbnail is a texture named after its file.
		Texture2D oTexture = new Texture2D();
		oTexture.name = filePath;
		if (readyDelegate != null)
		{
			readyDelegate(oTexture);
		}
	}
}
