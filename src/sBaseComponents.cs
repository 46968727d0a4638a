using UnityEngine;

/// <summary>
/// Base of the sGUI elements: a textured quad of m_fWidth x m_fHeight in local space, drawn with
/// its own material, belonging to the sGUIRoot found up the parent chain.
/// </summary>
[ExecuteInEditMode]
public class sBaseComponents : MonoBehaviour
{
	#region Variables
	private const string	m_ksShader		= "Unlit/Transparent";

	[SerializeField]
	protected Texture		m_oBaseTexture;

	public float			m_fWidth		= 1.0f;
	public float			m_fHeight		= 1.0f;

	/// <summary>
	/// Quad corners as drawn, when they differ from m_aVertices; empty otherwise.
	/// </summary>
	public Vector3[]		m_aVertsDraw	= new Vector3[0];

	/// <summary>
	/// The texture the element had when it woke up.
	/// </summary>
	[HideInInspector]
	public Texture			m_oInitTexture;

	private sGUIRoot		m_oRoot;
	#endregion

	#region Properties
	/// <summary>
	/// Quad corners in local space: [0] left-up, [1] right-up, [2] left-down, [3] right-down.
	/// </summary>
	public Vector3[] m_aVertices
	{
		get
		{
			float fHalfWidth = m_fWidth * 0.5f;
			float fHalfHeight = m_fHeight * 0.5f;
			return new Vector3[]
			{
				new Vector3(-fHalfWidth, fHalfHeight, 0.0f),
				new Vector3(fHalfWidth, fHalfHeight, 0.0f),
				new Vector3(-fHalfWidth, -fHalfHeight, 0.0f),
				new Vector3(fHalfWidth, -fHalfHeight, 0.0f),
			};
		}
	}

	/// <summary>
	/// The sGUIRoot on this object or on the nearest parent that has one (null when there is none).
	/// </summary>
	public sGUIRoot sRoot
	{
		get
		{
			if (m_oRoot == null)
			{
				Transform oParent = transform;
				while (oParent != null && m_oRoot == null)
				{
					m_oRoot = oParent.GetComponent<sGUIRoot>();
					oParent = oParent.parent;
				}
			}
			return m_oRoot;
		}
	}

	public GameObject GUICamera
	{
		get
		{
			if (sRoot != null)
			{
				return sRoot.GUICamera;
			}
			return GameObject.FindWithTag(sGUIRoot.m_ksGUICameraTag);
		}
	}

	public Texture BaseTexture
	{
		get { return m_oBaseTexture; }
		set
		{
			m_oBaseTexture = value;
			UpdateMaterial();
		}
	}
	#endregion

	#region Methods
	public virtual void Awake()
	{
		m_oInitTexture = m_oBaseTexture;
		UpdateMaterial();
	}

	protected virtual void Update()
	{
	}

	/// <summary>
	/// Puts BaseTexture on the element's material, adding a MeshRenderer and a material when missing.
	/// </summary>
	public void UpdateMaterial()
	{
		Renderer oRenderer = GetComponent<Renderer>();
		if (oRenderer == null)
		{
			oRenderer = gameObject.AddComponent<MeshRenderer>();
		}

		if (oRenderer.sharedMaterial == null)
		{
			oRenderer.sharedMaterial = new Material(Shader.Find(m_ksShader));
		}

		// In play mode each element gets its own material instance; the editor keeps the shared one.
		if (Application.isPlaying)
		{
			oRenderer.material.mainTexture = m_oBaseTexture;
		}
		else
		{
			oRenderer.sharedMaterial.mainTexture = m_oBaseTexture;
		}
	}

	/// <summary>
	/// Refreshes a copy made at run time: it looks for its own root again and draws with its own material.
	/// </summary>
	public void UpdateForOndemandCopy()
	{
		m_oRoot = null;

		Renderer oRenderer = GetComponent<Renderer>();
		if (oRenderer != null && oRenderer.sharedMaterial != null)
		{
			oRenderer.sharedMaterial = new Material(oRenderer.sharedMaterial);
		}

		UpdateMaterial();
	}
	#endregion
}
