// Stand-in for the Google Play OBB downloader plugin (expansion files); the real plugin and the store
// are not available here. The expansion folder is Application.persistentDataPath + "/obb". The store
// installs the main expansion file with the app; here it is an empty placeholder file, written there
// the first time the folder is asked for (and by FetchOBB), since there is no store.
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
	// Android names the main expansion file main.<versionCode>.<package>.obb.
	private const string m_ksMainFileName = "main.1.local.game.obb";

	public static string GetExpansionFilePath()
	{
		string sFolder = Application.persistentDataPath + "/obb";
		if (!File.Exists(sFolder + "/" + m_ksMainFileName))
		{
			FetchOBB();
		}
		return sFolder;
	}

	/// <summary>The main expansion file in that folder, or null when it is not there.</summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null)
		{
			return null;
		}
		string sMain = expansionFilePath + "/" + m_ksMainFileName;
		return File.Exists(sMain) ? sMain : null;
	}

	public static void FetchOBB()
	{
		string sFolder = Application.persistentDataPath + "/obb";
		Directory.CreateDirectory(sFolder);
		File.WriteAllBytes(sFolder + "/" + m_ksMainFileName, new byte[0]);
		Debug.Log("GooglePlayDownloader - no store here: wrote the main expansion file as an empty placeholder in " + sFolder);
	}
}
