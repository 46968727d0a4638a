using UnityEngine;
using LantaRa;

/// <summary>
/// The studio's wrapper of the Prime31 Etcetera plugin: opens web pages in the plugin's web view.
/// </summary>
public class EtceteraCalls : Singleton<EtceteraCalls>
{
	public void ShowWebPage(string sUrl, bool bShowControls)
	{
		// The Android web view has no controls to show or hide.
		EtceteraAndroid.showWebView(sUrl);
	}
}
