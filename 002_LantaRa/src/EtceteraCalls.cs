using UnityEngine;
using LantaRa;

/// Declared with the members its callers use; its behaviour comes with the store/menu jobs.
public class EtceteraCalls : Singleton<EtceteraCalls>
{
	public void ShowWebPage(string sUrl, bool bShowControls)
	{
	}
}
