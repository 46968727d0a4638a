/*
 * Routes touch input to sGUIButton components under this object. Each frame with ray control on,
 * the first touch is cast as a ray through the GUI camera, and the nearest button found takes
 * control while rays stop. Control returns when that button's object goes inactive, or after
 * ResetForMenuChange once every touch lifts. DisableInteraction releases the held button, and
 * EnableInteraction turns rays back on half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
[System.Serializable]
public class sGUIRoot : MonoBehaviour
{
	public const string m_ksGUICameraTag = "GUICamera";
	
	public GameObject m_oButtonHitByRay;
	
	[SerializeField] GameObject m_oGUICamera;
	
	public GameObject GUICamera
	{
		get
		{
			// Looked up by tag on first use, and again whenever the cached object is null or
			// destroyed.
			if(m_oGUICamera == null)
				m_oGUICamera = GameObject.FindWithTag(m_ksGUICameraTag);
			return m_oGUICamera;
		}
	}
	
	//------------------------------------------------------------------------------
    void Start()
    {
		GUICamera.camera.transparencySortMode = TransparencySortMode.Orthographic;
		
		m_oButtonHitByRay = null;
		m_bRayControl = true;
    }
	
	//------------------------------------------------------------------------------
	bool m_bWaitMouseUp;
    void Update()
    {
		// Rays stay off until no finger is down, so a touch still held from the old menu cannot
		// press a button in the new one.
		if(m_bWaitMouseUp)
		{
			if(Input.touchCount == 0)
			{
				m_bWaitMouseUp = false;
				m_bRayControl = true;
			}
		}
		else
			RayControl();
    }
	
	//------------------------------------------------------------------------------
	public void ResetForMenuChange()
	{
		if( m_oButtonHitByRay != null )
		{
			sGUIButton oButton = (m_oButtonHitByRay.GetComponent("sGUIButton") as sGUIButton);
			oButton.ResetButtonControl();
			
			m_oButtonHitByRay = null;
		}
		
		m_bWaitMouseUp = true;
	}
	
	//------------------------------------------------------------------------------
	public void UpdateWhoHasRayControl(GameObject oControl)
	{
		m_oButtonHitByRay = oControl;
	}
	
	//------------------------------------------------------------------------------
	public bool m_bRayControl = true;
	public void DisableInteraction()
	{
		// An EnableInteraction still waiting is called off.
		StopAllCoroutines();
		m_bRayControl = false;
		if( m_oButtonHitByRay != null )
		{
			sGUIButton oButton = (m_oButtonHitByRay.GetComponent("sGUIButton") as sGUIButton);
			oButton.ResetButtonControl();
			
			m_oButtonHitByRay = null;
		}
	}
	
	//------------------------------------------------------------------------------
	public void EnableInteraction()
	{
		StartCoroutine(WaitForEnable());
	}
	
	//------------------------------------------------------------------------------		
	IEnumerator<WaitForSeconds> WaitForEnable()
	{
		// Rays stay off for half a second after EnableInteraction is called.
		yield return new WaitForSeconds(0.5f);
		
		m_bRayControl = true;
	}
	
	//------------------------------------------------------------------------------	
	void LaunchRay(Vector3 v3Pos)
	{
		// The ray runs from the near-plane point to the far-plane point under the touch.
		Vector3 mousePosN = GUICamera.camera.ScreenToWorldPoint(new Vector3(v3Pos.x, v3Pos.y, GUICamera.camera.nearClipPlane));
		Vector3 mousePosF = GUICamera.camera.ScreenToWorldPoint(new Vector3(v3Pos.x, v3Pos.y, GUICamera.camera.farClipPlane));
		
		RaycastHit[] aoHits;
		Vector3 v3Dir = mousePosF - mousePosN;
			
		aoHits = Physics.RaycastAll(mousePosN, v3Dir, float.PositiveInfinity);

		int nClosestHitID = 0;
		int nButtonID = -1;
		// Keeps the hit button with the smallest z, and the earlier hit on a tie; buttons at z 2
		// and then z 1 give the one at z 1.
		for(nClosestHitID = 0; nClosestHitID < aoHits.Length; ++nClosestHitID)
		{
			RaycastHit HitInfo = aoHits[nClosestHitID];
			sGUIButton oTestButton = HitInfo.collider.GetComponent<sGUIButton>();
			if(oTestButton != null)
			{
				if(nButtonID != -1)
				{
					if(oTestButton.gameObject.transform.position.z >= aoHits[nButtonID].collider.gameObject.transform.position.z)
						continue;
				}
				
				nButtonID = nClosestHitID;
			}
		}
		
		// If the nearest button is outside this hierarchy, nothing is activated, even when a
		// farther button is inside it.
		if(nButtonID != -1 && aoHits[nButtonID].collider.transform.IsChildOf(this.gameObject.transform))
		{
			m_bRayControl = false;
			sGUIButton oButton = (aoHits[nButtonID].collider.gameObject.GetComponent("sGUIButton") as sGUIButton);
			m_oButtonHitByRay = aoHits[nButtonID].collider.gameObject;
			oButton.ActivateRayControl();
		}
	}
	
	//------------------------------------------------------------------------------
	void RayControl()
	{
		if(m_bRayControl)
		{
			if(Input.touchCount > 0)
			{
				// Only the first touch is used.
				Touch oTouch = Input.touches[0];
				LaunchRay(oTouch.position);
			}
		}
		else if(m_oButtonHitByRay && !m_oButtonHitByRay.activeInHierarchy)
		{
			ResetForMenuChange();
		}
	}
	
}
