// Stand-in of Unity's Input, Touch, TouchPhase and KeyCode (the engine is not available here).
// There is no device: the host injects touches and key presses through EngineHost
// (SetTouches, PressKey). The injected state is latched at the start of each frame;
// "Down"/"Up" edges and touch phases are computed against the previous frame. As on a phone,
// touches also drive the mouse (mouse button 0 is held while a finger is down, mousePosition
// follows the first finger).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106,
		K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116,
		U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287,
		F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
	}

	public static class Input
	{
		// What the host injected (taken over at the start of the next frame).
		static readonly List<Touch> s_lPendingTouches = new List<Touch>();
		static readonly HashSet<KeyCode> s_hsPendingKeys = new HashSet<KeyCode>();

		// State of this frame and of the previous one.
		static Touch[] s_aoTouches = new Touch[0];
		static readonly Dictionary<int, Vector2> s_dicFingers = new Dictionary<int, Vector2>();
		static bool s_bButton0;
		static bool s_bPrevButton0;
		static HashSet<KeyCode> s_hsKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_hsPrevKeys = new HashSet<KeyCode>();

		public static int touchCount => s_aoTouches.Length;

		public static Touch[] touches => (Touch[])s_aoTouches.Clone();

		public static Vector3 mousePosition
		{
			get
			{
				if (s_aoTouches.Length > 0)
				{
					Vector2 v2 = s_aoTouches[0].position;
					return new Vector3(v2.x, v2.y, 0f);
				}
				return Vector3.zero;
			}
		}

		public static bool GetMouseButton(int button) => button == 0 && s_bButton0;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_bButton0 && !s_bPrevButton0;
		public static bool GetMouseButtonUp(int button) => button == 0 && !s_bButton0 && s_bPrevButton0;

		public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 ? GetMouseButton(0) : s_hsKeys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 ? GetMouseButtonDown(0) : s_hsKeys.Contains(key) && !s_hsPrevKeys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => key == KeyCode.Mouse0 ? GetMouseButtonUp(0) : !s_hsKeys.Contains(key) && s_hsPrevKeys.Contains(key);

		// The default input axes of a new Unity project.
		static KeyCode[] ButtonKeys(string buttonName)
		{
			switch (buttonName)
			{
				case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
				case "Cancel": return new[] { KeyCode.Escape };
				case "Submit": return new[] { KeyCode.Return };
				default: throw new ArgumentException("Input Button " + buttonName + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
			}
		}

		public static bool GetButtonDown(string buttonName)
		{
			KeyCode[] aeKeys = ButtonKeys(buttonName);
			return Array.Exists(aeKeys, GetKeyDown) && !Array.Exists(aeKeys, k => WasHeld(k));
		}

		public static bool GetButtonUp(string buttonName)
		{
			KeyCode[] aeKeys = ButtonKeys(buttonName);
			return Array.Exists(aeKeys, GetKeyUp) && !Array.Exists(aeKeys, GetKey);
		}

		static bool WasHeld(KeyCode key) => key == KeyCode.Mouse0 ? s_bPrevButton0 : s_hsPrevKeys.Contains(key);

		#region Host side (EngineHost)
		internal static void InjectTouches(Touch[] aoTouches)
		{
			s_lPendingTouches.Clear();
			if (aoTouches != null)
				s_lPendingTouches.AddRange(aoTouches);
		}

		internal static void InjectKey(KeyCode eKey) => s_hsPendingKeys.Add(eKey);

		/// <summary>Latches the injected state for the new frame and computes edges and phases.</summary>
		internal static void BeginFrame()
		{
			// Keys: down for the frame after PressKey, up the frame after that.
			s_hsPrevKeys = s_hsKeys;
			s_hsKeys = new HashSet<KeyCode>(s_hsPendingKeys);
			s_hsPendingKeys.Clear();

			// Touches: a new finger Began, a finger at a new place Moved, else Stationary;
			// a finger the host lifted is reported once more as Ended.
			var lFrame = new List<Touch>();
			var dicNow = new Dictionary<int, Vector2>();
			foreach (Touch oIn in s_lPendingTouches)
			{
				if (dicNow.ContainsKey(oIn.fingerId))
					continue;
				Touch oT = new Touch { fingerId = oIn.fingerId, position = oIn.position, tapCount = 1 };
				if (!s_dicFingers.TryGetValue(oIn.fingerId, out Vector2 v2Prev))
				{
					oT.phase = TouchPhase.Began;
				}
				else if (v2Prev != oIn.position)
				{
					oT.phase = TouchPhase.Moved;
					oT.deltaPosition = oIn.position - v2Prev;
				}
				else
				{
					oT.phase = TouchPhase.Stationary;
				}
				dicNow[oIn.fingerId] = oIn.position;
				lFrame.Add(oT);
			}
			foreach (KeyValuePair<int, Vector2> kv in s_dicFingers)
			{
				if (!dicNow.ContainsKey(kv.Key))
					lFrame.Add(new Touch { fingerId = kv.Key, position = kv.Value, phase = TouchPhase.Ended, tapCount = 1 });
			}
			s_dicFingers.Clear();
			foreach (KeyValuePair<int, Vector2> kv in dicNow)
				s_dicFingers[kv.Key] = kv.Value;
			s_aoTouches = lFrame.ToArray();

			// Mouse, with touches simulating button 0 as on a touch device.
			s_bPrevButton0 = s_bButton0;
			s_bButton0 = dicNow.Count > 0;
		}

		internal static void Reset()
		{
			s_lPendingTouches.Clear();
			s_hsPendingKeys.Clear();
			s_aoTouches = new Touch[0];
			s_dicFingers.Clear();
			s_bButton0 = false;
			s_bPrevButton0 = false;
			s_hsKeys = new HashSet<KeyCode>();
			s_hsPrevKeys = new HashSet<KeyCode>();
		}
		#endregion
	}
}
