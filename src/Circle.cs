using UnityEngine;

/// <summary>
/// A ring of slots round the centre of the board, turned by a finger with its towers
/// (CirclesManager). Index 0 is the innermost.
/// </summary>
public class Circle : MonoBehaviour
{
	public int m_iCircleIndex;
	/// <summary>
	/// Distance from the centre where the ring ends; it starts where the inner one ends.
	/// </summary>
	public float m_fOuterRadius;
}
