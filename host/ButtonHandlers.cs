// Host part of the scenes (not game code): in Unity a script generated per scene sat on the sGUIRoot,
// received the buttons' "<Button>_OnMouseUp" messages and called their handlers. This is that
// script; the scene builder fills its table, button name -> handler (a handler of the press is
// listed under the whole message, "<Button>_OnMouseDown").
using System;
using System.Collections.Generic;
using UnityEngine;

public class ButtonHandlers : MonoBehaviour, ISceneMessageTarget
{
	private const string m_ksOnMouseUp = "_OnMouseUp";

	private readonly Dictionary<string, Action> m_dicHandlers = new Dictionary<string, Action>();

	public void Add(string sButton, Action fnHandler)
	{
		m_dicHandlers[sButton] = fnHandler;
	}

	public bool ReceiveMessage(string sMethod, object oArg)
	{
		if (!m_dicHandlers.TryGetValue(sMethod, out Action fnHandler) && (!sMethod.EndsWith(m_ksOnMouseUp) || !m_dicHandlers.TryGetValue(sMethod.Substring(0, sMethod.Length - m_ksOnMouseUp.Length), out fnHandler)))
			return false;
		Debug.Log("Button " + sMethod);
		fnHandler();
		return true;
	}
}
