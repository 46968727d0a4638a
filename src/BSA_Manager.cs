/*
 * Serves as the entry point for analytics. In Awake it finds or adds the BSA_Info, BSA_DataIO and
 * BSA_Communicator components on its GameObject. In Start it reports a game version change and
 * queues a "Login" action. Action helpers build a Hashtable and pass it to the communicator, while
 * the user ID is loaded from storage or requested from the server when needed. An ID of -1 means
 * no user is known yet.
 */
using UnityEngine;
using System.Collections;

public class BSA_Manager : BSA_Singleton<BSA_Manager>
{
	private const int m_iVersion = 1;
	
	#region Private Serialize Variables
	[SerializeField]
	private string m_sName;
	#endregion
	
	// Core variables
	private BSA_Info m_scpInfo;
	private BSA_Communicator m_scpCommunicator;
	private BSA_DataIO m_scpDataIO;
	
	// Other variables
	private int m_iID = -1;
	
	protected override void Awake()
	{
		base.Awake();
		
		m_scpInfo = this.gameObject.GetComponent<BSA_Info>();
		if (m_scpInfo == null)
		{
			m_scpInfo = this.gameObject.AddComponent<BSA_Info>();
		}
		
		m_scpDataIO = this.gameObject.GetComponent<BSA_DataIO>();
		
		if (m_scpDataIO == null)
		{
			m_scpDataIO = this.gameObject.AddComponent<BSA_DataIO>();
		}
		
		m_scpCommunicator = this.gameObject.GetComponent<BSA_Communicator>();
		
		if (m_scpCommunicator == null)
		{
			m_scpCommunicator = this.gameObject.AddComponent<BSA_Communicator>();
		}
	}
	
	protected override void Start()
	{
		CheckUser();
		
		SaveAction("Login");
	}
	
	public void SaveAction(string sActionName)
	{
		SaveAction(sActionName, null);
	}
	
	public void SaveAction(string sActionName, Hashtable data)
	{
		// Loads a stored ID or starts user creation before queueing; the action is stored either
		// way and sent later, once an ID exists.
		CheckID();
		m_scpCommunicator.SaveAction(sActionName, data);
	}
	
	/// <summary>
	/// Tracking of IAP will be done via this method.
	/// </summary>
	/// <param name="sName">Name of the selected IAP.</param>
	/// <param name="sValue">Value in currency of the IAP.</param>
	public void ActionIAP(string sName, string sValue)
	{
		Hashtable hash = new Hashtable();
		hash.Add("Name", sName);
		hash.Add("Value", sValue);
		
		// Unlike SaveAction, the IAP and button helpers skip CheckID.
		m_scpCommunicator.SaveAction("IAP", hash);
	}
	
	public void ActionButtonPressed(string sName)
	{
		ActionButtonPressed(sName, string.Empty);
	}
	
	public void ActionButtonPressed(string sName, string sValue)
	{
		Hashtable hash = new Hashtable();
		hash.Add("Name", sName);
		
		// An empty value is left out, so only Name is sent.
		if (!string.IsNullOrEmpty(sValue))
		{
			hash.Add("Value", sValue);
		}
		
		m_scpCommunicator.SaveAction("Button", hash);
	}
	
	#region Check Methods
	public bool HasID()
	{
		return m_iID != -1;
	}
	
	private void CheckUser()
	{
		Hashtable hashVersionUpdate = new Hashtable();
		CheckVersion(ref hashVersionUpdate);
		
		if (hashVersionUpdate.Count > 0)
		{
			m_scpCommunicator.UpdateUser(hashVersionUpdate);
		}
	}
	
	private void CheckVersion(ref Hashtable hash)
	{
		if (m_scpDataIO.HasKey(BSA_Strings.BundleVersion))
		{
			string sStoredVersion = m_scpDataIO.LoadString(BSA_Strings.BundleVersion);
			// On first launch the version is only recorded. Later, a mismatch such as stored
			// "1.2.0" against "1.2.1" adds the new version and triggers UpdateUser.
			if (sStoredVersion != BSA_BundleVersion.Version)
			{
				hash.Add(BSA_Strings.ARGUMENT_UserGameVersion, BSA_BundleVersion.Version);
			}
		}
		else
		{
			m_scpDataIO.Store(BSA_Strings.BundleVersion, BSA_BundleVersion.Version);
		}
	}
	
	private void CheckID()
	{
		if (!HasID())
		{
			if (m_scpDataIO.HasKey(BSA_Strings.ID))
			{
				m_iID = m_scpDataIO.LoadInt(BSA_Strings.ID);
			}
			else
			{
				m_scpCommunicator.CreateUser();
			}
		}
	}
	#endregion
	
	#region Properties
	public int ID
	{
		get
		{
			return m_iID;
		}
		
		set
		{
			// Persists the ID so that CheckID can reload it on the next launch.
			m_scpDataIO.Store(BSA_Strings.ID, value);
			m_iID = value;
		}
	}
	
	public string ProjectName
	{
		get { return m_sName; }
	}
	
	public BSA_DataIO DataIO
	{
		get { return m_scpDataIO; }
	}
	
	public BSA_Communicator Communicator
	{
		get { return m_scpCommunicator; }
	}
	#endregion
}
