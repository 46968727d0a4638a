/*
 * Implements the storage interface on Unity PlayerPrefs. Booleans are kept as the ints 1 or 0, and
 * each Load method writes and returns a default for a missing key.
 */
using UnityEngine;

public class BSA_DataIO : BSA_BaseDataIO
{
	public BSA_DataIO()
	{
	}
	
	public override bool HasKey(string sKey)
	{
		return PlayerPrefs.HasKey(sKey);
	}
	
	public override void DeleteAllKeys()
	{
		if (HasKey(BSA_Strings.StoredActionCounter))
		{
			int iStoredActionCounter = LoadInt(BSA_Strings.StoredActionCounter);
			
			// Walks from 0 up to the stored counter inclusive, then resets the counter to 0.
			for (int i = 0; i <= iStoredActionCounter; i++)
			{
				DeleteKey(BSA_Strings.StoredAction + i);
			}
			
			Store(BSA_Strings.StoredActionCounter, 0);
		}
		
		if (HasKey(BSA_Strings.ID))
		{
			DeleteKey(BSA_Strings.ID);
		}
		
		// PlayerPrefs.Save writes the changes to disk now instead of when the application quits.
		PlayerPrefs.Save();
	}
	
	public override void DeleteKey(string sKey)
	{
		PlayerPrefs.DeleteKey(sKey);
	}
	
	public override void Store(string sKey, bool bValue)
	{
		Store(sKey, bValue == true ? 1 : 0);
	}
	
	public override void Store(string sKey, string sValue)
	{
		PlayerPrefs.SetString(sKey, sValue);
	}
	
	public override void Store(string sKey, int iValue)
	{
		PlayerPrefs.SetInt(sKey, iValue);
	}
	
	public override void Store(string sKey, float fValue)
	{
		PlayerPrefs.SetFloat(sKey, fValue);
	}
	
	public override bool LoadBool(string sKey)
	{
		// Any nonzero int reads as true.
		return LoadInt(sKey) == 0 ? false : true;
	}
	
	public override int LoadInt(string sKey)
	{
		if (PlayerPrefs.HasKey(sKey))
		{
			return PlayerPrefs.GetInt(sKey);
		}
		
		// A missing key is created with 0, so a later HasKey on it returns true.
		Store(sKey, 0);
		return 0;
	}
	
	public override float LoadFloat(string sKey)
	{
		if (PlayerPrefs.HasKey(sKey))
		{
			return PlayerPrefs.GetFloat(sKey);
		}
		
		Store(sKey, 0f);
		return 0f;
	}
	
	public override string LoadString(string sKey)
	{
		if (PlayerPrefs.HasKey(sKey))
		{
			return PlayerPrefs.GetString(sKey);
		}
		
		Store(sKey, string.Empty);
		return string.Empty;
	}
}
