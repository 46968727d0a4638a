/*
 * Defines the storage interface the analytics code uses. Every method here is a no-op: HasKey
 * returns false and the loads return false, 0, 0f or an empty string. A subclass such as
 * BSA_DataIO must override them to keep anything.
 */
using UnityEngine;

public class BSA_BaseDataIO : MonoBehaviour
{
	public virtual bool HasKey(string sKey)
	{
		return false;
	}
	
	public virtual void DeleteAllKeys()
	{
	}
	
	public virtual void DeleteKey(string sKey)
	{
	}
	
	public virtual void Store(string sKey, bool bValue)
	{
	}
	
	public virtual void Store(string sKey, string sValue)
	{
	}
	
	public virtual void Store(string sKey, int iValue)
	{
	}
	
	public virtual void Store(string sKey, float fValue)
	{
	}
	
	public virtual bool LoadBool(string sKey)
	{
		return false;
	}
	
	public virtual int LoadInt(string sKey)
	{
		return 0;
	}
	
	public virtual float LoadFloat(string sKey)
	{
		return 0f;
	}
	
	public virtual string LoadString(string sKey)
	{
		return string.Empty;
	}
}
