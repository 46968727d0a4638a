/*
 * Places the active slots in a single row centred on x = 0, at the prefab's y and z. The slot
 * width is measured once, from the prefab's button vertices.
 */
using UnityEngine;

public class HorizontalDynamicSlotGUI<T> : BaseDynamicSlotGUI<T> where T : ElementBaseGUI
{
	[SerializeField] protected float m_fXDistanceBetweenSlots;

	protected float m_fXInitSlot;
	protected float m_fWidth;

	protected float m_fSlotDistance;

	protected override void SetupSlotGUI()
	{
		float fSlotTotalWidth = ( m_fWidth * m_iSlotNumber ) + ( m_fXDistanceBetweenSlots * (m_iSlotNumber-1) );
		// Centre of the first slot; e.g. width 2, gap 1 and 3 slots give a total of 8 and a start
		// of -4 + 1 = -3, and with a step of 3 the centres are -3, 0 and 3.
		m_fXInitSlot = - ( fSlotTotalWidth / 2 ) + ( m_fWidth / 2 );

		base.SetupSlotGUI();
    }

	protected override void PositionAndActiveSlot()
	{
		float x = m_fXInitSlot;
		float y = m_oSlotGUI_Prefab.transform.position.y;
		float z = m_oSlotGUI_Prefab.transform.position.z;
		Vector3 p = new Vector3(x,y,z);

		m_av3SlotPos = new Vector3[m_iSlotNumber];
		for( int i = 0; i < m_iSlotNumber; ++i )
		{
			m_aoSlotPool[i].gameObject.SetActive(true);

			Vector3 slotPos = p;
			if( i != 0 )
			{
				slotPos.x += m_fSlotDistance * i;
			}

			m_av3SlotPos[i] = slotPos;

			m_aoSlotPool[i].transform.position = m_av3SlotPos[i];
			SetupSlot(i);
		}
	}

	protected override void CalculateInitialSlotValues()
	{
		Vector3[] aVerticesSlot;
		sGUIButton aux = m_oSlotGUI_Prefab.gameObject.GetComponent<sGUIButton>();

		// Uses the drawn vertices when there are any, else the raw ones; vertices 0 and 1 are read
		// as the top edge, so their world x gap is the slot width.
		if( aux.m_aVertsDraw.Length != 0 )
		{
			aVerticesSlot = aux.m_aVertsDraw;
		}
		else
		{
			aVerticesSlot = aux.m_aVertices;
		}

		Vector3 v3LeftUpVertex = m_oSlotGUI_Prefab.transform.TransformPoint(aVerticesSlot[0]);
		Vector3 v3RightUpVertex = m_oSlotGUI_Prefab.transform.TransformPoint(aVerticesSlot[1]);

		m_fWidth = Mathf.Abs(v3LeftUpVertex.x - v3RightUpVertex.x);
		// The step between slot centres is one slot width plus the configured gap.
		m_fSlotDistance = m_fWidth + m_fXDistanceBetweenSlots; ;
	}
}
