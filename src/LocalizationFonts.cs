using UnityEngine;
using LantaRa;

/// <summary>
/// The sGUI font object for each language (a GameObject carrying an sGUIFont); languages without an
/// entry use the default font.
/// </summary>
public class LocalizationFonts : Singleton<LocalizationFonts>
{
	#region Variables
	[System.Serializable]
	public class LanguageFont
	{
		public SystemLanguage	m_eLanguage;
		public GameObject		m_oFont;
	}

	[SerializeField]
	private GameObject		m_oDefaultFont;

	[SerializeField]
	private LanguageFont[]	m_aoLanguageFonts;
	#endregion

	#region Methods
	/// <summary>
	/// Font object of Language.CurrentLanguage (may be null).
	/// </summary>
	public GameObject GetCurrentFont()
	{
		if (m_aoLanguageFonts != null)
		{
			for (int i = 0; i < m_aoLanguageFonts.Length; ++i)
			{
				if (m_aoLanguageFonts[i].m_eLanguage == Language.CurrentLanguage)
				{
					return m_aoLanguageFonts[i].m_oFont;
				}
			}
		}

		return m_oDefaultFont;
	}
	#endregion
}
