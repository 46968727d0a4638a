/*
 * A component kept alive across scenes loads a haptic effect bundle at startup and plays named
 * effects from it. Awake first looks for a file in the app's persistent data folder and loads it
 * as an AssetBundle through a coroutine. If that file is absent, it falls back to a TextAsset in
 * Resources. Either path builds m_oSABundle from the asset's bytes and then logs the known
 * effects. PlayEffect does nothing while haptics are switched off or until a load has set the
 * bundle, which can happen a few frames after Awake.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class SA_Haptic : MonoBehaviour 
{
	/// <summary>
	/// Asset name looked up both inside the downloaded AssetBundle and in Resources, so both
	/// sources must store the effect data under this same name.
	/// </summary>
	private const string 			m_ksSABundleName					= "SLEEP_ATTACK_TA";
	/// <summary>
	/// Stays null until one of the loads succeeds; TestSABundle and PlayEffect both skip their work
	/// while it is null.
	/// </summary>
	private TouchSenseEffectBundle 	m_oSABundle							= null;
	
	//SINGLETON DESIGN PATTERN
	private static SA_Haptic		m_instance 							= null;
	/// <summary>
	/// Lazy accessor: reuses the cached field, then any SA_Haptic already in the scene, and only if
	/// none exists creates a new GameObject carrying the component, whose Awake then starts
	/// loading.
	/// </summary>
	public static SA_Haptic instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<SA_Haptic>();
				if (m_instance == null)
				{
					GameObject container = new GameObject();
					container.name = "SA_Haptic";
					m_instance = container.AddComponent<SA_Haptic>();
				}
			}
			return m_instance;
		}
	}
	
	void Awake () 
	{
		// Keeps this object, and with it the loaded bundle, alive across scene loads.
		DontDestroyOnLoad(gameObject);
		if (File.Exists(Application.persistentDataPath + "/sleep_attack_ta"))
		{
			// Loading continues inside the coroutine, so on this branch m_oSABundle is still null
			// when Awake returns; version 0 is passed to the cache lookup.
			StartCoroutine(LoadFromSD("file:///" + Application.persistentDataPath + "/sleep_attack_ta", 0));
		}
		else 
		{
			Debug.Log("Haptic - File sleep_attack_ta doesn't exists at path: " + Application.persistentDataPath);
			
			// Try to load the Haptic File from the Resources folder
			TextAsset oSABundleTextAsset = Resources.Load<TextAsset>(m_ksSABundleName);
			// If the Resources asset is missing, the bundle stays null and TestSABundle logs
			// nothing.
			if(oSABundleTextAsset != null)
			{
				Debug.Log("Haptic - Loaded " + m_ksSABundleName + " from Resources!");
				m_oSABundle = new TouchSenseEffectBundle(oSABundleTextAsset.bytes);
			}
			
			TestSABundle();
		}
	}
	
	/// <summary>
	/// Loads the file from SD.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="version">Version.</param>
	IEnumerator LoadFromSD(string url, int version)
	{
		// Yielding the WWW object suspends the coroutine until the request has finished or failed.
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;
		// On error no bundle exists, so the request is released and the coroutine ends with
		// m_oSABundle left as it was.
		if (www.error != null)
		{
            Debug.LogError("Haptic - " + www.error);
			www.Dispose();
			yield break;
		}
		
		// The AssetBundle is taken out before Dispose releases the request.
		AssetBundle ab = www.assetBundle;
		www.Dispose();
		www = null;
		
		// Guards both a null bundle and a bundle that lacks a TextAsset under this name.
		TextAsset ta = ab == null ? null : ab.LoadAsset(m_ksSABundleName, typeof(TextAsset)) as TextAsset;
		if (ta == null)
		{
			Debug.LogError("Haptic - No " + m_ksSABundleName + " in " + url);
			if (ab != null)
			{
				// Unload(false) frees the bundle's data so the same bundle can be loaded again
				// later.
				ab.Unload(false);
			}
			yield break;
		}
		Debug.Log("Haptic - Loaded Asset " + ta.name);
		
		// The effect bundle is built from the TextAsset bytes before the AssetBundle is unloaded;
		// Unload(false) leaves already loaded assets such as ta in place.
		m_oSABundle = new TouchSenseEffectBundle(ta.bytes);
		ab.Unload(false);
		TestSABundle();
	}
	
	/// <summary>
	/// Called once after either load path; logs the name and index of each effect the game uses.
	/// </summary>
	private void TestSABundle()
    {
		// Just for testing purpose
        if (m_oSABundle != null)
        {
            Debug.Log("Haptic - LIST USED EFFECTS:");
			Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("TAP_ON_PLAY").name 			+ ": " + m_oSABundle.getEffect("TAP_ON_PLAY").index);
			Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("BLIND_UBALDO").name 			+ ": " + m_oSABundle.getEffect("BLIND_UBALDO").index);
			Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("SHARP_CLICK_100").name 		+ ": " + m_oSABundle.getEffect("SHARP_CLICK_100").index);
			Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("SHARP_CLICK_66").name 		+ ": " + m_oSABundle.getEffect("SHARP_CLICK_66").index);
			Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("SHORT_BUZZ_33").name 			+ ": " + m_oSABundle.getEffect("SHORT_BUZZ_33").index);
			Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("LAST3_HIT3_LOW").name 		+ ": " + m_oSABundle.getEffect("LAST3_HIT3_LOW").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("LAST3_HIT3_MED").name 		+ ": " + m_oSABundle.getEffect("LAST3_HIT3_MED").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("LAST3_HIT3_HIGH").name 		+ ": " + m_oSABundle.getEffect("LAST3_HIT3_HIGH").index);
			Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("SHARP_CLICK_33").name 		+ ": " + m_oSABundle.getEffect("SHARP_CLICK_33").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("SHARP_CLICK_33-1").name 		+ ": " + m_oSABundle.getEffect("SHARP_CLICK_33-1").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("FINAL_WAVE").name 			+ ": " + m_oSABundle.getEffect("FINAL_WAVE").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("TAP_UBALDO").name 			+ ": " + m_oSABundle.getEffect("TAP_UBALDO").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("TOXIC_FART").name 			+ ": " + m_oSABundle.getEffect("TOXIC_FART").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("REWIND").name 				+ ": " + m_oSABundle.getEffect("REWIND").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("FREEZING_POWER").name 		+ ": " + m_oSABundle.getEffect("FREEZING_POWER").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("LEVEL_UP").name 				+ ": " + m_oSABundle.getEffect("LEVEL_UP").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("GOODNIGHT_PT1").name 		+ ": " + m_oSABundle.getEffect("GOODNIGHT_PT1").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("GOODNIGHT_PT2").name 		+ ": " + m_oSABundle.getEffect("GOODNIGHT_PT2").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("GOODNIGHT_HEARTHIT").name 	+ ": " + m_oSABundle.getEffect("GOODNIGHT_HEARTHIT").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("CENTRIFUGE").name 			+ ": " + m_oSABundle.getEffect("CENTRIFUGE").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("HEAVY_BOSS").name 			+ ": " + m_oSABundle.getEffect("HEAVY_BOSS").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("GHOST_OUT").name 				+ ": " + m_oSABundle.getEffect("GHOST_OUT").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("GHOST_IN").name 				+ ": " + m_oSABundle.getEffect("GHOST_IN").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("FLYING_TOWER_INHIBITOR").name + ": " + m_oSABundle.getEffect("FLYING_TOWER_INHIBITOR").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("2FACE_SPLIT").name 			+ ": " + m_oSABundle.getEffect("2FACE_SPLIT").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("2FACE_LAND").name 			+ ": " + m_oSABundle.getEffect("2FACE_LAND").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("BIGMOUTH_OPEN").name 			+ ": " + m_oSABundle.getEffect("BIGMOUTH_OPEN").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("MOLE_DOWNUP").name 			+ ": " + m_oSABundle.getEffect("MOLE_DOWNUP").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("TRANSITION_BOUNCE").name 		+ ": " + m_oSABundle.getEffect("TRANSITION_BOUNCE").index);
            Debug.Log("Haptic - Effect " + m_oSABundle.getEffect("MISSTEP_LIFE").name 			+ ": " + m_oSABundle.getEffect("MISSTEP_LIFE").index);
        }
    }
	
	public void PlayEffect(string sName)
	{
		// The global haptics switch is checked first, so when haptics are off even the log line
		// below is skipped.
		if(!TouchSense.instance.hapticsEnabled)
			return;
			
		if (m_oSABundle != null)
		{
			// sName is passed through unchanged, so it must match an effect name stored in the
			// bundle, such as TAP_ON_PLAY.
			m_oSABundle.playEffect(sName);
			Debug.Log("Haptic - Effect " + sName + " played!");
		}
	}
}
