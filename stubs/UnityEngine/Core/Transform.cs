// Stand-in for Unity's Transform (engine not available here): local position/rotation/scale, the
// parent chain, world values through it (translate * rotate * scale per level), child lookup.
// Not sealed: UnityEngine.RectTransform derives from it; AddComponent<RectTransform>() swaps it in.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		protected internal Transform()
		{
		}

		#region Local values

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = Quaternion.Normalize(value); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		#endregion

		#region World values

		public Vector3 position
		{
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = Quaternion.Normalize((object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value); }
		}

		/// <summary>
		/// This is the component-wise product of the local scales up the parent chain, ignoring
		/// rotation, whereas Unity derives lossyScale from the world matrix, so under rotated,
		/// non-uniformly scaled parents the two can differ.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		#endregion

		#region Hierarchy

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if ((object)newParent == (object)m_parent)
				return;
			for (Transform t = newParent; (object)t != null; t = t.m_parent)
			{
				if ((object)t == this)
					return;
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;
			if ((object)m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = newParent;
			if ((object)newParent != null)
				newParent.m_children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = (object)newParent == null ? Vector3.one : newParent.lossyScale;
				m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			Engine.OnHierarchyChanged(m_gameObject, wasActive);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		public int childCount => m_children.Count;

		public Transform GetChild(int index) => m_children[index];

		/// <summary>
		/// This iterates a copy of the child list, so reparenting during a loop does not affect it,
		/// whereas Unity's enumerator walks the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() => new List<Transform>(m_children).GetEnumerator();

		/// <summary>A child by name or relative path "a/b" (inactive children too).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
				{
					if (c.m_gameObject.name == part)
					{
						found = c;
						break;
					}
				}
				if ((object)found == null)
					return null;
				t = found;
			}
			return t;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; (object)t != null; t = t.m_parent)
			{
				if ((object)t == (object)parent)
					return true;
			}
			return false;
		}

		#endregion

		#region Conversions

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return (object)m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (object)m_parent == null ? point : m_parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
		}

		private static float Div(float a, float b) => b == 0f ? 0f : a / b;

		#endregion

		#region Movement

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		#endregion
	}
}
