// Stand-in for the iTween tweening library (the real library is not available here).
// Like the real one, every tween is an iTween component added to the tweened GameObject and
// advanced in its Update; callbacks are reached by name with SendMessage. Only the calls and
// hashtable keys the game uses are implemented: ValueTo, MoveTo (position or path), ScaleTo,
// ColorTo, Stop, StopByName, Pause, Resume; keys from, to, position, path, scale, color, time,
// delay, easetype, ignoretimescale, name, onstart/onupdate/oncomplete (+target, +params).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}

	// The library's defaults.
	private const float m_kfDefaultTime = 1f;
	private const EaseType m_keDefaultEase = EaseType.easeOutExpo;

	private Hashtable m_oArgs;
	private string m_sType;       // "value", "move", "scale", "color"
	private string m_sMethod;     // "to", or the value kind of a ValueTo: "float", "vector2", "vector3", "color"
	private string m_sName;
	private float m_fTime;
	private float m_fDelay;
	private EaseType m_eEase;
	private bool m_bRealTime;
	private bool m_bIsChild;

	private bool m_bLaunched;
	private bool m_bRunning;
	private bool m_bDisposed;
	private float m_fRunningTime;
	private float m_fPercentage;

	private float[] m_afFloats;
	private Vector3[] m_av3Vectors;
	private Vector2[] m_av2Vectors;
	private Color[] m_acColors;
	private Vector3[] m_av3Path;
	private Renderer m_oRenderer;
	private UnityEngine.UI.Graphic m_oGraphic;

	#region Public API
	public static Hashtable Hash(params object[] args)
	{
		Hashtable oTable = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			oTable.Add(args[i], args[i + 1]);
		}
		return oTable;
	}

	/// <summary>Passes a value between "from" and "to" to the "onupdate" callback every frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
		{
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		Type tFrom = args["from"].GetType();
		if (tFrom != args["to"].GetType())
		{
			Debug.LogError("iTween Error: ValueTo() 'from' and 'to' values must be of the same type.");
			return;
		}
		args["type"] = "value";
		if (tFrom == typeof(float)) args["method"] = "float";
		else if (tFrom == typeof(Vector3)) args["method"] = "vector3";
		else if (tFrom == typeof(Vector2)) args["method"] = "vector2";
		else if (tFrom == typeof(Color)) args["method"] = "color";
		else
		{
			Debug.LogError("iTween Error: ValueTo() only works with float, Vector2, Vector3 or Color values.");
			return;
		}
		if (!args.Contains("easetype"))
		{
			args["easetype"] = EaseType.linear;
		}
		Launch(target, args);
	}

	/// <summary>Moves to "position", or along "path" (a Catmull-Rom curve through the points).</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "move";
		args["method"] = "to";
		Launch(target, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "scale";
		args["method"] = "to";
		Launch(target, args);
	}

	/// <summary>Fades the colour of the Renderer's material (or of the UI Graphic), children included.</summary>
	public static void ColorTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (!args.Contains("includechildren") || (bool)args["includechildren"])
		{
			for (int i = 0; i < target.transform.childCount; i++)
			{
				Hashtable oChildArgs = (Hashtable)args.Clone();
				oChildArgs["ischild"] = true;
				ColorTo(target.transform.GetChild(i).gameObject, oChildArgs);
			}
		}
		if (!args.Contains("easetype"))
		{
			args["easetype"] = EaseType.linear;
		}
		args["type"] = "color";
		args["method"] = "to";
		Launch(target, args);
	}

	/// <summary>Removes every tween of the object; no oncomplete is sent.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween oTween in target.GetComponents<iTween>())
		{
			oTween.Dispose();
		}
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween oTween in target.GetComponents<iTween>())
		{
			if (oTween.m_sName == name)
			{
				oTween.Dispose();
			}
		}
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween oTween in target.GetComponents<iTween>())
		{
			oTween.enabled = false;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween oTween in target.GetComponents<iTween>())
		{
			oTween.enabled = true;
		}
	}
	#endregion

	#region Launch
	// Copies the table (the caller may reuse it), lower-cases the keys and turns ints/doubles into floats.
	private static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable oClean = new Hashtable(args.Count);
		foreach (DictionaryEntry oEntry in args)
		{
			object oValue = oEntry.Value;
			if (oValue is int) oValue = (float)(int)oValue;
			else if (oValue is double) oValue = (float)(double)oValue;
			oClean[oEntry.Key.ToString().ToLower()] = oValue;
		}
		return oClean;
	}

	private static void Launch(GameObject target, Hashtable args)
	{
		iTween oTween = target.AddComponent<iTween>();
		oTween.Setup(args);
	}

	private void Setup(Hashtable args)
	{
		m_oArgs = args;
		m_sType = (string)args["type"];
		m_sMethod = (string)args["method"];
		m_sName = args.Contains("name") ? (string)args["name"] : null;
		// Only the time key sets the duration in this stub. A speed key, from which iTween works
		// out the time of a tween, is not read.
		m_fTime = args.Contains("time") ? Convert.ToSingle(args["time"]) : m_kfDefaultTime;
		m_fDelay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		m_bRealTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		m_bIsChild = args.Contains("ischild");
		m_eEase = m_keDefaultEase;
		if (args.Contains("easetype"))
		{
			object oEase = args["easetype"];
			if (oEase is EaseType)
			{
				m_eEase = (EaseType)oEase;
			}
			else if (!Enum.TryParse(oEase.ToString(), true, out m_eEase))
			{
				Debug.LogWarning("iTween: Unsupported easeType supplied! Default will be used.");
				m_eEase = m_keDefaultEase;
			}
		}
		m_bLaunched = true;
	}
	#endregion

	#region Frame loop
	private void Start()
	{
		if (m_bLaunched && !m_bDisposed && m_fDelay <= 0f)
		{
			TweenStart();
		}
	}

	private void Update()
	{
		if (!m_bLaunched || m_bDisposed || !enabled)
		{
			return;
		}
		float fDelta = m_bRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!m_bRunning)
		{
			// Waiting for the delay to run out.
			m_fDelay -= fDelta;
			if (m_fDelay > 0f)
			{
				return;
			}
			TweenStart();
			if (m_bDisposed)
			{
				return;
			}
		}
		if (m_fPercentage < 1f)
		{
			Apply();
			SendCallback("onupdate");
			m_fRunningTime += fDelta;
			m_fPercentage = m_fTime > 0f ? m_fRunningTime / m_fTime : 1f;
		}
		else
		{
			TweenComplete();
		}
	}

	private void TweenStart()
	{
		SendCallback("onstart");
		ConflictCheck();
		if (m_bDisposed)
		{
			return;
		}
		GenerateTargets();
		m_bRunning = true;
	}

	private void TweenComplete()
	{
		m_bRunning = false;
		m_fPercentage = 1f;
		Apply();
		if (m_sType == "value")
		{
			SendCallback("onupdate");
		}
		// Here the tween always ends at completion. A looptype key, which iTween reads to loop or
		// ping-pong the tween, is not read in this stub.
		Dispose();
		SendCallback("oncomplete");
	}

	private void Dispose()
	{
		if (m_bDisposed)
		{
			return;
		}
		m_bDisposed = true;
		m_bRunning = false;
		Destroy(this);
	}

	// A tween of the same kind that starts replaces the one running on the object, unless both are
	// identical, in which case the newcomer is dropped. ValueTo tweens never conflict.
	private void ConflictCheck()
	{
		if (m_sType == "value")
		{
			return;
		}
		foreach (iTween oOther in GetComponents<iTween>())
		{
			if (oOther == this || !oOther.m_bRunning || oOther.m_bDisposed || oOther.m_sType != m_sType || oOther.m_sMethod != m_sMethod)
			{
				continue;
			}
			if (SameArgs(oOther.m_oArgs, m_oArgs))
			{
				Dispose();
				return;
			}
			oOther.Dispose();
		}
	}

	private static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
		{
			return false;
		}
		foreach (DictionaryEntry oEntry in b)
		{
			if (!a.Contains(oEntry.Key) || !Equals(a[oEntry.Key], oEntry.Value))
			{
				return false;
			}
		}
		return true;
	}

	private void SendCallback(string sCallback)
	{
		if (m_bIsChild || !m_oArgs.Contains(sCallback))
		{
			return;
		}
		if (!(m_oArgs[sCallback] is string))
		{
			Debug.LogError("iTween Error: Callback method references must be passed as a String!");
			Dispose();
			return;
		}
		GameObject oTarget = m_oArgs.Contains(sCallback + "target") ? (GameObject)m_oArgs[sCallback + "target"] : gameObject;
		if (oTarget == null)
		{
			return;
		}
		string sMethod = (string)m_oArgs[sCallback];
		if (m_oArgs.Contains(sCallback + "params"))
		{
			oTarget.SendMessage(sMethod, m_oArgs[sCallback + "params"], SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			oTarget.SendMessage(sMethod, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

	#region Targets
	private void GenerateTargets()
	{
		switch (m_sType)
		{
			case "value":
				switch (m_sMethod)
				{
					case "float":
						m_afFloats = new float[] { (float)m_oArgs["from"], (float)m_oArgs["to"], 0f };
						break;
					case "vector3":
						m_av3Vectors = new Vector3[] { (Vector3)m_oArgs["from"], (Vector3)m_oArgs["to"], Vector3.zero };
						break;
					case "vector2":
						m_av2Vectors = new Vector2[] { (Vector2)m_oArgs["from"], (Vector2)m_oArgs["to"], Vector2.zero };
						break;
					case "color":
						m_acColors = new Color[] { (Color)m_oArgs["from"], (Color)m_oArgs["to"], (Color)m_oArgs["from"] };
						break;
				}
				break;
			case "move":
				if (m_oArgs.Contains("path"))
				{
					GeneratePath();
				}
				else
				{
					// The position key must hold a Vector3 in this stub; a Transform, which iTween
					// also accepts, does not pass this cast. The x, y, z and islocal keys that
					// iTween reads are ignored here, so the move is always to a world position.
					m_av3Vectors = new Vector3[] { transform.position, (Vector3)m_oArgs["position"], transform.position };
				}
				break;
			case "scale":
				// The scale key must hold a Vector3 in this stub; a Transform, which iTween also
				// accepts for scale, does not pass this cast. The x, y and z keys are not read.
				m_av3Vectors = new Vector3[] { transform.localScale, (Vector3)m_oArgs["scale"], transform.localScale };
				break;
			case "color":
				// This stub fades only the Renderer's single material, while iTween fades every
				// entry of its materials array. A Light's colour, which iTween also fades, is left
				// unchanged here. With neither a Renderer nor a UI Graphic, the tween runs but
				// changes nothing.
				m_oRenderer = GetComponent<Renderer>();
				m_oGraphic = m_oRenderer == null ? GetComponent<UnityEngine.UI.Graphic>() : null;
				Color oFrom = m_oRenderer != null ? m_oRenderer.material.color : (m_oGraphic != null ? m_oGraphic.color : Color.white);
				// Without a color key the target is the start colour, so this tween changes
				// nothing. The r, g, b and a keys that iTween reads for single channels are
				// ignored here.
				m_acColors = new Color[] { oFrom, m_oArgs.Contains("color") ? (Color)m_oArgs["color"] : oFrom, oFrom };
				break;
		}
	}

	// As the library does: when the object is not at the first point the path starts from where it
	// is, and one extra control point is added before the start and after the end.
	private void GeneratePath()
	{
		// Only a Vector3[] path is accepted in this stub; iTween also accepts a Transform[] path.
		Vector3[] av3Supplied = (Vector3[])m_oArgs["path"];
		bool bPlotStart = transform.position != av3Supplied[0];
		int iOffset = bPlotStart ? 3 : 2;
		Vector3[] av3Points = new Vector3[av3Supplied.Length + iOffset];
		if (bPlotStart)
		{
			av3Points[1] = transform.position;
		}
		Array.Copy(av3Supplied, 0, av3Points, bPlotStart ? 2 : 1, av3Supplied.Length);
		av3Points[0] = av3Points[1] + (av3Points[1] - av3Points[2]);
		int iLast = av3Points.Length - 1;
		av3Points[iLast] = av3Points[iLast - 1] + (av3Points[iLast - 1] - av3Points[iLast - 2]);
		m_av3Path = av3Points;
	}

	private static Vector3 Interp(Vector3[] pts, float t)
	{
		int iSections = pts.Length - 3;
		int iCurrent = Math.Min((int)Math.Floor(t * iSections), iSections - 1);
		float u = t * iSections - iCurrent;
		Vector3 a = pts[iCurrent];
		Vector3 b = pts[iCurrent + 1];
		Vector3 c = pts[iCurrent + 2];
		Vector3 d = pts[iCurrent + 3];
		return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}

	private void Apply()
	{
		float p = m_fPercentage;
		switch (m_sType)
		{
			case "value":
				switch (m_sMethod)
				{
					case "float":
						m_afFloats[2] = Ease(m_afFloats[0], m_afFloats[1], p);
						m_oArgs["onupdateparams"] = m_afFloats[2];
						break;
					case "vector3":
						m_av3Vectors[2] = EaseVector(m_av3Vectors[0], m_av3Vectors[1], p);
						m_oArgs["onupdateparams"] = m_av3Vectors[2];
						break;
					case "vector2":
						m_av2Vectors[2] = new Vector2(Ease(m_av2Vectors[0].x, m_av2Vectors[1].x, p), Ease(m_av2Vectors[0].y, m_av2Vectors[1].y, p));
						m_oArgs["onupdateparams"] = m_av2Vectors[2];
						break;
					case "color":
						m_acColors[2] = EaseColor(m_acColors[0], m_acColors[1], p);
						m_oArgs["onupdateparams"] = m_acColors[2];
						break;
				}
				break;
			case "move":
				if (m_av3Path != null)
				{
					transform.position = Interp(m_av3Path, Mathf.Clamp(Ease(0f, 1f, p), 0f, 1f));
				}
				else
				{
					m_av3Vectors[2] = EaseVector(m_av3Vectors[0], m_av3Vectors[1], p);
					transform.position = m_av3Vectors[2];
				}
				break;
			case "scale":
				m_av3Vectors[2] = EaseVector(m_av3Vectors[0], m_av3Vectors[1], p);
				transform.localScale = m_av3Vectors[2];
				break;
			case "color":
				m_acColors[2] = EaseColor(m_acColors[0], m_acColors[1], p);
				if (m_oRenderer != null)
				{
					m_oRenderer.material.color = m_acColors[2];
				}
				else if (m_oGraphic != null)
				{
					m_oGraphic.color = m_acColors[2];
				}
				break;
		}
	}

	private Vector3 EaseVector(Vector3 a, Vector3 b, float p)
	{
		return new Vector3(Ease(a.x, b.x, p), Ease(a.y, b.y, p), Ease(a.z, b.z, p));
	}

	private Color EaseColor(Color a, Color b, float p)
	{
		return new Color(Ease(a.r, b.r, p), Ease(a.g, b.g, p), Ease(a.b, b.b, p), Ease(a.a, b.a, p));
	}
	#endregion

	#region Easing (Robert Penner's equations, as the library uses them)
	private float Ease(float start, float end, float value)
	{
		return Ease(m_eEase, start, end, value);
	}

	private static float Ease(EaseType eEase, float start, float end, float value)
	{
		const float PI = (float)Math.PI;
		float s;
		switch (eEase)
		{
			case EaseType.linear:
				return start + (end - start) * value;
			case EaseType.spring:
				value = Mathf.Clamp01(value);
				value = (Mathf.Sin(value * PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
				return start + (end - start) * value;
			case EaseType.easeInQuad:
				end -= start; return end * value * value + start;
			case EaseType.easeOutQuad:
				end -= start; return -end * value * (value - 2) + start;
			case EaseType.easeInOutQuad:
				value /= .5f; end -= start;
				if (value < 1) return end / 2 * value * value + start;
				value--; return -end / 2 * (value * (value - 2) - 1) + start;
			case EaseType.easeInCubic:
				end -= start; return end * value * value * value + start;
			case EaseType.easeOutCubic:
				value--; end -= start; return end * (value * value * value + 1) + start;
			case EaseType.easeInOutCubic:
				value /= .5f; end -= start;
				if (value < 1) return end / 2 * value * value * value + start;
				value -= 2; return end / 2 * (value * value * value + 2) + start;
			case EaseType.easeInQuart:
				end -= start; return end * value * value * value * value + start;
			case EaseType.easeOutQuart:
				value--; end -= start; return -end * (value * value * value * value - 1) + start;
			case EaseType.easeInOutQuart:
				value /= .5f; end -= start;
				if (value < 1) return end / 2 * value * value * value * value + start;
				value -= 2; return -end / 2 * (value * value * value * value - 2) + start;
			case EaseType.easeInQuint:
				end -= start; return end * value * value * value * value * value + start;
			case EaseType.easeOutQuint:
				value--; end -= start; return end * (value * value * value * value * value + 1) + start;
			case EaseType.easeInOutQuint:
				value /= .5f; end -= start;
				if (value < 1) return end / 2 * value * value * value * value * value + start;
				value -= 2; return end / 2 * (value * value * value * value * value + 2) + start;
			case EaseType.easeInSine:
				end -= start; return -end * Mathf.Cos(value * (PI / 2)) + end + start;
			case EaseType.easeOutSine:
				end -= start; return end * Mathf.Sin(value * (PI / 2)) + start;
			case EaseType.easeInOutSine:
				end -= start; return -end / 2 * (Mathf.Cos(PI * value) - 1) + start;
			case EaseType.easeInExpo:
				end -= start; return end * Mathf.Pow(2, 10 * (value - 1)) + start;
			case EaseType.easeOutExpo:
				end -= start; return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
			case EaseType.easeInOutExpo:
				value /= .5f; end -= start;
				if (value < 1) return end / 2 * Mathf.Pow(2, 10 * (value - 1)) + start;
				value--; return end / 2 * (-Mathf.Pow(2, -10 * value) + 2) + start;
			case EaseType.easeInCirc:
				end -= start; return -end * (Mathf.Sqrt(1 - value * value) - 1) + start;
			case EaseType.easeOutCirc:
				value--; end -= start; return end * Mathf.Sqrt(1 - value * value) + start;
			case EaseType.easeInOutCirc:
				value /= .5f; end -= start;
				if (value < 1) return -end / 2 * (Mathf.Sqrt(1 - value * value) - 1) + start;
				value -= 2; return end / 2 * (Mathf.Sqrt(1 - value * value) + 1) + start;
			case EaseType.easeInBounce:
				end -= start; return end - Ease(EaseType.easeOutBounce, 0, end, 1f - value) + start;
			case EaseType.easeOutBounce:
				end -= start;
				if (value < (1 / 2.75f)) return end * (7.5625f * value * value) + start;
				if (value < (2 / 2.75f)) { value -= (1.5f / 2.75f); return end * (7.5625f * value * value + .75f) + start; }
				if (value < (2.5f / 2.75f)) { value -= (2.25f / 2.75f); return end * (7.5625f * value * value + .9375f) + start; }
				value -= (2.625f / 2.75f); return end * (7.5625f * value * value + .984375f) + start;
			case EaseType.easeInOutBounce:
				end -= start;
				if (value < 0.5f) return Ease(EaseType.easeInBounce, 0, end, value * 2) * 0.5f + start;
				return Ease(EaseType.easeOutBounce, 0, end, value * 2 - 1f) * 0.5f + end * 0.5f + start;
			case EaseType.easeInBack:
				end -= start; s = 1.70158f; return end * value * value * ((s + 1) * value - s) + start;
			case EaseType.easeOutBack:
				s = 1.70158f; end -= start; value = value - 1; return end * (value * value * ((s + 1) * value + s) + 1) + start;
			case EaseType.easeInOutBack:
				s = 1.70158f * 1.525f; end -= start; value /= .5f;
				if (value < 1) return end / 2 * (value * value * ((s + 1) * value - s)) + start;
				value -= 2; return end / 2 * (value * value * ((s + 1) * value + s) + 2) + start;
			case EaseType.easeInElastic:
			case EaseType.easeOutElastic:
			case EaseType.easeInOutElastic:
				return Elastic(eEase, start, end, value);
			case EaseType.punch:
				return start + Punch(end - start, value);
		}
		return start + (end - start) * value;
	}

	private static float Elastic(EaseType eEase, float start, float end, float value)
	{
		const float PI = (float)Math.PI;
		end -= start;
		float p = .3f;
		float a = end;
		float s = p / 4;
		if (value == 0) return start;
		if (eEase == EaseType.easeInElastic)
		{
			if (value == 1) return start + end;
			value -= 1;
			return -(a * Mathf.Pow(2, 10 * value) * Mathf.Sin((value - s) * (2 * PI) / p)) + start;
		}
		if (eEase == EaseType.easeOutElastic)
		{
			if (value == 1) return start + end;
			return a * Mathf.Pow(2, -10 * value) * Mathf.Sin((value - s) * (2 * PI) / p) + end + start;
		}
		value /= 0.5f;
		if (value == 2) return start + end;
		value -= 1;
		if (value < 0) return -0.5f * (a * Mathf.Pow(2, 10 * value) * Mathf.Sin((value - s) * (2 * PI) / p)) + start;
		return a * Mathf.Pow(2, -10 * value) * Mathf.Sin((value - s) * (2 * PI) / p) * 0.5f + end + start;
	}

	private static float Punch(float amplitude, float value)
	{
		const float PI = (float)Math.PI;
		if (value == 0 || value == 1) return 0;
		float period = 0.3f;
		return amplitude * Mathf.Pow(2, -10 * value) * Mathf.Sin(value * (2 * PI) / period);
	}
	#endregion
}
