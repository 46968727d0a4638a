/*
 * Places the active slots in a single column at the prefab's x and z, starting at a y worked out
 * from slot height and gap. The height is measured once, from prefab vertices 0 and 2.
 */
using UnityEngine;

public class VerticalDynamicSlotGUI<T> : BaseDynamicSlotGUI<T> where T : ElementBaseGUI
{
	[SerializeField] protected float m_fYDistanceBetweenSlots;

	protected float m_fYInitSlot;
	protected float m_fHeight;

	protected float m_fSlotDistance;

	protected override void SetupSlotGUI()
	{
		float fSlotTotalHeight = ( m_fHeight * m_iSlotNumber ) + ( m_fYDistanceBetweenSlots * (m_iSlotNumber-1) );
		// E.g. height 1, gap 0.5 and 3 slots give a total of 4 and a start of -2 + 0.5 = -1.5;
		// with a step of 1.5 the centres are -1.5, 0 and 1.5, rising in +y.
		m_fYInitSlot = - ( fSlotTotalHeight / 2 ) + ( m_fHeight / 2 );

		base.SetupSlotGUI();
	}

	protected override void PositionAndActiveSlot()
	{
		float x = m_oSlotGUI_Prefab.transform.position.x;
		float y = m_fYInitSlot;
		float z = m_oSlotGUI_Prefab.transform.position.z;
		Vector3 p = new Vector3(x,y,z);

		for( int i = 0; i < m_iSlotNumber; ++i )
		{
			m_aoSlotPool[i].gameObject.SetActive(true);

			Vector3 slotPos = p;
			if( i != 0 )
			{
				slotPos.y += m_fSlotDistance * i;
			}
			m_aoSlotPool[i].transform.position = slotPos;
			SetupSlot(i);
		}
	}
	protected override void CalculateInitialSlotValues()
	{
		Vector3[] aVerticesSlot;
		sGUIButton aux = m_oSlotGUI_Prefab.gameObject.GetComponent<sGUIButton>();

		// Drawn vertices are used when there are any; vertices 0 and 2 are read as the top and
		// bottom of the left side, so their world y gap is the slot height.
		if( aux.m_aVertsDraw.Length != 0 )
		{
			aVerticesSlot = aux.m_aVertsDraw;
		}
		else
		{
			aVerticesSlot = aux.m_aVertices;
		}

		Vector3 v3LeftUpVertex = m_oSlotGUI_Prefab.transform.TransformPoint(aVerticesSlot[0]);
		Vector3 v3LeftDownVertex = m_oSlotGUI_Prefab.transform.TransformPoint(aVerticesSlot[2]);

		m_fHeight = Mathf.Abs(v3LeftDownVertex.y - v3LeftUpVertex.y);
		// The step between slot centres is one slot height plus the configured gap.
		m_fSlotDistance = m_fHeight + m_fYDistanceBetweenSlots; ;
	}
}
