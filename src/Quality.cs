using UnityEngine;

public static class Quality
{
	private const int m_kiHighQualityMinSize = 1280;

	/// <summary>
	/// High quality (".hd" bundles and art) when the longer screen side is at least 1280 pixels.
	/// </summary>
	public static bool UseHighQuality()
	{
		return Mathf.Max(Screen.width, Screen.height) >= m_kiHighQualityMinSize;
	}

	/// <summary>
	/// Suffix of the quality tier in the names of the Resources art: ".hd" or ".sd", as the bundles.
	/// </summary>
	public static string GetQualitySuffix()
	{
		return UseHighQuality() ? LantaRa.ABUtils.HighQualitySuffix : LantaRa.ABUtils.LowQualitySuffix;
	}
}
