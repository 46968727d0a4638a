using UnityEngine;

public static class MessageUtils
{
	/// <summary>
	/// Consumes the current GUI touch: every sGUIRoot drops the button it is tracking and casts no
	/// ray until all fingers are lifted, so the touch that opened a screen cannot press a button in it.
	/// </summary>
	public static void ResetGUITouch()
	{
		Object[] aoRoots = Object.FindObjectsOfType(typeof(sGUIRoot));
		for (int i = 0; i < aoRoots.Length; ++i)
		{
			((sGUIRoot)aoRoots[i]).ResetForMenuChange();
		}
	}
}
