using System;

/// <summary>
/// Server addresses, form field names and PlayerPrefs keys of the analytics.
/// </summary>
public static class BSA_Strings
{
	#region Server
	/// <summary>
	/// Address of the analytics server: the environment variable BSA_SERVER when set, else this machine.
	/// </summary>
	public static string Server = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BSA_SERVER")) ? "http://127.0.0.1:8080" : Environment.GetEnvironmentVariable("BSA_SERVER");

	public static string URL_User
	{
		get { return Server + "/user"; }
	}

	public static string URL_SaveAction
	{
		get { return Server + "/action"; }
	}
	#endregion

	#region Form fields
	public const string ARGUMENT_ProjectName		= "project";
	public const string ARGUMENT_DevicePlatform		= "platform";
	public const string ARGUMENT_DeviceModel		= "model";
	public const string ARGUMENT_DeviceOS			= "os";
	public const string ARGUMENT_UserLocation		= "location";
	public const string ARGUMENT_UserGameVersion	= "version";
	public const string ARGUMENT_UserID				= "uid";
	public const string ARGUMENT_ActionName			= "action";
	public const string ARGUMENT_ActionData			= "data";
	#endregion

	#region PlayerPrefs keys
	public const string StoredAction				= "BSA_StoredAction";
	public const string StoredActionCounter			= "BSA_StoredActionCounter";
	public const string ID							= "BSA_ID";
	public const string BundleVersion				= "BSA_BundleVersion";
	#endregion
}
