// Stand-in for Unity's GameObject (engine not available here): components, activation with its
// messages, find by name/path/tag, SendMessage/BroadcastMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		/// <summary>Part of a prefab asset: never awake, not found, not unloaded.</summary>
		internal bool m_isAsset;
		internal bool m_dontDestroyOnLoad;
		/// <summary>Set while the scene/prefab builder that created it runs: messages wait.</summary>
		internal Engine.BuildContext m_build;
		private string m_tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			base.name = name;
			Engine.OnGameObjectCreated(this);
			Engine.AttachTransform(this, new Transform());
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;

		/// <summary>
		/// Any int is stored here, where Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_tag; }
			// Any string is accepted and null becomes "Untagged", where Unity throws for a tag
			// that is not defined in its tag list.
			set { m_tag = value ?? "Untagged"; }
		}

		/// <summary>
		/// A plain string comparison, so an undefined tag simply gives false, where Unity logs an
		/// error for it.
		/// </summary>
		public bool CompareTag(string tag) => m_tag == tag;

		#region Activation

		public bool activeSelf => m_activeSelf;

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed)
					return false;
				for (Transform t = m_transform; (object)t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value) => Engine.SetActive(this, value);

		#endregion

		#region Components

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T t)
					return t;
			}
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T t)
					list.Add(t);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			foreach (GameObject go in Engine.Subtree(this, false))
			{
				T c = go.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		/// <summary>This object's or the nearest active parent's component.</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; (object)t != null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInHierarchy)
					continue;
				T c = t.m_gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.Subtree(this, includeInactive))
				list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName) => Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, true, options);

		#endregion

		#region Find

		/// <summary>An active scene object by name, or by path "a/b" ("/a/b": a is a root).</summary>
		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = (fromRoot ? name.Substring(1) : name).Split('/');
			foreach (GameObject go in Engine.SceneGameObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.m_transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.m_parent;
					match = (object)t != null && t.m_gameObject.name == parts[i];
				}
				if (match && (!fromRoot || (object)t.m_parent == null))
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

		/// <summary>
		/// An undefined tag just finds nothing and gives null here, where Unity throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneGameObjects())
			{
				if (go.activeInHierarchy && go.m_tag == tag)
					return go;
			}
			return null;
		}

		#endregion
	}
}
