/*
 * Keeps a fixed pool of slot elements cloned from one prefab, and shows some of them on a canvas.
 * Start builds the pool, lets a subclass measure the slot, then hides the canvas. Show turns the
 * canvas back on, switches every pooled slot off, and then hands layout to the overridable
 * SetupSlotGUI and PositionAndActiveSlot. Before Show, m_iSlotNumber and m_aiSlotAvailable must
 * hold the current count and per-slot values, with the count no larger than the pool.
 */
using UnityEngine;

public class BaseDynamicSlotGUI<T> : MonoBehaviour where T : ElementBaseGUI
{
	[SerializeField] protected T m_oSlotGUI_Prefab;
	[SerializeField] protected sGUICanvas m_oSlotGUI_Canvas;

	protected T[] m_aoSlotPool;
	protected int m_iSlotPoolNumber;

	/// <summary>
	/// Per-slot value passed to Setup; entry i goes to pool entry i.
	/// </summary>
	protected int[] m_aiSlotAvailable;
	protected int m_iSlotNumber;
	protected Vector3[] m_av3SlotPos;


	protected virtual void Start()
	{
		CreatePool();
		CalculateInitialSlotValues();
		Hide();
    }

	public virtual void Show()
	{
        m_oSlotGUI_Canvas.gameObject.SetActive(true);

		// Switching every slot off first keeps slots beyond the current m_iSlotNumber hidden when
		// fewer are shown than last time.
		InitializeSlotGUI();
		SetupSlotGUI();
    }

	public virtual void Hide()
	{
		m_oSlotGUI_Canvas.gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return m_oSlotGUI_Canvas.gameObject.activeInHierarchy;
    }

	protected virtual void SetupSlotGUI()
	{
		PositionAndActiveSlot();
    }

	protected virtual void PositionAndActiveSlot()
	{
    }

	protected virtual void SetupSlot(int i)
	{
		m_aoSlotPool[i].Setup(m_aiSlotAvailable[i]);
    }

	protected virtual void InitializeSlotGUI()
	{
		foreach(T slot in m_aoSlotPool)
		{
			slot.gameObject.SetActive(false);
		}
	}

	protected virtual void CalculateInitialSlotValues()
	{
     }    

	private void CreatePool()
	{
		m_aoSlotPool = new T[m_iSlotPoolNumber];

		for(int i = 0; i < m_iSlotPoolNumber; ++i)
		{
			GameObject aux = Instantiate(m_oSlotGUI_Prefab.gameObject) as GameObject;
			aux.name = m_oSlotGUI_Prefab.name;
			aux.transform.parent = m_oSlotGUI_Prefab.transform.parent;

			m_aoSlotPool[i] = aux.GetComponent<T>();
		}

		// The prefab stays only as a hidden template that the clones copy and that subclasses
		// measure.
		m_oSlotGUI_Prefab.gameObject.SetActive(false);
	}

	protected int IndexFromPool(GameObject obj)
	{
		int iSlot = -1;
		// Stops at the first match; returns -1 when obj is not one of the pooled slots.
		for( int i = 0; i < m_aoSlotPool.Length && iSlot == -1; ++i )
		{
			if( m_aoSlotPool[i].gameObject == obj )
			{
				iSlot = i;
			}
		}
		return iSlot;
	}
}
