using UnityEngine;

/// <summary>
/// Sprite sheet of m_iColumns x m_iRows frames on the object's material; showFrame shows one of
/// them (frame 0 is the top-left one, frames run left to right, then downwards).
/// </summary>
public class TPSprite : MonoBehaviour
{
	#region Variables
	[SerializeField]
	private int			m_iColumns			= 1;

	[SerializeField]
	private int			m_iRows				= 1;

	private int			m_iCurrentFrame		= 0;
	private Vector3		m_v3OriginalExtend	= Vector3.one;
	#endregion

	#region Methods
	public void showFrame(int iFrame)
	{
		m_iCurrentFrame = iFrame;

		Renderer oRenderer = GetComponent<Renderer>();
		if (oRenderer == null)
		{
			return;
		}

		int iColumns = Mathf.Max(1, m_iColumns);
		int iRows = Mathf.Max(1, m_iRows);
		int iColumn = m_iCurrentFrame % iColumns;
		int iRow = (m_iCurrentFrame / iColumns) % iRows;

		oRenderer.material.mainTextureScale = new Vector2(1.0f / iColumns, 1.0f / iRows);
		oRenderer.material.mainTextureOffset = new Vector2((float)iColumn / iColumns, 1.0f - (float)(iRow + 1) / iRows);
	}

	/// <summary>
	/// Takes the sprite's current scale as its original extent, before a caller rescales it.
	/// </summary>
	public void UpdateOriginalExtend()
	{
		m_v3OriginalExtend = transform.localScale;
	}
	#endregion
}
