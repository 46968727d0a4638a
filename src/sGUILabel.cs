using UnityEngine;

/// <summary>
/// sGUI text element: text is the string shown, drawn with font at the given size and wrapped at
/// the line width.
/// </summary>
[ExecuteInEditMode]
public class sGUILabel : sBaseComponents
{
	#region Variables
	[SerializeField]
	private string		m_sText			= string.Empty;

	[SerializeField]
	private Color		m_oColor		= Color.white;

	[SerializeField]
	private sGUIFont	m_oFont;

	[SerializeField]
	private float		m_fFontSize		= 0.5f;

	[SerializeField]
	private int			m_iLineWidth	= 30;

	private int			m_iCachedLineWidth;
	#endregion

	#region Properties
	public string text
	{
		get { return m_sText; }
		set { m_sText = (value == null) ? string.Empty : value; }
	}

	public Color color
	{
		get { return m_oColor; }
		set
		{
			m_oColor = value;
			UpdateColor();
		}
	}

	public sGUIFont font
	{
		get { return m_oFont; }
		set { m_oFont = value; }
	}

	/// <summary>
	/// The line width the label had when it woke up.
	/// </summary>
	public int CachedLineWidth
	{
		get { return m_iCachedLineWidth; }
	}
	#endregion

	#region Methods
	public override void Awake()
	{
		base.Awake();

		m_iCachedLineWidth = m_iLineWidth;
		UpdateColor();
	}

	public void SetFontSize(float fSize)
	{
		m_fFontSize = fSize;
	}

	public void SetLineWidth(int iWidth)
	{
		m_iLineWidth = iWidth;
	}

	/// <summary>
	/// Shows the text of sKey in the localisation sheet sSheet.
	/// </summary>
	public void UpdateLocalizedText(string sKey, string sSheet)
	{
		text = Language.Get(sKey, sSheet);
	}

	private void UpdateColor()
	{
		Renderer oRenderer = GetComponent<Renderer>();
		if (oRenderer != null && Application.isPlaying)
		{
			oRenderer.material.color = m_oColor;
		}
	}
	#endregion
}
