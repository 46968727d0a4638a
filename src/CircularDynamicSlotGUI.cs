/*
 * Places the active slots along a circular arc centred above the canvas. When an animation
 * component is set, it receives every target position and moves the slots there; otherwise the
 * slots snap into place.
 */
using UnityEngine;

public class CircularDynamicSlotGUI<T> : BaseDynamicSlotGUI<T> where T : ElementBaseGUI
{
	[SerializeField] protected float m_fTotAngleAvailable;
	[SerializeField] protected float m_fOffsetAngle;
	[SerializeField] protected float m_fRadius;
	[SerializeField] protected float m_fOffsetYCenter;
	[SerializeField] protected AnimationGUIBehaviour m_oPositionAnimation;

	private float m_fAngleDivision;

	protected override void SetupSlotGUI()
	{
		// Spreads the slots so the first and last sit at the arc ends; e.g. 90 degrees over 4
		// slots gives a step of 30, so slots sit at 0, 30, 60 and 90. A single slot divides by 1
		// instead of 0.
		m_fAngleDivision = m_fTotAngleAvailable / ( m_iSlotNumber == 1 ? 1 : m_iSlotNumber - 1 );
		PositionAndActiveSlot();
	}

	protected override void PositionAndActiveSlot()
	{
		Vector3 v3Center = m_oSlotGUI_Canvas.transform.position;
		// Slots keep the prefab's depth.
		v3Center.z =  m_oSlotGUI_Prefab.transform.position.z;
		v3Center.y += m_fOffsetYCenter;

		m_av3SlotPos = new Vector3[m_iSlotNumber];
		for( int i = 0; i < m_iSlotNumber; ++i )
		{
			Vector3 v3SlotPos = v3Center;
			// Angles are in degrees from the +x axis, shifted by m_fOffsetAngle and converted to
			// radians.
			v3SlotPos.x += m_fRadius * Mathf.Cos( (m_fAngleDivision * i + m_fOffsetAngle) * Mathf.PI / 180.0f);
			v3SlotPos.y += m_fRadius * Mathf.Sin( (m_fAngleDivision * i + m_fOffsetAngle) * Mathf.PI / 180.0f);
			m_av3SlotPos[i] = v3SlotPos;
		}
		
		if( m_oPositionAnimation != null )
		{
			// The animator gets the full set of targets before any slot is triggered.
			m_oPositionAnimation.SetSlotsPosition(m_av3SlotPos);
		}

		for( int i = 0; i < m_iSlotNumber; ++i )
		{
			m_aoSlotPool[i].gameObject.SetActive(true);

			if( m_oPositionAnimation != null )
			{
				m_oPositionAnimation.TriggerAnim(m_aoSlotPool[i].gameObject, m_av3SlotPos[i]);
			}
			else
			{
				m_aoSlotPool[i].transform.position = m_av3SlotPos[i];
			}

			SetupSlot(i);
		}
	}
}
