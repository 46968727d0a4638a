/*
 * Queues analytics actions in local storage and sends them, along with user creation and update
 * requests, to a web server from Unity coroutines. SaveAction formats an action as a bracketed
 * string, and StoreActionRoutine writes it under a numbered key. SaveActionRoutine, started in
 * Start, polls forever and hands the highest-numbered stored action to SendActionRoutine once
 * internet and a user ID are available. The m_bManagingActions flag keeps storing and sending from
 * changing the counter at the same time; coroutines run on Unity's main thread, so a plain bool
 * serves. Awake needs BSA_Info and BSA_DataIO on the same GameObject and the BSA_Manager
 * singleton.
 */
using UnityEngine;
using System.Collections;

public class BSA_BaseCommunicator : MonoBehaviour
{
	#region Delay
	/// <summary>
	/// Both delays are in seconds, as passed to WaitForSeconds.
	/// </summary>
	protected const int m_iCheckInternetDelay = 10; // Delay between checks for internet connectivity.
	protected const int m_iCheckSaveActionDelay = 5; // Delay between checks for stored actions to handle.
	#endregion
	
	#region Core Vars
	protected BSA_Info m_scpInfo;
	protected BSA_DataIO m_scpDataIO;
	#endregion
	
	// Flow Control vars
	protected bool m_bCreatingUser;
	/// <summary>
	/// True while an action is being stored or sent; both routines check it before touching
	/// m_iActionsCount.
	/// </summary>
	protected bool m_bManagingActions;
	
	/// <summary>
	/// Highest stored action number. Actions live under BSA_Strings.StoredAction + n for n from 1
	/// up to this count, and the count is persisted under StoredActionCounter.
	/// </summary>
	protected int m_iActionsCount;
	
	protected string m_sProjName;
	
	protected virtual void Awake()
	{
		if (m_scpInfo == null)
		{
			m_scpInfo = gameObject.GetComponent<BSA_Info>();
		}
		
		if (m_scpDataIO == null)
		{
			m_scpDataIO = gameObject.GetComponent<BSA_DataIO>();
		}
		
		// Restores the queue length from a previous run so that actions stored then are still
		// sent.
		if (m_scpDataIO.HasKey(BSA_Strings.StoredActionCounter))
		{
			m_iActionsCount = m_scpDataIO.LoadInt(BSA_Strings.StoredActionCounter);
		}
		
		m_sProjName = BSA_Singleton<BSA_Manager>.Instance.ProjectName;
	}
	
	protected virtual void Start()
	{
		StartCoroutine(SaveActionRoutine());
	}
	
	protected virtual void Update()
	{
	}
	
	#region Core Server Operations
	public virtual void CreateUser()
	{
		StartCoroutine(CreateUserRoutine());
	}
	
	protected virtual IEnumerator CreateUserRoutine()
	{
		// A second call is ignored while a creation request is in flight.
		if (m_bCreatingUser)
		{
			yield break;
		}
		
		m_bCreatingUser = true;
		
		// Polls every 10 seconds, with no limit, until connectivity returns.
		while (!m_scpInfo.IsInternetAvailable)
		{
			yield return new WaitForSeconds(m_iCheckInternetDelay);
			
			Debug.Log("CreateUser - Check for Internet Availability");
		}
		
		WWWForm form = new WWWForm();
		form.AddField(BSA_Strings.ARGUMENT_ProjectName, m_sProjName);
		form.AddField("a", "create");
		form.AddField(BSA_Strings.ARGUMENT_DevicePlatform, m_scpInfo.Platform);
		form.AddField(BSA_Strings.ARGUMENT_DeviceModel, m_scpInfo.Model);
		form.AddField(BSA_Strings.ARGUMENT_DeviceOS, m_scpInfo.OS);
		form.AddField(BSA_Strings.ARGUMENT_UserLocation, m_scpInfo.Location);
		form.AddField(BSA_Strings.ARGUMENT_UserGameVersion, m_scpInfo.BundleVersion);
		
		WWW www = new WWW(BSA_Strings.URL_User, form);
		yield return www;
		
		if (www.error != null)
		{
			Debug.LogError("CreateUser : " + www.error);
		}
		else
		{
			Debug.Log("CreateUser : " + www.text);
			
			int iID;
			// The reply body is read as a bare numeric ID; the manager's ID setter also stores it.
			if (int.TryParse(www.text, out iID))
			{
				BSA_Singleton<BSA_Manager>.Instance.ID = iID;
			}
			else
			{
				Debug.LogError("CreateUser : not an ID");
			}
		}
		
		m_bCreatingUser = false;
		
		Debug.Log(" CreateUser - Finished");
	}
	
	public virtual void UpdateUser(Hashtable data)
	{
		StartCoroutine(UpdateUserRoutine(data));
	}
	
	protected virtual IEnumerator UpdateUserRoutine(Hashtable data)
	{
		while (true)
		{
			// Waits for both connectivity and a user ID, because the request carries the ID.
			if (m_scpInfo.IsInternetAvailable && BSA_Singleton<BSA_Manager>.Instance.HasID())
			{
				WWWForm form = new WWWForm();
				form.AddField(BSA_Strings.ARGUMENT_ProjectName, m_sProjName);
				form.AddField(BSA_Strings.ARGUMENT_UserID, BSA_Singleton<BSA_Manager>.Instance.ID);
				form.AddField("a", "update");
				
				foreach (DictionaryEntry entry in data)
				{
					// Keys or values that are not strings become null through the as cast.
					form.AddField(entry.Key as string, entry.Value as string);
				}
				
				WWW www = new WWW(BSA_Strings.URL_User, form);
				yield return www;
				
				if (www.error != null)
				{
					Debug.LogError("UpdateUser : " + www.error);
				}
				else
				{
					// The stored bundle version is refreshed only after a successful update that
					// carries the game version, so otherwise CheckVersion reports the change again
					// on the next launch.
					if (data.ContainsKey(BSA_Strings.ARGUMENT_UserGameVersion))
					{
						m_scpDataIO.Store(BSA_Strings.BundleVersion, BSA_BundleVersion.Version);
					}
				}
				
				// One attempt is made; the loop ends whether or not the request failed.
				break;
			}
			
			yield return new WaitForSeconds(m_iCheckInternetDelay);
		}
	}
	
	public virtual void SaveAction(string sActionName, Hashtable data)
	{
		// Preparation of action string.
		string sAction = "[" + BSA_Strings.ARGUMENT_ActionName + "," + sActionName + "]";
		// Data is appended only when present. Example: "Button" with Name=Play gives
		// "[A,Button]{D,[Name,Play]}", where A and D are ARGUMENT_ActionName and
		// ARGUMENT_ActionData. Hashtable entry order is not defined.
		if (data != null && data.Count > 0)
		{
			sAction += "{" + BSA_Strings.ARGUMENT_ActionData + ",";
			
			foreach (DictionaryEntry entry in data)
			{
				sAction += "[" + entry.Key + "," + entry.Value + "]";
			}
			sAction += "}";
		}
		
		StartCoroutine(StoreActionRoutine(sAction));
	}
	
	protected virtual IEnumerator StoreActionRoutine(string data)
	{
		Debug.Log(" StoreActionRoutine - Launched");
		while (true)
		{
			// While a send is in progress this waits 5 seconds and retries, so only one routine
			// changes the counter at a time.
			if (m_bManagingActions == false)
			{
				m_bManagingActions = true;
				
				m_iActionsCount++;
				
				// Example: with the counter at 2, the new action goes to StoredAction + "3" and
				// the counter becomes 3.
				m_scpDataIO.Store(BSA_Strings.StoredAction + m_iActionsCount, data);
				m_scpDataIO.Store(BSA_Strings.StoredActionCounter, m_iActionsCount);
				
				Debug.Log(" StoreActionRoutine - Completed : " + data);
				
				m_bManagingActions = false;
				break;
			}
			
			yield return new WaitForSeconds(m_iCheckSaveActionDelay);
		}
		
		Debug.Log(" StoreActionRoutine - Closed");
		yield return true;
	}
	
	protected virtual IEnumerator SaveActionRoutine()
	{
		Debug.Log(" SaveAction - Started ");
		
		while (true)
		{
			while (!m_scpInfo.IsInternetAvailable || !BSA_Singleton<BSA_Manager>.Instance.HasID())
			{
				yield return new WaitForSeconds(m_iCheckInternetDelay);
				
				Debug.Log("SaveActionRoutine - Check for Internet and UID Availability");
			}
			
			// Skips a pass while the flag is held. At most one action is sent per pass, followed
			// by a 5-second wait.
			if (m_iActionsCount > 0 && m_bManagingActions == false)
			{
				yield return StartCoroutine(SendActionRoutine());
			}
			
			yield return new WaitForSeconds(m_iCheckSaveActionDelay);
		}
	}
	
	protected virtual IEnumerator SendActionRoutine()
	{
		if (m_bManagingActions)
		{
			yield break;
		}
		
		m_bManagingActions = true;
		
		// Takes the top of the stack, so the newest stored action is sent first.
		if (m_scpDataIO.HasKey(BSA_Strings.StoredAction + m_iActionsCount))
		{
			string data = m_scpDataIO.LoadString(BSA_Strings.StoredAction + m_iActionsCount);
			
			// The key is deleted and the counter lowered before the request, and the response is
			// not checked afterwards.
			m_scpDataIO.DeleteKey(BSA_Strings.StoredAction + m_iActionsCount);
			
			m_iActionsCount--;
			m_scpDataIO.Store(BSA_Strings.StoredActionCounter, m_iActionsCount);
			
			WWWForm form = new WWWForm();
			form.AddField(BSA_Strings.ARGUMENT_ProjectName, m_sProjName);
			form.AddField(BSA_Strings.ARGUMENT_UserID, BSA_Singleton<BSA_Manager>.Instance.ID);
			
			Debug.Log("SendActionRoutine - " + data);
			
			// Process to extract the action name, hardly elegant but straight
			// forward and less error prone at this point.
			string[] action = data.Substring(1, data.IndexOf("]") - 1).Split(',');
			// The text between the first "[" and "]" splits on the comma into field name and
			// action name, e.g. "[A,Login]" sends field A = "Login".
			form.AddField(action[0], action[1]);
			
			// Process to extract the data information, hardly elegant but straight
			// forward and less error prone at this point.
			int iDataStart = data.IndexOf("{");
			// A "{" appears only after the name part, so a positive index means data was saved.
			if (iDataStart > 0)
			{
				data = data.Substring(iDataStart);
				// Drops everything up to the first comma and every "}", so "{D,[Name,Play]}" sends
				// "[Name,Play]" under ActionData.
				form.AddField(BSA_Strings.ARGUMENT_ActionData, data.Substring(data.IndexOf(",") + 1).Replace("}", string.Empty));
			}
			
			WWW www = new WWW(BSA_Strings.URL_SaveAction, form);
			yield return www;
			
			Debug.Log("SendActionRoutine - Sending done.");
		}
		else
		{
			// There is a problem here, an action is missing and we need to fix this.
			while (!m_scpDataIO.HasKey(BSA_Strings.StoredAction + m_iActionsCount) && m_iActionsCount > 0)
			{
				// The counter points at a missing key, so step down until a stored action is found
				// or the counter reaches 0.
				m_iActionsCount--;
				m_scpDataIO.Store(BSA_Strings.StoredActionCounter, m_iActionsCount);
			}
		}
		
		// Released on both branches; the early yield break above returns without touching the
		// flag.
		m_bManagingActions = false;
	}
	#endregion
	
	#region Mono Event
	protected virtual void OnEnable()
	{
		Debug.Log("BSA_BaseCommunicator - OnEnable");
	}
	
	protected virtual void OnDisable()
	{
		Debug.Log("BSA_BaseCommunicator - OnDisable");
	}
	#endregion
	
	public bool CreatingUsers
	{
		get { return m_bCreatingUser; }
	}
}
