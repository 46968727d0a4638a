/*
 * Base for pooled slot elements: Setup stores an integer type, GetElementType returns it, and the
 * other hooks are empty for subclasses.
 */
using UnityEngine;

public class ElementBaseGUI : MonoBehaviour
{
	[SerializeField] protected sGUIImage m_oElementImage;

	protected int m_iType;
	protected bool m_bRegisteredEvents;

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnApplicationQuit()
    {
    }

	public virtual void Setup(int iType)
	{
		m_iType = iType;
    }

	public int GetElementType()
	{ 
		return m_iType;
    }

	protected virtual void InitialSetup()
	{
    }
}
