/*
 * Builds and shows a vertical list of store elements cloned from one prefab under a swipe control.
 * A subclass sets m_iSEPoolNumber and then calls InitializeStoreGUI, which fills m_aoSE by calling
 * InitializeStoreElement once per index; the base version places each clone below the previous
 * one. Show and Hide switch the canvas and the swipe input on and off together.
 */
using UnityEngine;

public class BaseSwipeStore<T> : MonoBehaviour where T: ElementBaseGUI
{
	[SerializeField]	 protected T					m_oSE_prefab		 = null;
	[SerializeField]	 protected float                m_fBaseSEPos		 = 0;
	[SerializeField]	 protected float                m_fDistanceBetweenSE = 0;
	[SerializeField]	 protected Swipe                m_oSwipe			 = null;
	[SerializeField]	 protected sGUICanvas           m_oStoreGUI		 = null;
	protected T[]                					m_aoSE				 = null;
	protected int                					m_iSEPoolNumber		 = 0;
							 

    protected int m_iLastType = -1;
	
	private const float m_kfOriginalScreenRatio = 1.5f;

	protected virtual void                   	Start			 (){}
	public virtual void                      	Show			 ()
	{
		m_oStoreGUI.gameObject.SetActive(true);
		m_oSwipe.Enable(true);
	}

	public virtual void                      	Hide			 ()
	{
		m_oStoreGUI.gameObject.SetActive(false);
		m_oSwipe.Disable();
	}

	public bool                              	IsStoreGUIActive (){ return m_oStoreGUI.gameObject.activeInHierarchy; }
	protected void                           	InitializeStoreGUI()
	{
		// m_iSEPoolNumber must already be set, since it sizes the array and the loop. The prefab
		// is hidden only after the clones exist, so the clones stay active and the template itself
		// is not shown.
		m_aoSE = new T[m_iSEPoolNumber];
		for (int i = 0; i < m_iSEPoolNumber; i++)
		{
			InitializeStoreElement(i);
		}
		m_oSE_prefab.gameObject.SetActive(false);
	}

	protected virtual void                   	InitializeStoreElement  (int iType)
	{ 
		// Each index sits one step lower than the one before it. For example, with a base of 2 and
		// a distance of 0.5, index 3 lands at 2 - 0.5 * 3 = 0.5 above the swipe's y.
		CreateSE     (m_fBaseSEPos - m_fDistanceBetweenSE * iType, iType);
	}
    
	private void                                CreateSE                (float fYPos, int iType)
	{
		Vector3 oPos = m_oSwipe.transform.position;
		oPos.y += fYPos;
        // The clone is pushed 0.0001 toward negative z from the swipe's position.
        oPos.z-=0.0001f;
        GameObject oNewSE = Instantiate(m_oSE_prefab.gameObject, oPos, m_oSE_prefab.transform.rotation) as GameObject;
		oNewSE.transform.parent = m_oSE_prefab.gameObject.transform.parent;
		// Unity adds "(Clone)" to instantiated names, so the prefab's name is copied back.
		oNewSE.name             = m_oSE_prefab.name;
		// The index is both the array slot and the value passed to Setup.
		m_aoSE[iType]           = oNewSE.GetComponent<T>();
		m_aoSE[iType].Setup     (iType);
		
		for(int iChild = 0; iChild < m_aoSE[iType].transform.childCount; iChild++)
        {
			// Each direct child is expected to carry sBaseComponents, because the call on the next
			// line is made without a null check.
			sBaseComponents oComp = m_aoSE[iType].transform.GetChild(iChild).gameObject.GetComponent<sBaseComponents>();
			oComp.UpdateForOndemandCopy();
		}
	}
}
