// Stand-in for Unity's Component and Behaviour (engine not available here).
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_gameObject;
		// Life cycle state kept by the frame loop.
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_onEnableCalled;

		public GameObject gameObject => m_gameObject;
		public Transform transform => (object)m_gameObject == null ? null : m_gameObject.m_transform;

		internal override string GetName() => (object)m_gameObject == null ? base.GetName() : m_gameObject.name;

		internal override void SetName(string value)
		{
			if ((object)m_gameObject == null)
				base.SetName(value);
			else
				m_gameObject.name = value;
		}

		public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);

		/// <summary>Behaviours answer their enabled flag; other components are always enabled.</summary>
		internal virtual bool IsEnabledForMessages => true;

		/// <summary>
		/// Called on a clone made by Instantiate after its fields were copied from the original and
		/// before Awake. Engine components with internal collections override it to copy them deeply.
		/// </summary>
		internal virtual void OnAfterClone(Component original)
		{
		}

		public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public Component GetComponent(string type) => m_gameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { Engine.SetEnabled(this, value); }
		}


		internal override bool IsEnabledForMessages => m_enabled;
	}
}
