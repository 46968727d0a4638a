using UnityEngine;

/// <summary>
/// Class used to rapidly create orbital motions around 3D space points. Inherits from monobehaviour ;)
/// </summary>
public class SpaceAnimation_Orbit_2D : MonoBehaviour
{
	// Our relative orbit center
	protected Vector3 m_vOrbitCenter = Vector3.zero;
	
	// Our relative orbit vertical shape ;)
	protected Vector3 m_vOrbitUp = Vector3.up;
	
	// Our actual rotation speed
	protected float m_fSpeed;
	
	// Are we paused?
	protected bool m_bPaused;
	
	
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

	// We need to keep a specific rotation
	private Quaternion m_qRotationToKeep;
	
	#region Init
	/// <summary>
	/// Like SpaceAnimation_Orbit but the center stays on the object's z plane.
	/// </summary>
	protected virtual void Start()
	{
		// We will have a random orbit with random speed ;)
		float fOrbitRadius = UnityEngine.Random.Range( m_fMinOrbitRadius, m_fMaxOrbitRadius );
		m_fSpeed = UnityEngine.Random.Range( m_fMinOrbitSpeed, m_fMaxOrbitSpeed );
		
		// Offset in the XY plane only, within fOrbitRadius of the start position.
		Vector2 vOrbit = fOrbitRadius * Random.insideUnitCircle;

		m_vOrbitCenter = transform.position;
		
		// Z is kept from transform.position so the orbit stays on that plane.
		m_vOrbitCenter.x += vOrbit.x;
		m_vOrbitCenter.y += vOrbit.y;
		
		// Rotating about the z axis keeps the motion in the XY plane.
		m_vOrbitUp = Vector3.back;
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
	/// Angle per frame is speed times deltaTime; rotation is restored afterwards.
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
		
		// RotateAround also turns the object, so the stored rotation is put back each frame.
		transform.localRotation = m_qRotationToKeep;
	}
}
