using UnityEngine;

public class BSA_BaseInfo : MonoBehaviour
{
	protected string m_sPlatform;   // Platform Description.
	protected string m_sModel;      // Device Model Description.
	protected string m_sOS;         // Operating System used.
	protected string m_sLocation;   // Current Location.
	protected string m_sBundleVersion; // Game bundle version.
	
	
	public BSA_BaseInfo()
	{
	}
	
	/// <summary>
	/// Values are captured once at Awake. Later changes of region or platform are not seen.
	/// </summary>
	public virtual void Awake()
	{
		CheckPlatform();
		CheckModel();
		CheckOS();
		CheckLocation();
		CheckBundleVersion();
	}
	
	public virtual bool IsInternetAvailable
	{
		get
		{
			// Reports only whether a network route exists, not whether the server answers.
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
	
	public string Platform
	{
		get
		{
			return m_sPlatform;
		}
	}
	
	public string Model
	{
		get
		{
			return m_sModel;
		}
	}
	
	public string OS
	{
		get
		{
			return m_sOS;
		}
	}
	
	public string Location
	{
		get
		{
			return m_sLocation;
		}
	}
	
	public string BundleVersion
	{
		get
		{
			return m_sBundleVersion;
		}
	}
	
	/// <summary>
	/// Stores the platform type and description. Only the type (as in iPhone or
	/// Android) will be kept, not the version of the platform.
	/// </summary>
	protected virtual void CheckPlatform()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.WindowsWebPlayer:
				m_sPlatform = "Web";
				break;
				
			default:
				m_sPlatform = Application.platform.ToString();
				// Example: WindowsPlayer becomes "Windows". Names without "Player" pass through
				// unchanged.
				m_sPlatform = m_sPlatform.Replace("Player", string.Empty);
				break;
		}
	}
	
	protected virtual void CheckOS()
	{
		m_sOS = SystemInfo.operatingSystem;
	}
	
	protected virtual void CheckModel()
	{
		m_sModel = SystemInfo.deviceModel;
	}
	
	protected virtual void CheckLocation()
	{
		// The two-letter code of the current region.
		m_sLocation = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}
	
	protected virtual void CheckBundleVersion()
	{
		m_sBundleVersion = BSA_BundleVersion.Version;
	}
}
