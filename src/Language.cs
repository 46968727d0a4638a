using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Localised texts. Each sheet is a tab-separated text file Resources/Localization/SHEET.txt: a
/// header row "KEY", "FONT_SIZE", "LINE_WIDTH" and one column per language named as SystemLanguage
/// ("English", "Spanish", ...), then one row per key. Empty size cells mean the defaults; a
/// language missing from a sheet falls back to English.
/// </summary>
public static class Language
{
	#region Variables
	private const string	m_ksPath					= "Localization/";
	private const string	m_ksKeyColumn			= "KEY";
	private const string	m_ksFontSizeColumn		= "FONT_SIZE";
	private const string	m_ksLineWidthColumn		= "LINE_WIDTH";
	private const float		m_kfDefaultFontSize		= 0.5f;
	private const int		m_kiDefaultLineWidth		= 30;

	private class Entry
	{
		public Dictionary<string, string>	m_dicTexts		= new Dictionary<string, string>();
		public float						m_fFontSize		= m_kfDefaultFontSize;
		public int							m_iLineWidth	= m_kiDefaultLineWidth;
	}

	private static Dictionary<string, Dictionary<string, Entry>>	m_dicSheets			= new Dictionary<string, Dictionary<string, Entry>>();

	public delegate void LanguageEvent();
#pragma warning disable CS0067
	public static event LanguageEvent OnLanguageChanged;
#pragma warning restore CS0067
	#endregion

	#region Properties
	/// <summary>
	/// Language of the texts: the system language (nothing here changes it, so OnLanguageChanged is not raised).
	/// </summary>
	public static SystemLanguage CurrentLanguage
	{
		get { return Application.systemLanguage; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Text of sKey in sSheet; the key itself (and a warning) when the sheet has no such key.
	/// </summary>
	public static string Get(string sKey, string sSheet)
	{
		Entry oEntry = GetEntry(sKey, sSheet);
		if (oEntry == null)
		{
			return sKey;
		}

		string sText;
		if (oEntry.m_dicTexts.TryGetValue(CurrentLanguage.ToString(), out sText) && sText != string.Empty)
		{
			return sText;
		}

		if (oEntry.m_dicTexts.TryGetValue(SystemLanguage.English.ToString(), out sText))
		{
			return sText;
		}

		Debug.LogWarning("Language - No text for " + sKey + " in sheet " + sSheet);
		return sKey;
	}

	/// <param name="bUpperCase">True: the text in upper case (titles).</param>
	public static string Get(string sKey, string sSheet, bool bUpperCase)
	{
		string sText = Get(sKey, sSheet);
		return bUpperCase ? sText.ToUpper() : sText;
	}

	/// <summary>
	/// Font size for the text of sKey (the default when the sheet gives none).
	/// </summary>
	public static float GetFontSize(string sKey, string sSheet)
	{
		Entry oEntry = GetEntry(sKey, sSheet);
		return (oEntry != null) ? oEntry.m_fFontSize : m_kfDefaultFontSize;
	}

	/// <summary>
	/// Line width for the text of sKey (the default when the sheet gives none).
	/// </summary>
	public static int GetLineWidth(string sKey, string sSheet)
	{
		Entry oEntry = GetEntry(sKey, sSheet);
		return (oEntry != null) ? oEntry.m_iLineWidth : m_kiDefaultLineWidth;
	}

	private static Entry GetEntry(string sKey, string sSheet)
	{
		Dictionary<string, Entry> dicSheet = GetSheet(sSheet);

		Entry oEntry;
		if (sKey == null || !dicSheet.TryGetValue(sKey, out oEntry))
		{
			Debug.LogWarning("Language - Key " + sKey + " not found in sheet " + sSheet);
			return null;
		}

		return oEntry;
	}

	private static Dictionary<string, Entry> GetSheet(string sSheet)
	{
		Dictionary<string, Entry> dicSheet;
		if (m_dicSheets.TryGetValue(sSheet, out dicSheet))
		{
			return dicSheet;
		}

		dicSheet = new Dictionary<string, Entry>();
		m_dicSheets.Add(sSheet, dicSheet);

		TextAsset oFile = Resources.Load(m_ksPath + sSheet) as TextAsset;
		if (oFile == null)
		{
			Debug.LogWarning("Language - Sheet " + sSheet + " not found in Resources/" + m_ksPath);
			return dicSheet;
		}

		string[] asLines = oFile.text.Split('\n');
		string[] asHeader = asLines[0].TrimEnd('\r').Split('\t');

		for (int iLine = 1; iLine < asLines.Length; ++iLine)
		{
			string sLine = asLines[iLine].TrimEnd('\r');
			if (sLine == string.Empty)
			{
				continue;
			}

			string[] asCells = sLine.Split('\t');
			Entry oEntry = new Entry();
			string sKey = null;

			for (int iColumn = 0; iColumn < asHeader.Length && iColumn < asCells.Length; ++iColumn)
			{
				string sCell = asCells[iColumn];
				switch (asHeader[iColumn])
				{
					case m_ksKeyColumn:
						sKey = sCell;
						break;
					case m_ksFontSizeColumn:
						if (sCell != string.Empty)
						{
							oEntry.m_fFontSize = float.Parse(sCell, CultureInfo.InvariantCulture);
						}
						break;
					case m_ksLineWidthColumn:
						if (sCell != string.Empty)
						{
							oEntry.m_iLineWidth = int.Parse(sCell, CultureInfo.InvariantCulture);
						}
						break;
					default:
						oEntry.m_dicTexts[asHeader[iColumn]] = sCell;
						break;
				}
			}

			if (sKey != null)
			{
				dicSheet[sKey] = oEntry;
			}
		}

		return dicSheet;
	}
	#endregion
}
