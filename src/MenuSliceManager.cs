using UnityEngine;

/// <summary>
/// Menu wheel turned by a horizontal drag. The angle stays between m_fMinAngle and m_fMaXAngle and
/// is the z rotation of this transform. A press becomes a drag once it has moved far enough; the
/// start and stop events mark the drag.
/// </summary>
public class MenuSliceManager : MonoBehaviour
{
	#region Delegates/Events
	public delegate void MenuSliceEvent();

	public event MenuSliceEvent OnStartMovingSlices;
	public event MenuSliceEvent OnStopMovingSlices;
	#endregion

	#region Constants
	/// <summary>
	/// PlayerPrefs key of the stored wheel angle.
	/// </summary>
	public const string m_ksWheelDegrees = "WheelDegrees";

	/// <summary>
	/// A press must move this part of the screen width before it turns the wheel, so a tap on a
	/// button is not taken as a drag.
	/// </summary>
	private const float m_kfDragThreshold = 0.02f;
	#endregion

	#region Serialized
	[SerializeField]
	protected float m_fMinAngle = 0f;
	[SerializeField]
	protected float m_fMaXAngle = 0f;
	[SerializeField]
	protected float m_fStartingAngle = 0f;
	/// <summary>
	/// Degrees turned by a drag across the whole screen width.
	/// </summary>
	[SerializeField]
	private float m_fDegreesPerScreen = 90f;
	#endregion

	protected float m_fCurrentAngle = 0f;

	private bool m_bActive = false;
	private bool m_bPressed = false;
	private bool m_bMoving = false;
	private float m_fPressX = 0f;
	private float m_fLastX = 0f;

	#region Methods
	public virtual void Update()
	{
		if (!m_bActive)
		{
			return;
		}

		// On a touch device the first finger drives the mouse, so this also follows touches.
		bool bDown = Input.GetMouseButton(0);
		float fX = Input.mousePosition.x;

		if (bDown && !m_bPressed)
		{
			m_bPressed = true;
			m_fPressX = m_fLastX = fX;
		}
		else if (bDown)
		{
			if (!m_bMoving && Mathf.Abs(fX - m_fPressX) > m_kfDragThreshold * Screen.width)
			{
				m_bMoving = true;
				if (OnStartMovingSlices != null)
				{
					OnStartMovingSlices();
				}
			}

			if (m_bMoving)
			{
				// The top of the wheel follows the finger: a drag to the left turns it anticlockwise.
				SetAngle(m_fCurrentAngle - (fX - m_fLastX) * m_fDegreesPerScreen / Screen.width);
			}
			m_fLastX = fX;
		}
		else if (m_bPressed)
		{
			// The wheel stops the frame after the finger lifts, so a button released by the same
			// finger (in any update order) still finds the slices moving.
			m_bPressed = false;
		}
		else
		{
			StopMoving();
		}
	}

	/// <summary>
	/// Turns input on. With bResetStartingAngle the wheel goes back to m_fStartingAngle, otherwise it
	/// keeps its angle.
	/// </summary>
	public virtual void Activate(bool bResetStartingAngle)
	{
		if (bResetStartingAngle)
		{
			m_fCurrentAngle = m_fStartingAngle;
		}
		SetAngle(m_fCurrentAngle);

		m_bPressed = false;
		m_bMoving = false;
		m_bActive = true;
	}

	/// <summary>
	/// Turns input off; a drag in progress ends with OnStopMovingSlices.
	/// </summary>
	public virtual void Deactivate()
	{
		m_bActive = false;
		m_bPressed = false;
		StopMoving();
	}

	private void StopMoving()
	{
		if (m_bMoving)
		{
			m_bMoving = false;
			if (OnStopMovingSlices != null)
			{
				OnStopMovingSlices();
			}
		}
	}

	private void SetAngle(float fAngle)
	{
		m_fCurrentAngle = Mathf.Max(m_fMinAngle, Mathf.Min(m_fMaXAngle, fAngle));
		transform.localRotation = Quaternion.Euler(0f, 0f, m_fCurrentAngle);
	}
	#endregion

	#region Properties
	public float CurrentAngle
	{
		get { return m_fCurrentAngle; }
	}
	#endregion
}
