using UnityEngine;

/// <summary>
/// Scrolls its transform up and down (local y, between m_fMinOffset and m_fMaxOffset from where it
/// started) with a vertical drag of the first touch or of the mouse, while it is enabled. The
/// store lists (BaseSwipeStore) are laid out in a column under it.
/// </summary>
public class Swipe : MonoBehaviour
{
	#region Variables
	[SerializeField]
	private float		m_fMinOffset		= 0.0f;

	[SerializeField]
	private float		m_fMaxOffset		= 0.0f;

	private bool		m_bEnabled			= false;
	private bool		m_bDragging			= false;
	private float		m_fOffset			= 0.0f;
	private float		m_fLastDragY		= 0.0f;
	private Vector3		m_v3StartPosition;
	#endregion

	#region Methods
	void Awake()
	{
		m_v3StartPosition = transform.localPosition;
	}

	/// <param name="bResetPosition">True: the list goes back to where it started.</param>
	public void Enable(bool bResetPosition)
	{
		m_bEnabled = true;
		m_bDragging = false;

		if (bResetPosition)
		{
			m_fOffset = 0.0f;
			ApplyOffset();
		}
	}

	public void Disable()
	{
		m_bEnabled = false;
		m_bDragging = false;
	}

	void Update()
	{
		if (!m_bEnabled)
		{
			return;
		}

		bool bPressed;
		Vector3 v3ScreenPos;
		if (Input.touchCount > 0)
		{
			bPressed = true;
			v3ScreenPos = Input.touches[0].position;
		}
		else
		{
			bPressed = Input.GetMouseButton(0);
			v3ScreenPos = Input.mousePosition;
		}

		GameObject oCamera = GameObject.FindWithTag(sGUIRoot.m_ksGUICameraTag);
		if (!bPressed || oCamera == null)
		{
			m_bDragging = false;
			return;
		}

		float fDragY = oCamera.camera.ScreenToWorldPoint(new Vector3(v3ScreenPos.x, v3ScreenPos.y, oCamera.camera.nearClipPlane)).y;
		if (m_bDragging)
		{
			m_fOffset = Mathf.Clamp(m_fOffset + fDragY - m_fLastDragY, m_fMinOffset, m_fMaxOffset);
			ApplyOffset();
		}

		m_bDragging = true;
		m_fLastDragY = fDragY;
	}

	private void ApplyOffset()
	{
		transform.localPosition = m_v3StartPosition + new Vector3(0.0f, m_fOffset, 0.0f);
	}
	#endregion
}
