using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using System.Collections;
using System.Collections.Generic;

/**
  @brief This class provides button controls. 
  @ingroup public_api 
  @ingroup component_gui 
  @image html componentgui_button.png 
 */ 
[Serializable]
[ExecuteInEditMode]
public class sGUIButton : sBaseComponents
{
	[HideInInspector]
	private TimerUtils m_oTimerUtils;
	
	[HideInInspector]
	public buttonState m_buttonState;
	
	public enum buttonState
	{
		ACTIVE, MOUSEOVER, MOUSEDOWN,
	}
	
	[HideInInspector]
	private Vector3 m_v3TempPosDrag;
	
	[HideInInspector]
	private string m_strButtonState = string.Empty;
	
	[HideInInspector]
	public bool m_bRayControl;
	
	[HideInInspector]
	public bool m_bFirstTimeRayControl;

	[HideInInspector]
	public bool m_bHideActionsOnInspector;
	
	[HideInInspector]
    public bool m_bDeleteActions;
	
	[HideInInspector]
    public int m_iBehaviour_OnMouseDown;
	
	[HideInInspector]
    public int m_iFunction_OnMouseDown;
	
	[HideInInspector]
    public bool m_bWriteOnMouseDownScripts;
	
	[HideInInspector]
	public bool m_bOnMouseDown;
	
	[HideInInspector]
	public string m_strBehaviourName_OnMouseDown;
	
	[HideInInspector]
	public string m_strPrecBehaviourName_OnMouseDown;
	
	[HideInInspector]
	public string m_strFunctionName_OnMouseDown;
	
	[HideInInspector]
	public string m_strPrecFunctionName_OnMouseDown;
	
	[HideInInspector]
	public string m_strPrecParam_OnMouseDown;
	
	[HideInInspector]
	public string m_strCallGUI_OnMouseDown;
	
	[HideInInspector]
				public GameObject m_oMouseDown;
				
	[HideInInspector]
	public string m_strMouseDown;
				
	[HideInInspector]
	public Texture m_texMouseDown;
				
	[HideInInspector]
	public AnimationClip m_animMouseDown;
				
	[HideInInspector]
	public AudioClip m_audioMouseDown;


	[HideInInspector]
    public int m_iBehaviour_OnMouseUp;
	
	[HideInInspector]
    public int m_iFunction_OnMouseUp;
	
	[HideInInspector]
    public bool m_bWriteOnMouseUpScripts;
	
	[HideInInspector]
	public bool m_bOnMouseUp;
	
	[HideInInspector]
	public string m_strBehaviourName_OnMouseUp;
	
	[HideInInspector]
	public string m_strPrecBehaviourName_OnMouseUp;
	
	[HideInInspector]
	public string m_strFunctionName_OnMouseUp;
	
	[HideInInspector]
	public string m_strPrecFunctionName_OnMouseUp;
	
	[HideInInspector]
	public string m_strPrecParam_OnMouseUp;
	
	[HideInInspector]
	public string m_strCallGUI_OnMouseUp;
	
	[HideInInspector]
				public GameObject m_oMouseUp;
				
	[HideInInspector]
	public string m_strMouseUp;
				
	[HideInInspector]
	public Texture m_texMouseUp;
				
	[HideInInspector]
	public AnimationClip m_animMouseUp;
				
	[HideInInspector]
	public AudioClip m_audioMouseUp;


	[HideInInspector]
    public int m_iBehaviour_OnMouseEnter;
	
	[HideInInspector]
    public int m_iFunction_OnMouseEnter;
	
	[HideInInspector]
    public bool m_bWriteOnMouseEnterScripts;
	
	[HideInInspector]
	public bool m_bOnMouseEnter;
	
	[HideInInspector]
	public string m_strBehaviourName_OnMouseEnter;
	
	[HideInInspector]
	public string m_strPrecBehaviourName_OnMouseEnter;
	
	[HideInInspector]
	public string m_strFunctionName_OnMouseEnter;
	
	[HideInInspector]
	public string m_strPrecFunctionName_OnMouseEnter;
	
	[HideInInspector]
	public string m_strPrecParam_OnMouseEnter;
	
	[HideInInspector]
	public string m_strCallGUI_OnMouseEnter;
	
	[HideInInspector]
				public GameObject m_oMouseEnter;
				
	[HideInInspector]
	public string m_strMouseEnter;
				
	[HideInInspector]
	public Texture m_texMouseEnter;
				
	[HideInInspector]
	public AnimationClip m_animMouseEnter;
				
	[HideInInspector]
	public AudioClip m_audioMouseEnter;


	[HideInInspector]
    public int m_iBehaviour_OnMouseOver;
	
	[HideInInspector]
    public int m_iFunction_OnMouseOver;
	
	[HideInInspector]
    public bool m_bWriteOnMouseOverScripts;
	
	[HideInInspector]
	public bool m_bOnMouseOver;
	
	[HideInInspector]
	public string m_strBehaviourName_OnMouseOver;
	
	[HideInInspector]
	public string m_strPrecBehaviourName_OnMouseOver;
	
	[HideInInspector]
	public string m_strFunctionName_OnMouseOver;
	
	[HideInInspector]
	public string m_strPrecFunctionName_OnMouseOver;
	
	[HideInInspector]
	public string m_strPrecParam_OnMouseOver;
	
	[HideInInspector]
	public string m_strCallGUI_OnMouseOver;
	
	[HideInInspector]
				public GameObject m_oMouseOver;
				
	[HideInInspector]
	public string m_strMouseOver;
				
	[HideInInspector]
	public Texture m_texMouseOver;
				
	[HideInInspector]
	public AnimationClip m_animMouseOver;

				
	[HideInInspector]
	public AudioClip m_audioMouseOver;


	[HideInInspector]
    public int m_iBehaviour_OnMouseExit;
	
	[HideInInspector]
    public int m_iFunction_OnMouseExit;
	
	[HideInInspector]
    public bool m_bWriteOnMouseExitScripts;
	
	[HideInInspector]
	public bool m_bOnMouseExit;
	
	[HideInInspector]
	public string m_strBehaviourName_OnMouseExit;
	
	[HideInInspector]
	public string m_strPrecBehaviourName_OnMouseExit;
	
	[HideInInspector]
	public string m_strFunctionName_OnMouseExit;
	
	[HideInInspector]
	public string m_strPrecFunctionName_OnMouseExit;
	
	[HideInInspector]
	public string m_strPrecParam_OnMouseExit;
	
	[HideInInspector]
	public string m_strCallGUI_OnMouseExit;
	
	[HideInInspector]
				public GameObject m_oMouseExit;
				
	[HideInInspector]
	public string m_strMouseExit;
				
	[HideInInspector]
	public Texture m_texMouseExit;
				
	[HideInInspector]
	public AnimationClip m_animMouseExit;
				
	[HideInInspector]
	public AudioClip m_audioMouseExit;


	[HideInInspector]
    public int m_iBehaviour_OnMouseDrag;
	
	[HideInInspector]
    public int m_iFunction_OnMouseDrag;
	
	[HideInInspector]
	
    public bool m_bWriteOnMouseDragScripts;
	
	[HideInInspector]
	public bool m_bOnMouseDrag;
	
	[HideInInspector]
	public string m_strBehaviourName_OnMouseDrag;
	
	[HideInInspector]
	public string m_strPrecBehaviourName_OnMouseDrag;

	[HideInInspector]
	public string m_strFunctionName_OnMouseDrag;
	
	[HideInInspector]
	public string m_strPrecFunctionName_OnMouseDrag;
	
	[HideInInspector]
	public string m_strPrecParam_OnMouseDrag;
	
	[HideInInspector]
	public string m_strCallGUI_OnMouseDrag;
	
	[HideInInspector]
				public GameObject m_oMouseDrag;
				
	[HideInInspector]
	public string m_strMouseDrag;
				
	[HideInInspector]
	public Texture m_texMouseDrag;
				
	[HideInInspector]
	public AnimationClip m_animMouseDrag;
				
	[HideInInspector]
	public AudioClip m_audioMouseDrag;
	
	
	public override void Awake()
	{
		base.Awake();
		
		m_bRayControl = false;
		m_buttonState = buttonState.ACTIVE;

		if( Application.isPlaying )
			m_oTimerUtils = gameObject.AddComponent<TimerUtils>();
		
		if (!m_strMouseDown.Equals(string.Empty))
			m_oMouseDown = GameObject.Find( m_strMouseDown );
		
		if (!m_strMouseUp.Equals(string.Empty))
			m_oMouseUp = GameObject.Find( m_strMouseUp );
		
		if (!m_strMouseDrag.Equals(string.Empty))
			m_oMouseDrag = GameObject.Find( m_strMouseDrag );
		
		if (!m_strMouseOver.Equals(string.Empty))
			m_oMouseOver = GameObject.Find( m_strMouseOver );
		
		if (!m_strMouseEnter.Equals(string.Empty))
			m_oMouseEnter = GameObject.Find( m_strMouseEnter );
		
		if (!m_strMouseExit.Equals(string.Empty))
			m_oMouseExit = GameObject.Find( m_strMouseExit );
		
	}
	
	/**
    @brief Activates the raycast control.
	 */  
	public void ActivateRayControl()
	{
		m_bRayControl = true;
	}
	
	protected override void Update()
	{
		base.Update();
		
		ControlAction();
	}
	
	public void ResetButtonControl()
	{
		m_bRayControl = false;
		m_bFirstTimeRayControl = false;
		m_buttonState = buttonState.ACTIVE;
		
		if( m_oInitTexture != null )
			BaseTexture = m_oInitTexture;
	}
	
	// Change the texture based on the action
	private void ChangeWithAction()
	{
		switch (m_strButtonState) 
		{
		case "OnMouseDown":
			if( m_texMouseDown != null )
			{
				BaseTexture = m_texMouseDown;
				UpdateMaterial();
			}
			break;
		case "OnMouseUp":
			if( m_texMouseUp != null )
			{
				BaseTexture = m_texMouseUp;
				UpdateMaterial();
			}
			break;	
		case "OnMouseEnter":
			if( m_texMouseEnter != null )
			{
				BaseTexture = m_texMouseEnter;
				UpdateMaterial();
			}
			break;		
		case "OnMouseExit":
			if( m_texMouseExit != null )
			{
				BaseTexture = m_texMouseExit;
				UpdateMaterial();
			}
			break;		
		case "OnMouseOver":
			if( m_texMouseOver != null )
			{
				BaseTexture = m_texMouseOver;
				UpdateMaterial();
			}
			break;		
        case "OnMouseDrag":
			if( m_texMouseDrag != null )
			{
				BaseTexture = m_texMouseDrag;
				UpdateMaterial();
			}
			break;	
		}
	}

	private void ControlAction()
	{
		if( m_bRayControl )
		{
			if( !m_bFirstTimeRayControl )
			{
				if( Application.platform == RuntimePlatform.Android 
					|| Application.platform == RuntimePlatform.IPhonePlayer ||
					Application.platform == RuntimePlatform.BlackBerryPlayer )
				{
					m_bFirstTimeRayControl = true;
					
					if (m_animMouseEnter != null)
					{		
						if (animation == null)
							gameObject.AddComponent<Animation>();
	
						if( animation.GetClip( m_animMouseEnter.name ) == null )
							animation.AddClip( m_animMouseEnter, m_animMouseEnter.name );
						
						animation.Play( m_animMouseEnter.name );
						m_oTimerUtils.Start( m_animMouseEnter.length, UpdateOnMouseEnter, true );
					}
					else
						UpdateOnMouseEnter();
					
					if (m_audioMouseEnter != null)
                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseEnter);
					
					if (m_animMouseDown != null)
					{		
						if (animation == null)
							gameObject.AddComponent<Animation>();
			
						if( animation.GetClip( m_animMouseDown.name ) == null )
							animation.AddClip( m_animMouseDown, m_animMouseDown.name );
						
						animation.Play( m_animMouseDown.name );
						m_oTimerUtils.Start( m_animMouseDown.length, UpdateOnMouseDown, true );
					}
					else
						UpdateOnMouseDown();
					
					if (m_audioMouseDown != null)
                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseDown);
					
					m_buttonState = buttonState.MOUSEDOWN;
				}
			}
				
			switch( m_buttonState )
			{
			case buttonState.ACTIVE:
				if( Application.platform == RuntimePlatform.WindowsEditor || 
				    Application.platform == RuntimePlatform.WindowsPlayer
				    ||
				    Application.platform == RuntimePlatform.OSXEditor ||
 					Application.platform == RuntimePlatform.WindowsWebPlayer ||
 					Application.platform == RuntimePlatform.OSXPlayer ||
 					Application.platform == RuntimePlatform.OSXWebPlayer )
				{
					if (m_animMouseEnter != null)
					{		
						if (animation == null)
							gameObject.AddComponent<Animation>();
	
						if( animation.GetClip( m_animMouseEnter.name ) == null )
							animation.AddClip( m_animMouseEnter, m_animMouseEnter.name );
						
						animation.Play( m_animMouseEnter.name );
						m_oTimerUtils.Start( m_animMouseEnter.length, UpdateOnMouseEnter, true );
					}
					else
						UpdateOnMouseEnter();
					
					if (m_audioMouseEnter != null)
                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseEnter);
					
					m_buttonState = buttonState.MOUSEOVER;
				}
				break;
				case buttonState.MOUSEOVER:
					if( Application.platform == RuntimePlatform.WindowsEditor ||
						Application.platform == RuntimePlatform.WindowsPlayer ||
						Application.platform == RuntimePlatform.OSXEditor || 
						Application.platform == RuntimePlatform.WindowsWebPlayer || 
						Application.platform == RuntimePlatform.OSXPlayer ||
						Application.platform == RuntimePlatform.OSXWebPlayer )
						{
							Vector3 p1 = GUICamera.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
							                                                             Input.mousePosition.y,
							                                                             GUICamera.camera.nearClipPlane));
							
							Vector3 p2 = GUICamera.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
							                                                             Input.mousePosition.y,
							                                                             GUICamera.camera.farClipPlane));
							RaycastHit[] hits;
							Vector3 v3Dir = p2 - p1;
                            hits = Physics.RaycastAll(p1, v3Dir, Mathf.Infinity);

    						int index = -1;
							
							for (int i = 0; i < hits.Length;  i++)
							{
								RaycastHit hit = hits[i];		
								
								sGUIButton button = (sGUIButton)hit.collider.GetComponent("sGUIButton" );
							
								if (button != null)
								{
									if (index != -1)
									{
										if (!(button.gameObject.transform.position.z <
                                            hits[index].collider.gameObject.transform.position.z))
											continue;
									}
								
									index = i;
								}
				
							}
							
							
							if (index == -1)
							{		
								if (m_animMouseExit != null)
								{		
									if (animation == null)
										gameObject.AddComponent<Animation>();
			
									if( animation.GetClip( m_animMouseExit.name ) == null )
										animation.AddClip( m_animMouseExit, m_animMouseExit.name );
									
									animation.Play( m_animMouseExit.name );
									
									if( m_oTimerUtils != null )
										m_oTimerUtils.Start( m_animMouseExit.length, UpdateOnMouseExit, true );
								}
								else
									UpdateOnMouseExit();
				
								if (m_audioMouseExit != null)
                                    SoundManager.Instance.PlaySoundOneShot (m_audioMouseExit);
								
								m_bFirstTimeRayControl = false;
								sRoot.m_bRayControl = true;
								m_bRayControl = false;
								m_buttonState = buttonState.ACTIVE;
								
							}
							else if( hits[index].collider.gameObject == gameObject )
							{		
								if (m_animMouseOver != null)
								{		
									if (animation == null)
										gameObject.AddComponent<Animation>();
			
									if( animation.GetClip( m_animMouseOver.name ) == null )
										animation.AddClip( m_animMouseOver, m_animMouseOver.name );

									animation.Play( m_animMouseOver.name );
									m_oTimerUtils.Start( m_animMouseOver.length, UpdateOnMouseOver, true );
								}
								else
									UpdateOnMouseOver();
				
								if (m_audioMouseOver != null)
                                    SoundManager.Instance.PlaySoundOneShot (m_audioMouseOver);
							}
							else
							{		
								sGUIButton button = hits[index].collider.gameObject.GetComponent("sGUIButton") as sGUIButton;
								sRoot.UpdateWhoHasRayControl( button.gameObject );

								if (m_animMouseExit != null)
								{		
									if (animation == null)
										gameObject.AddComponent<Animation>();
			
									if( animation.GetClip( m_animMouseExit.name ) == null )
										animation.AddClip( m_animMouseExit, m_animMouseExit.name );
									
									animation.Play( m_animMouseExit.name );
									
									if( m_oTimerUtils != null )
										m_oTimerUtils.Start( m_animMouseExit.length, UpdateOnMouseExit, true );
								}
								else
									UpdateOnMouseExit();
				
								if (m_audioMouseExit != null)
                                    SoundManager.Instance.PlaySoundOneShot (m_audioMouseExit);
								
								m_bFirstTimeRayControl = false;
								m_bRayControl = false;
								m_buttonState = buttonState.ACTIVE;
								
								button.ActivateRayControl();
							}
						
							// Once the pointer has left or handed control on, the press is not this button's.
							if( m_buttonState != buttonState.MOUSEOVER )
								break;
							
							if( Input.GetMouseButtonDown( 0 ) )
							{	
								if (m_animMouseDown != null)
								{		
									if (animation == null)
										gameObject.AddComponent<Animation>();
		
									if( animation.GetClip( m_animMouseDown.name ) == null )
										animation.AddClip( m_animMouseDown, m_animMouseDown.name );
									
									animation.Play( m_animMouseDown.name );
									m_oTimerUtils.Start( m_animMouseDown.length, UpdateOnMouseDown, true );
								}
								else
									UpdateOnMouseDown();
				
								if (m_audioMouseDown != null)
                                    SoundManager.Instance.PlaySoundOneShot (m_audioMouseDown);
								
								m_v3TempPosDrag = Input.mousePosition;
								m_buttonState = buttonState.MOUSEDOWN;
							}
							else if( Input.GetMouseButton( 0 ) )
							{
								if (m_animMouseDown != null)
								{		
									if (animation == null)
										gameObject.AddComponent<Animation>();
	
									if( animation.GetClip( m_animMouseDown.name ) == null )
										animation.AddClip( m_animMouseDown, m_animMouseDown.name );
									
									animation.Play( m_animMouseDown.name );
									m_oTimerUtils.Start( m_animMouseDown.length, UpdateOnMouseDown, true );
								}
								else
									UpdateOnMouseDown();
					
								if (m_audioMouseDown != null)
                                    SoundManager.Instance.PlaySoundOneShot (m_audioMouseDown);
								
								m_v3TempPosDrag = Input.mousePosition;
								m_buttonState = buttonState.MOUSEDOWN;
							}
					}
					break;
				case buttonState.MOUSEDOWN:
					if( Application.platform == RuntimePlatform.WindowsEditor  
						|| Application.platform == RuntimePlatform.WindowsPlayer 
						||   
						Application.platform == RuntimePlatform.OSXEditor || 
							Application.platform == RuntimePlatform.WindowsWebPlayer ||
							Application.platform == RuntimePlatform.OSXPlayer ||
							Application.platform == RuntimePlatform.OSXWebPlayer )
					{
						if( Input.GetMouseButton( 0 ) )
						{
							if( m_v3TempPosDrag != Input.mousePosition )
							{
								m_v3TempPosDrag = Input.mousePosition;
								// drag control
								Vector3 p1 = GUICamera.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
								                                                             Input.mousePosition.y,
								                                                             GUICamera.camera.nearClipPlane));
								
								Vector3 p2 = GUICamera.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
								                                                             Input.mousePosition.y,
								                                                             GUICamera.camera.farClipPlane));
								RaycastHit[] hits;
								Vector3 v3Dir = p2 - p1;
                                hits = Physics.RaycastAll(p1, v3Dir, Mathf.Infinity);

        						int index = -1;
								
								for (int i = 0; i < hits.Length;  i++)
								{
									RaycastHit hit = hits[i];		
									
									sGUIButton button = (sGUIButton)hit.collider.GetComponent("sGUIButton" );
								
									if (button != null)
									{
										if (index != -1)
										{
											if (!(button.gameObject.transform.position.z < 
                                                hits[index].collider.gameObject.transform.position.z))
												continue;
										}
									
										index = i;
									}
					
								}
								
								
								if (index == -1)
								{		
									if (m_animMouseExit != null)
									{		
										if (animation == null)
											gameObject.AddComponent<Animation>();
	
										if( animation.GetClip( m_animMouseExit.name ) == null )
											animation.AddClip( m_animMouseExit, m_animMouseExit.name );
										
										animation.Play( m_animMouseExit.name );
										m_oTimerUtils.Start( m_animMouseExit.length, UpdateOnMouseExit, true );
									}
									else
										UpdateOnMouseExit();
					
									if (m_audioMouseExit != null)
                                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseExit);
									
									m_bFirstTimeRayControl = false;
									sRoot.m_bRayControl = true;
									m_bRayControl = false;
									m_buttonState = buttonState.ACTIVE;
									
								}
								else if( hits[index].collider.gameObject == gameObject )
								{		
									if (m_animMouseDrag != null)
									{		
										if (animation == null)
											gameObject.AddComponent<Animation>();
		
										if( animation.GetClip( m_animMouseDrag.name ) == null )
											animation.AddClip( m_animMouseDrag, m_animMouseDrag.name );
										
										animation.Play( m_animMouseDrag.name );
										m_oTimerUtils.Start( m_animMouseDrag.length, UpdateOnMouseDrag, true );
									}
									else
										UpdateOnMouseDrag();
					
									if (m_audioMouseDrag != null)
                                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseDrag);
								}
								else
								{		
									sGUIButton button = hits[index].collider.gameObject.GetComponent("sGUIButton") as sGUIButton;
									sRoot.UpdateWhoHasRayControl( button.gameObject );

									if (m_animMouseExit != null)
									{		
										if (animation == null)
											gameObject.AddComponent<Animation>();
		
										if( animation.GetClip( m_animMouseExit.name ) == null )
											animation.AddClip( m_animMouseExit, m_animMouseExit.name );
										
										animation.Play( m_animMouseExit.name );
										m_oTimerUtils.Start( m_animMouseExit.length, UpdateOnMouseExit, true );
									}
									else
										UpdateOnMouseExit();
					
									if (m_audioMouseExit != null)
                                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseExit);
									
									m_bFirstTimeRayControl = false;
									m_bRayControl = false;
									m_buttonState = buttonState.ACTIVE;
									
									button.ActivateRayControl();
								}
							}
						}
						else if( Input.GetMouseButtonUp( 0 ) )
						{	
							if (m_animMouseUp != null)
							{		
								if (animation == null)
									gameObject.AddComponent<Animation>();
		
								if( animation.GetClip( m_animMouseUp.name ) == null )
									animation.AddClip( m_animMouseUp, m_animMouseUp.name );
								
								animation.Play( m_animMouseUp.name );
								m_oTimerUtils.Start( m_animMouseUp.length, UpdateOnMouseUp, true );
							}
							else
								UpdateOnMouseUp();
				
							if (m_audioMouseUp != null)
                                SoundManager.Instance.PlaySoundOneShot (m_audioMouseUp);
							
							m_buttonState = buttonState.MOUSEOVER;
						}
					}
					else if( Application.platform == RuntimePlatform.Android ||
						Application.platform == RuntimePlatform.IPhonePlayer ||
						Application.platform == RuntimePlatform.BlackBerryPlayer )
					{
						if( Input.touchCount > 0 )
						{
							if( Input.touches[0].phase == TouchPhase.Moved )
							{
								// drag control
								Vector3 p1 = GUICamera.camera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x,
								                                                             Input.touches[0].position.y,
								                                                             GUICamera.camera.nearClipPlane));
								
								Vector3 p2 = GUICamera.camera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x,
								                                                             Input.touches[0].position.y,
								                                                             GUICamera.camera.farClipPlane));
								RaycastHit[] hits;
								Vector3 v3Dir = p2 - p1;
                                hits = Physics.RaycastAll(p1, v3Dir, Mathf.Infinity);

        						int index = -1;
								
								for (int i = 0; i < hits.Length;  i++)
								{
									RaycastHit hit = hits[i];		
									
									sGUIButton button = (sGUIButton)hit.collider.GetComponent("sGUIButton" );
								
									if (button != null)
									{
										if (index != -1)
										{
											if (!(button.gameObject.transform.position.z < 
                                                hits[index].collider.gameObject.transform.position.z))
												continue;
										}
									
										index = i;
									}
					
								}
								
								if (index == -1)
								{		
									if (m_animMouseExit != null)
									{		
										if (animation == null)
											gameObject.AddComponent<Animation>();
	
										if( animation.GetClip( m_animMouseExit.name ) == null )
											animation.AddClip( m_animMouseExit, m_animMouseExit.name );
										
										animation.Play( m_animMouseExit.name );
										m_oTimerUtils.Start( m_animMouseExit.length, UpdateOnMouseExit, true );
									}
									else
										UpdateOnMouseExit();
					
									if (m_audioMouseExit != null)
                                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseExit);
									
									m_bFirstTimeRayControl = false;
									sRoot.m_bRayControl = true;
									m_bRayControl = false;
									m_buttonState = buttonState.ACTIVE;
								}
								else if( hits[index].collider.gameObject == gameObject )
								{		
									if (m_animMouseDrag != null)
									{		
										if (animation == null)
											gameObject.AddComponent<Animation>();
		
										if( animation.GetClip( m_animMouseDrag.name ) == null )
											animation.AddClip( m_animMouseDrag, m_animMouseDrag.name );
										
										animation.Play( m_animMouseDrag.name );
										m_oTimerUtils.Start( m_animMouseDrag.length, UpdateOnMouseDrag, true );
									}
									else
										UpdateOnMouseDrag();
					
									if (m_audioMouseDrag != null)
                                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseDrag);
								}
								else
								{		
									sGUIButton button = hits[index].collider.gameObject.GetComponent("sGUIButton") as sGUIButton;
									sRoot.UpdateWhoHasRayControl( button.gameObject );

									if (m_animMouseExit != null)
									{		
										if (animation == null)
											gameObject.AddComponent<Animation>();
		
										if( animation.GetClip( m_animMouseExit.name ) == null )
											animation.AddClip( m_animMouseExit, m_animMouseExit.name );
										
										animation.Play( m_animMouseExit.name );
										m_oTimerUtils.Start( m_animMouseExit.length, UpdateOnMouseExit, true );
									}
									else
										UpdateOnMouseExit();
					
									if (m_audioMouseExit != null)
                                        SoundManager.Instance.PlaySoundOneShot (m_audioMouseExit);
									
									m_bFirstTimeRayControl = false;
									m_bRayControl = false;
									m_buttonState = buttonState.ACTIVE;
									
									button.ActivateRayControl();
								}
							}
							else if( Input.touches[0].phase == TouchPhase.Ended )
							{	
								if (m_animMouseUp != null)
								{		
									if (animation == null)
										gameObject.AddComponent<Animation>();
	
									if( animation.GetClip( m_animMouseUp.name ) == null )
										animation.AddClip( m_animMouseUp, m_animMouseUp.name );
									
									animation.Play( m_animMouseUp.name );
									m_oTimerUtils.Start( m_animMouseUp.length, UpdateOnMouseUp, true );
								}
								else
									UpdateOnMouseUp();
			
								if (m_audioMouseUp != null)
                                    SoundManager.Instance.PlaySoundOneShot (m_audioMouseUp);
								
								m_bFirstTimeRayControl = false;
								sRoot.m_bRayControl = true;
								m_bRayControl = false;
								m_buttonState = buttonState.ACTIVE;
							}
						}
					}
					break;
			}
		}
	}
		
	private void UpdateOnMouseDown()
	{
		m_strButtonState = "OnMouseDown";
		ChangeWithAction();
		
		if( m_texMouseDown != null )
			m_oTimerUtils.Start( 0.5f, onMouseDown, true );
		else
			onMouseDown();
	}
	
	private void onMouseDown()
	{
		if( m_bOnMouseDown )
        {
        	sRoot.SendMessage(name + "_OnMouseDown", m_oMouseDown,
                              SendMessageOptions.DontRequireReceiver);
        }
	}
	
	private void UpdateOnMouseUp()
	{
		m_strButtonState = "OnMouseUp";
		ChangeWithAction();
		
		if( m_texMouseUp != null )
			m_oTimerUtils.Start( 0.5f, onMouseUp, true );
		else
			onMouseUp();
	}
	
	private void onMouseUp()
	{
		if( m_bOnMouseUp ) 
        {
        	sRoot.SendMessage(name + "_OnMouseUp", m_oMouseUp,
                              SendMessageOptions.DontRequireReceiver);
        }
	}
		
	private void UpdateOnMouseEnter()
	{
		m_strButtonState = "OnMouseEnter";
		ChangeWithAction();
		
		if( m_texMouseEnter != null )
			m_oTimerUtils.Start( 0.5f, onMouseEnter, true );
		else
			onMouseEnter();
	}
	
	private void onMouseEnter()
	{
		if( m_bOnMouseEnter )
        {
        	sRoot.SendMessage(name + "_OnMouseEnter", m_oMouseEnter,
                              SendMessageOptions.DontRequireReceiver);
        }
	}
	
	private void UpdateOnMouseOver()
	{
		m_strButtonState = "OnMouseOver";
		ChangeWithAction();
		
		if( m_texMouseOver != null )
			m_oTimerUtils.Start( 0.5f, onMouseOver, true );
		else
			onMouseOver();
	}
	
	private void onMouseOver()
	{
		if( m_bOnMouseOver )
        {
        	sRoot.SendMessage(name + "_OnMouseOver", m_oMouseOver,
                              SendMessageOptions.DontRequireReceiver);
        }
	}
	
	private void UpdateOnMouseExit()
	{
		m_strButtonState = "OnMouseExit";
		ChangeWithAction();
		
		if( m_texMouseExit != null )
			m_oTimerUtils.Start( 0.5f, onMouseExit, true );
		else
			onMouseExit();
	}
	
	private void onMouseExit()
	{
        if( m_bOnMouseExit )
        {
        	sRoot.SendMessage(name + "_OnMouseExit", m_oMouseExit,
                              SendMessageOptions.DontRequireReceiver);
        }
	}
	
	private void UpdateOnMouseDrag()
	{
		m_strButtonState = "OnMouseDrag";
		ChangeWithAction();
		
		if( m_texMouseDrag != null )
			m_oTimerUtils.Start( 0.5f, onMouseDrag, true );
		else
			onMouseDrag();
	}
	
	private void onMouseDrag()
	{
        if( m_bOnMouseDrag ) 
        {
        	sRoot.SendMessage(name + "_OnMouseDrag", m_oMouseDrag,
                              SendMessageOptions.DontRequireReceiver);
        }
	}
	
	private IEnumerator WaitToDestroy()
	{
		yield return new WaitForSeconds( 1.0f );
	}
	
	public void DestroyMe()
	{
	}
}
