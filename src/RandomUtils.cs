using UnityEngine;

/// <summary>
/// Shuffled bag of the indices 0..n-1: GetNextRandom returns each index once, in random order,
/// then refills and reshuffles the bag.
/// </summary>
public class RandomUtils
{
	#region Variables
	private int[]	m_aiIndices	= new int[0];
	private int		m_iNext		= 0;
	#endregion

	#region Methods
	public void SetRandomArray(int iCount)
	{
		m_aiIndices = new int[Mathf.Max(0, iCount)];
		for (int i = 0; i < m_aiIndices.Length; ++i)
		{
			m_aiIndices[i] = i;
		}

		Shuffle();
	}

	/// <summary>
	/// Next index of the bag, or -1 when the bag is empty (n = 0).
	/// </summary>
	public int GetNextRandom()
	{
		if (m_aiIndices.Length == 0)
		{
			return -1;
		}

		if (m_iNext >= m_aiIndices.Length)
		{
			Shuffle();
		}

		return m_aiIndices[m_iNext++];
	}

	private void Shuffle()
	{
		// Fisher-Yates.
		for (int i = m_aiIndices.Length - 1; i > 0; --i)
		{
			int j = Random.Range(0, i + 1);
			int iTmp = m_aiIndices[i];
			m_aiIndices[i] = m_aiIndices[j];
			m_aiIndices[j] = iTmp;
		}

		m_iNext = 0;
	}
	#endregion
}
