using UnityEngine;

/// Declared with the members its callers use; its behaviour comes with the match jobs.
public class Zoom : MonoBehaviour
{
	public delegate void ZoomEvent();
	public event ZoomEvent OnZoomStarted;
	public event ZoomEvent OnZoomFinished;

	private ZoomOrigins m_eZoomOrigin = ZoomOrigins.NO_ORIGIN;

	public ZoomOrigins ZoomOrigin
	{
		get { return m_eZoomOrigin; }
	}

	public void SetZoomFromStartMenu()
	{
		m_eZoomOrigin = ZoomOrigins.FROM_START_MENU;
	}

	public void ZoomIn()
	{
	}

	public void ZoomOut()
	{
	}
}
