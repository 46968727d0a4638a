// The start: plays the Unity player. Registers the scene builders, loads scene 0 and runs frames
// only when a command asks for time. Commands, one a line, from standard input:
//   tap <button> | send <object> <message> [true|false] | wait <seconds> | key <KeyCode>
//   drag <x1> <y1> <x2> <y2> | show | quit
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--platform")
				EngineHost.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
			else if (args[i] == "--data")
				EngineHost.PersistentDataPath = args[i + 1];
		}
		SceneBuilders.RegisterAll();
		EngineHost.LoadFirstScene();

		string sLine;
		while (!EngineHost.HasQuit && (sLine = Console.ReadLine()) != null)
		{
			sLine = sLine.Trim();
			if (sLine.Length == 0 || sLine.StartsWith("#"))
				continue;
			Console.WriteLine("> " + sLine);
			string sError = Run(sLine);
			if (sError != null)
				Console.WriteLine("? " + sError);
		}
		if (!EngineHost.HasQuit)
			EngineHost.Quit();
		return 0;
	}

	/// <summary>Runs one command; returns an error text or null.</summary>
	public static string Run(string sLine)
	{
		string[] asArgs = sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (asArgs[0])
			{
				case "tap": return Tap(asArgs[1]);
				case "send": return Send(asArgs[1], asArgs[2], asArgs.Length > 3 ? asArgs[3] : null);
				case "wait": EngineHost.RunFor(Float(asArgs[1])); return null;
				case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), asArgs[1])); EngineHost.Step(); EngineHost.Step(); return null;
				case "drag": Drag(new Vector2(Float(asArgs[1]), Float(asArgs[2])), new Vector2(Float(asArgs[3]), Float(asArgs[4]))); return null;
				case "show": Console.Write(Show()); return null;
				case "quit": EngineHost.Quit(); return null;
				default: return "unknown command " + asArgs[0];
			}
		}
		catch (IndexOutOfRangeException)
		{
			return "missing argument";
		}
		catch (FormatException e)
		{
			return e.Message;
		}
		catch (ArgumentException e)
		{
			return e.Message;
		}
	}

	static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>A finger on the button's screen place for three frames, then lifted; a world object
	/// with a collider (a slot, a circle) is found by name and reached through the main camera.</summary>
	static string Tap(string sButton)
	{
		sGUIButton oButton = UnityEngine.Object.FindObjectsOfType<sGUIButton>().FirstOrDefault(b => b.name == sButton && b.gameObject.activeInHierarchy);
		Collider oWorld = oButton != null ? null : UnityEngine.Object.FindObjectsOfType<Collider>().FirstOrDefault(c => c.name == sButton && c.gameObject.activeInHierarchy);
		if (oButton == null && oWorld == null)
			return "no active button " + sButton;
		Camera oCamera = oButton != null ? oButton.sRoot.GUICamera.camera : Camera.main;
		Vector3 v3Screen = oCamera.WorldToScreenPoint((oButton != null ? oButton.transform : oWorld.transform).position);
		Touch oTouch = new Touch { fingerId = 0, position = new Vector2(v3Screen.x, v3Screen.y) };
		EngineHost.SetTouches(oTouch);
		for (int i = 0; i < 3; i++)
			EngineHost.Step();
		EngineHost.SetTouches();
		EngineHost.Step();
		EngineHost.Step();
		return null;
	}

	/// <summary>A finger from one screen point to another over half a second.</summary>
	static void Drag(Vector2 v2From, Vector2 v2To)
	{
		const int m_kiFrames = 15;
		for (int i = 0; i <= m_kiFrames; i++)
		{
			EngineHost.SetTouches(new Touch { fingerId = 0, position = v2From + (v2To - v2From) * ((float)i / m_kiFrames) });
			EngineHost.Step();
		}
		EngineHost.SetTouches();
		EngineHost.Step();
	}

	// The messages that Unity, the OS or a button hidden in this build would send; send takes no other.
	static readonly string[] m_asSendable = { "OnApplicationPause", "iOSMemoryWarningReceiver", "RealBackButtonPressed", "GoToMainMenu" };

	static string Send(string sObject, string sMethod, string sArg)
	{
		if (!m_asSendable.Contains(sMethod))
			return "send takes only " + string.Join(", ", m_asSendable);
		GameObject oTarget = GameObject.Find(sObject);
		if (oTarget == null)
			return "no active object " + sObject;
		if (sArg == null)
			oTarget.SendMessage(sMethod);
		else
			oTarget.SendMessage(sMethod, bool.Parse(sArg));
		EngineHost.Step();
		return null;
	}

	/// <summary>The screen as text: the active objects as a tree, buttons marked (and objects animated out), label texts quoted, image textures and playing sounds named.</summary>
	public static string Show()
	{
		StringBuilder oOut = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (GameObject oRoot in EngineHost.AllGameObjects.Where(o => o.transform.parent == null && o.activeSelf))
			ShowTree(oRoot.transform, 1, oOut);
		return oOut.ToString();
	}

	static void ShowTree(Transform oNode, int iDepth, StringBuilder oOut)
	{
		oOut.Append(new string(' ', iDepth * 2)).Append(oNode.name);
		if (oNode.GetComponent<sGUIButton>() != null)
			oOut.Append(" [button]");
		// An object whose last clip took it out (GUI_Button_Out, ...) is off the screen.
		Animation oAnimation = oNode.GetComponent<Animation>();
		if (oAnimation != null && (EngineHost.LastPlayedClip(oAnimation) ?? "").EndsWith("_Out"))
			oOut.Append(" (out)");
		sGUILabel oLabel = oNode.GetComponent<sGUILabel>();
		if (oLabel != null && oLabel.enabled)
			oOut.Append(" \"").Append(oLabel.text).Append('"');
		UnityEngine.UI.Text oText = oNode.GetComponent<UnityEngine.UI.Text>();
		if (oText != null && oText.enabled)
			oOut.Append(" \"").Append(oText.text).Append('"');
		sGUIImage oImage = oNode.GetComponent<sGUIImage>();
		if (oImage != null && oImage.BaseTexture != null)
			oOut.Append(" <").Append(oImage.BaseTexture.name).Append('>');
		BaseEnemy oEnemy = oNode.GetComponent<BaseEnemy>();
		if (oEnemy != null)
			oOut.Append(string.Format(CultureInfo.InvariantCulture, " energy {0:0.#}, {1:0.0} from the centre", oEnemy.Energy, oEnemy.EnemyMovement.GetDistanceFromCenter(true, 0)));
		AudioSource oSound = oNode.GetComponent<AudioSource>();
		if (oSound != null && oSound.isPlaying && oSound.clip != null)
			oOut.Append(" (playing ").Append(oSound.clip.name).Append(')');
		oOut.Append('\n');
		foreach (Transform oChild in oNode)
		{
			if (oChild.gameObject.activeSelf)
				ShowTree(oChild, iDepth + 1, oOut);
		}
	}
}
