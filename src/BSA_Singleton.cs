using UnityEngine;

/// <summary>
/// One persistent instance of T: Instance finds the one in the scene or creates a GameObject with
/// it. The instance registers itself in Awake, so Instance is valid as soon as base.Awake returns.
/// </summary>
public class BSA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_scpInstance = null;

	public static T Instance
	{
		get
		{
			if (m_scpInstance == null)
			{
				m_scpInstance = FindObjectOfType(typeof(T)) as T;
				if (m_scpInstance == null)
				{
					// AddComponent runs Awake at once, which registers the new instance.
					GameObject oContainer = new GameObject(typeof(T).Name);
					m_scpInstance = oContainer.AddComponent<T>();
				}
			}
			return m_scpInstance;
		}
	}

	protected virtual void Awake()
	{
		if (m_scpInstance == null)
		{
			m_scpInstance = this as T;
		}
		else if (m_scpInstance != this)
		{
			// A second instance (e.g. the scene loaded again) gives way to the first one.
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	protected virtual void Start()
	{
	}
}
