using UnityEngine;

/// <summary>
/// Class used to rapidly create orbital motions around 3D space points. Inherits from monobehaviour ;)
/// </summary>
public class SpaceAnimation_Orbit : MonoBehaviour
{
	// Our relative orbit center
	protected Vector3 m_vOrbitCenter = Vector3.zero;
	
	// Our relative orbit vertical shape ;)
	protected Vector3 m_vOrbitUp = Vector3.up;
	
	// Our actual rotation speed
	protected float m_fSpeed;
	
	// Are we paused?
	protected bool m_bPaused;
	
	// We need to set a specific rotation;
	private Quaternion m_qRotationToKeep;
	
	
	// The min closeness where the orbit center will be
	[SerializeField]
	protected float m_fMinOrbitRadius = 0.5f;
	
	// The max apart where the orbit center will be
	[SerializeField]
	protected float m_fMaxOrbitRadius = 5f;
	
	// The min speed
	[SerializeField]
	protected float m_fMinOrbitSpeed = 0.005f;
	
	// The max speed
	[SerializeField]
	protected float m_fMaxOrbitSpeed = 0.1f;

	#region Init
	/// <summary>
	/// Radius, speed, center and axis are chosen once; the orbit stays fixed for the object's
	/// lifetime.
	/// </summary>
	protected virtual void Start()
	{
		float fOrbitRadius = UnityEngine.Random.Range( m_fMinOrbitRadius, m_fMaxOrbitRadius );
		
		m_fSpeed = UnityEngine.Random.Range(m_fMinOrbitSpeed, m_fMaxOrbitSpeed);
		
		// Center lies within fOrbitRadius of the start, e.g. radius 2 gives a point up to 2 units
		// away.
		m_vOrbitCenter = ( fOrbitRadius * UnityEngine.Random.insideUnitSphere ) + transform.position;

		// The axis can be any direction and length inside the unit sphere; only its direction
		// matters to RotateAround.
		m_vOrbitUp = UnityEngine.Random.insideUnitSphere;
		
		// Stored before any motion so Update can undo the spin RotateAround adds.
		m_qRotationToKeep = transform.localRotation;
	}
	#endregion
	
	#region Events_Core_Game
	/// <summary>
	/// Pause and tactical pause share one handler; any resume clears the flag.
	/// </summary>
	protected virtual void OnEnable()
    {
        GameManager.Instance.OnPause += OnPause;
        GameManager.Instance.OnTacticalPause += OnPause;
        GameManager.Instance.OnUnpause += OnResume;
        GameManager.Instance.OnTacticalUnpause += OnResume;
		
		
    }

    protected virtual void OnDisable()
    {       
        // Avoids touching the GameManager while it is shutting down.
        if (GameManager.IsAvailable)
        {
			GameManager.Instance.OnPause -= OnPause;
	        GameManager.Instance.OnTacticalPause -= OnPause;
	        GameManager.Instance.OnUnpause -= OnResume;
	        GameManager.Instance.OnTacticalUnpause -= OnResume;
        }
    }

    protected virtual void OnPause()
    {
        m_bPaused = true;
    }


    protected virtual void OnResume()
    {
        m_bPaused = false;
    }
    #endregion
	
	/// <summary>
	/// Angle per frame is speed times deltaTime, e.g. 0.1 at 60 fps turns about 0.0017 degrees.
	/// </summary>
	protected virtual void Update()
	{
		// If we are paused we do nothing ;)
		if(m_bPaused)
		{
			return;
		}
		
		// Do the flying tip tap tip ;)
		transform.RotateAround( m_vOrbitCenter, m_vOrbitUp, m_fSpeed * Time.deltaTime );
		
		// Need to keep the rotation because of using RotateAround
		transform.localRotation = m_qRotationToKeep;
	}
}
