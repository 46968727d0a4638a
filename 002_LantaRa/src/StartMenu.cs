using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class StartMenu : MonoBehaviour
{
	private bool m_bIgnoreHide;

	/// <summary>
	/// While set, the next hide is skipped (MenuManager resets it).
	/// </summary>
	public bool IgnoreHide
	{
		get { return m_bIgnoreHide; }
		set { m_bIgnoreHide = value; }
	}

	public void Show()
	{
	}

	public void Show(bool bFirstLevels, bool bShowJump)
	{
	}

	public void Hide()
	{
	}
}
