// Stand-in for the Immersion TouchSense haptics SDK (TouchSense, TouchSenseEffectBundle); the real
// SDK is not available here. There is no vibration device: playing an effect records it (list read
// by tests) and logs it. An effect bundle here is plain text, one effect name per line; an effect's
// index is its line number.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TouchSense
{
	private static readonly TouchSense s_oInstance = new TouchSense();

	public static TouchSense instance
	{
		get { return s_oInstance; }
	}

	/// <summary>The player's haptics switch.</summary>
	public bool hapticsEnabled = true;
}

public class TouchSenseEffect
{
	public string name;
	public int index;
}

public class TouchSenseEffectBundle
{
	private static readonly List<string> s_asPlayed = new List<string>();
	private readonly List<TouchSenseEffect> m_aoEffects = new List<TouchSenseEffect>();

	/// <summary>Names of the effects played, oldest first.</summary>
	public static IReadOnlyList<string> PlayedEffects
	{
		get { return s_asPlayed; }
	}

	public TouchSenseEffectBundle(byte[] data)
	{
		string[] asLines = Encoding.UTF8.GetString(data).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string sLine in asLines)
		{
			if (sLine.Trim().Length > 0)
			{
				m_aoEffects.Add(new TouchSenseEffect { name = sLine.Trim(), index = m_aoEffects.Count });
			}
		}
	}

	/// <summary>The effect of that name, or null when the bundle has none.</summary>
	public TouchSenseEffect getEffect(string name)
	{
		return m_aoEffects.Find(e => e.name == name);
	}

	public void playEffect(string name)
	{
		TouchSenseEffect oEffect = getEffect(name);
		if (oEffect == null)
		{
			Debug.LogWarning("TouchSense - no effect " + name + " in the bundle");
			return;
		}
		s_asPlayed.Add(name);
		Debug.Log("TouchSense - played effect " + name + " (" + oEffect.index + "), no vibration device");
	}
}
