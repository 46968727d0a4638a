using UnityEngine;

/// <summary>
/// Moves the main camera between the start view and the board view over the zoom time and tells
/// when a zoom starts and ends.
/// </summary>
public class Zoom : MonoBehaviour
{
	public delegate void ZoomEvent();
	public event ZoomEvent OnZoomStarted;
	public event ZoomEvent OnZoomFinished;

	[SerializeField] private Transform m_oStartView = null;
	[SerializeField] private Transform m_oBoardView = null;
	[SerializeField] private float m_fStartViewSize = 2.0f;
	[SerializeField] private float m_fBoardViewSize = 5.0f;
	[SerializeField] private float m_fZoomTime = 1.0f;

	private ZoomOrigins m_eZoomOrigin = ZoomOrigins.NO_ORIGIN;
	private bool m_bZooming;
	private bool m_bToBoard;
	private float m_fElapsed;

	public ZoomOrigins ZoomOrigin
	{
		get { return m_eZoomOrigin; }
	}

	public void SetZoomFromStartMenu()
	{
		m_eZoomOrigin = ZoomOrigins.FROM_START_MENU;
	}

	/// <summary>
	/// From the board to the start view.
	/// </summary>
	public void ZoomIn()
	{
		StartZoom(false);
	}

	/// <summary>
	/// From the start view to the board.
	/// </summary>
	public void ZoomOut()
	{
		StartZoom(true);
	}

	private void StartZoom(bool bToBoard)
	{
		m_bToBoard = bToBoard;
		m_fElapsed = 0.0f;
		m_bZooming = true;
		if (OnZoomStarted != null)
		{
			OnZoomStarted();
		}
	}

	private void Update()
	{
		if (!m_bZooming)
		{
			return;
		}

		m_fElapsed += Time.deltaTime;
		float fT = Mathf.Clamp01(m_fElapsed / m_fZoomTime);
		if (!m_bToBoard)
		{
			fT = 1.0f - fT;
		}
		Camera.main.transform.position = Vector3.Lerp(m_oStartView.position, m_oBoardView.position, fT);
		Camera.main.orthographicSize = Mathf.Lerp(m_fStartViewSize, m_fBoardViewSize, fT);

		if (m_fElapsed >= m_fZoomTime)
		{
			m_bZooming = false;
			if (OnZoomFinished != null)
			{
				OnZoomFinished();
			}
		}
	}
}
