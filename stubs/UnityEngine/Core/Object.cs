// Stand-in for Unity's Object (engine not available here): Unity's null (a destroyed object
// compares equal to null and is false as a bool), instance ids, Instantiate, Destroy at the end of
// the frame, DontDestroyOnLoad and FindObjectOfType(s).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextInstanceId;
		// Every live object in creation order (GameObjects, components, assets).
		private static readonly SortedDictionary<int, Object> s_live = new SortedDictionary<int, Object>();

		private int m_instanceId;
		private string m_name = "";
		internal bool m_destroyed;

		public Object()
		{
			Register();
		}

		private void Register()
		{
			m_instanceId = ++s_nextInstanceId;
			s_live[m_instanceId] = this;
		}

		/// <summary>Every object not yet destroyed, in creation order (scene objects, prefab assets, assets).</summary>
		internal static IEnumerable<Object> AllLiveObjects
		{
			get
			{
				foreach (Object o in new List<Object>(s_live.Values))
				{
					if (!o.m_destroyed)
						yield return o;
				}
			}
		}

		internal void MarkDestroyed()
		{
			m_destroyed = true;
			s_live.Remove(m_instanceId);
		}

		internal static void ResetRegistry()
		{
			foreach (Object o in new List<Object>(s_live.Values))
				o.m_destroyed = true;
			s_live.Clear();
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() => m_name;
		internal virtual void SetName(string value) { m_name = value; }

		public HideFlags hideFlags { get; set; }


		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode() => m_instanceId;

		public override string ToString() => m_destroyed ? "null" : name + " (" + GetType().FullName + ")";

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed;
			bool yNull = (object)y == null || y.m_destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object exists) => (object)exists != null && !exists.m_destroyed;

		#region Instantiate

		public static Object Instantiate(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, position, rotation);
		}

		/// <summary>Copy of an asset (not a GameObject or component): same fields, new identity.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_destroyed = false;
			copy.Register();
			copy.m_name = m_name + "(Clone)";
			return copy;
		}

		#endregion

		#region Destroy

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
				return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c)
				go = c.gameObject;
			if (go == null)
				return;
			// The root of the target's hierarchy is marked, so a child object keeps its whole root
			// alive. Unity instead warns that DontDestroyOnLoad only works for root GameObjects or
			// components on them.
			go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		#endregion

		#region Find

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in FindInScene(type))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object[] FindObjectsOfType(Type type) => new List<Object>(FindInScene(type)).ToArray();

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in FindInScene(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		/// <summary>Scene objects of that type on active GameObjects (no assets, no prefabs).</summary>
		private static IEnumerable<Object> FindInScene(Type type)
		{
			foreach (Object o in AllLiveObjects)
			{
				if (!type.IsInstanceOfType(o))
					continue;
				GameObject go = o as GameObject;
				if ((object)go == null && o is Component c)
					go = c.m_gameObject;
				if ((object)go == null || go.m_isAsset || !go.activeInHierarchy)
					continue;
				yield return o;
			}
		}

		#endregion
	}
}
