using UnityEngine;
using LantaRa;

/// <summary>
/// The board's touches during the match: a finger dragged on a circle turns it with its towers,
/// and the match pauses while it turns; a tap on a slot opens the tower selection. The board
/// takes no touch while the tower selection is open, while the game is paused, or between
/// DiscardTouch and RestoreTouch.
/// </summary>
public class CirclesManager : Singleton<CirclesManager>
{
	/// <summary>
	/// From the centre out, all round the same centre.
	/// </summary>
	[SerializeField]
	private Circle[] m_aoCircles = null;

	[SerializeField]
	private TowerNewSelectionGUI m_oTowerSelection = null;

	/// <summary>
	/// Screen pixels a finger moves before the touch turns its circle.
	/// </summary>
	[SerializeField]
	private float m_fDragPixels = 20.0f;

	private bool m_bMatchRunning;
	private bool m_bTouchDiscarded;
	private bool m_bTouching;
	private bool m_bRotating;
	private Vector2 m_v2TouchStart;
	private Circle m_oTouchedCircle;
	private Slot m_oTouchedSlot;
	private float m_fLastAngle;
	private float m_fTurnedDegrees;

	#region Unity methods
	private void OnEnable()
	{
		GameManager.Instance.OnMatchStarted += MatchStarted;
		GameManager.Instance.OnMatchFinished += MatchStopped;
		GameManager.Instance.OnRestartMatch += MatchStopped;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (GameManager.IsAvailable)
		{
			GameManager.Instance.OnMatchStarted -= MatchStarted;
			GameManager.Instance.OnMatchFinished -= MatchStopped;
			GameManager.Instance.OnRestartMatch -= MatchStopped;
		}
	}

	private void Update()
	{
		if (Input.touchCount == 0)
		{
			return;
		}

		Touch oTouch = Input.touches[0];
		if (oTouch.phase == TouchPhase.Began)
		{
			if (m_bMatchRunning && !m_bTouchDiscarded && !GameManager.Instance.IsPaused() && !m_oTowerSelection.IsActive())
			{
				BeginTouch(oTouch.position);
			}
		}
		else if (m_bTouching)
		{
			if (oTouch.phase == TouchPhase.Ended || oTouch.phase == TouchPhase.Canceled)
			{
				EndTouch();
			}
			else
			{
				MoveTouch(oTouch.position);
			}
		}
	}
	#endregion

	public bool IsAnyCircleRotating()
	{
		return m_bRotating;
	}

	public void DiscardTouch()
	{
		m_bTouchDiscarded = true;
	}

	public void RestoreTouch()
	{
		m_bTouchDiscarded = false;
	}

	private void MatchStarted()
	{
		m_bMatchRunning = true;
	}

	private void MatchStopped()
	{
		m_bMatchRunning = false;
	}

	private void BeginTouch(Vector2 v2Screen)
	{
		m_bTouching = true;
		m_v2TouchStart = v2Screen;
		m_oTouchedSlot = null;
		m_oTouchedCircle = null;

		// The slot under the finger is the first one the ray from the main camera meets.
		Vector3 v3Near = Camera.main.ScreenToWorldPoint(new Vector3(v2Screen.x, v2Screen.y, Camera.main.nearClipPlane));
		Vector3 v3Far = Camera.main.ScreenToWorldPoint(new Vector3(v2Screen.x, v2Screen.y, Camera.main.farClipPlane));
		foreach (RaycastHit oHit in Physics.RaycastAll(v3Near, v3Far - v3Near, float.PositiveInfinity))
		{
			if (m_oTouchedSlot == null)
			{
				m_oTouchedSlot = oHit.collider.GetComponent<Slot>();
			}
		}

		// The circle under the finger is the first ring, from the centre out, that reaches it.
		Vector3 v3FromCentre = ToBoard(v2Screen);
		for (int i = m_aoCircles.Length - 1; i >= 0; i--)
		{
			if (v3FromCentre.magnitude <= m_aoCircles[i].m_fOuterRadius)
			{
				m_oTouchedCircle = m_aoCircles[i];
			}
		}
		m_fLastAngle = Mathf.Atan2(v3FromCentre.y, v3FromCentre.x) * Mathf.Rad2Deg;
		m_fTurnedDegrees = 0.0f;
	}

	private void MoveTouch(Vector2 v2Screen)
	{
		if (!m_bRotating && m_oTouchedCircle != null && (v2Screen - m_v2TouchStart).sqrMagnitude > m_fDragPixels * m_fDragPixels)
		{
			m_bRotating = true;
			// In a tactical pause the match is already stopped, and GameManager has no way from
			// there to the circle pause; leaving the tactical pause enters it if a circle still
			// turns, so the end of the turn resumes the match whenever it is not in one.
			if (!GameManager.Instance.IsInTacticalPause())
			{
				GameManager.Instance.PauseForCircleRotation();
			}
		}

		if (m_bRotating)
		{
			Vector3 v3FromCentre = ToBoard(v2Screen);
			float fAngle = Mathf.Atan2(v3FromCentre.y, v3FromCentre.x) * Mathf.Rad2Deg;
			float fDelta = Mathf.DeltaAngle(m_fLastAngle, fAngle);
			m_oTouchedCircle.transform.RotateAround(m_oTouchedCircle.transform.position, Vector3.forward, fDelta);
			m_fTurnedDegrees += fDelta;
			m_fLastAngle = fAngle;
		}
	}

	private void EndTouch()
	{
		m_bTouching = false;
		if (m_bRotating)
		{
			m_bRotating = false;
			Debug.Log("CirclesManager - Circle " + m_oTouchedCircle.m_iCircleIndex + " turned " + (int)m_fTurnedDegrees + " degrees");
			if (!GameManager.Instance.IsInTacticalPause())
			{
				// While the tutorial runs, its enemies keep waiting.
				GameManager.Instance.UnpauseAfterCircleRotation(InGameTutorial.Instance.State != InGameTutorial.eTutorialState.NONE);
			}
		}
		else if (m_oTouchedSlot != null)
		{
			m_oTouchedSlot.Tapped();
		}
	}

	/// <summary>
	/// A screen point on the board, from the circles' centre.
	/// </summary>
	private Vector3 ToBoard(Vector2 v2Screen)
	{
		Vector3 v3FromCentre = Camera.main.ScreenToWorldPoint(new Vector3(v2Screen.x, v2Screen.y, Camera.main.nearClipPlane)) - m_aoCircles[0].transform.position;
		v3FromCentre.z = 0.0f;
		return v3FromCentre;
	}
}
