using UnityEngine;

/// <summary>
/// Fixed set of clones of a prototype, handed out round-robin by GetNextElement.
/// </summary>
public class Pool
{
	#region Variables
	private GameObject[]	m_aoElements;
	private int				m_iNextElement	= 0;
	#endregion

	#region Constructors
	public Pool(GameObject oPrototype, int iSize) : this(oPrototype, iSize, false)
	{
	}

	public Pool(GameObject oPrototype, int iSize, bool bSetActive) : this(oPrototype, iSize, bSetActive, false)
	{
	}

	public Pool(GameObject oPrototype, int iSize, bool bSetActive, bool bUsePrototype) : this(oPrototype, iSize, oPrototype.transform.parent, bSetActive, bUsePrototype)
	{
	}

	/// <param name="oParent">Parent of the clones.</param>
	/// <param name="bSetActive">Active state given to every element.</param>
	/// <param name="bUsePrototype">True: the prototype itself is the first element, so only iSize - 1 clones are made.</param>
	public Pool(GameObject oPrototype, int iSize, Transform oParent, bool bSetActive, bool bUsePrototype)
	{
		m_aoElements = new GameObject[Mathf.Max(0, iSize)];

		for (int i = 0; i < m_aoElements.Length; ++i)
		{
			GameObject oElement;
			if (i == 0 && bUsePrototype)
			{
				oElement = oPrototype;
			}
			else
			{
				oElement = Object.Instantiate(oPrototype) as GameObject;
				oElement.name = oPrototype.name;
				oElement.transform.parent = oParent;
				oElement.transform.localPosition = oPrototype.transform.localPosition;
				oElement.transform.localRotation = oPrototype.transform.localRotation;
				oElement.transform.localScale = oPrototype.transform.localScale;
			}

			oElement.SetActive(bSetActive);
			m_aoElements[i] = oElement;
		}
	}
	#endregion

	#region Properties
	protected GameObject[] Elements
	{
		get { return m_aoElements; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Next element in round-robin order, or null for an empty pool.
	/// </summary>
	public GameObject GetNextElement()
	{
		if (m_aoElements.Length == 0)
		{
			return null;
		}

		GameObject oElement = m_aoElements[m_iNextElement];
		m_iNextElement = (m_iNextElement + 1) % m_aoElements.Length;
		return oElement;
	}
	#endregion
}
