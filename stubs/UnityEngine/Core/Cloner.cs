// Stand-in for Unity's Instantiate (engine not available here): clones a GameObject tree with all
// its components. Script fields that Unity serializes are copied (arrays, lists and [Serializable]
// classes deeply); engine components copy all their own fields; references to objects inside the
// cloned tree point to the clones. Awake/OnEnable run on the clone before Instantiate returns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags m_keFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int m_kiMaxDepth = 8;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component comp)
				src = comp.m_gameObject;
			if ((object)src == null)
				return original.CloneAsset();

			Engine.BuildContext outer = Engine.CurrentBuild;
			Engine.BuildContext ctx = Engine.BeginBuild(outer != null && outer.Prefab);
			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component src, Component dst)> pairs = new List<(Component, Component)>();
			GameObject root;
			try
			{
				root = CloneTree(src, null, map, pairs);
			}
			finally
			{
				Engine.PopBuild(ctx);
			}

			Transform rt = root.m_transform;
			rt.m_localPosition = position ?? src.m_transform.position;
			rt.m_localRotation = rotation ?? src.m_transform.rotation;
			rt.m_localScale = src.m_transform.m_localScale;
			root.name = src.name + "(Clone)";

			Func<Object, Object> remap = o => map.TryGetValue(o, out Object c) ? c : o;
			foreach ((Component s, Component d) in pairs)
				CopyComponent(s, d, remap);
			foreach ((Component s, Component d) in pairs)
				d.OnAfterClone(s);

			if (outer != null)
			{
				foreach (GameObject go in ctx.GameObjects)
				{
					go.m_build = outer;
					outer.GameObjects.Add(go);
				}
				outer.Components.AddRange(ctx.Components);
			}
			else
			{
				foreach (GameObject go in ctx.GameObjects)
					go.m_build = null;
				foreach (Component c in ctx.Components)
				{
					if (!c.m_destroyed && c.m_gameObject.activeInHierarchy && Engine.IsLive(c.m_gameObject))
						Engine.Wake(c);
				}
			}
			return original is Component ? map[original] : root;
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_activeSelf = src.m_activeSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.hideFlags = src.hideFlags;
			map[src] = dst;
			foreach (Component c in src.m_components.ToArray())
			{
				if (c.m_destroyed)
					continue;
				Component d = c is Transform ? dst.AddComponent(c.GetType()) : Engine.AddComponent(dst, c.GetType());
				if (d == null)
					continue;
				map[c] = d;
				pairs.Add((c, d));
			}
			Transform st = src.m_transform, dt = dst.m_transform;
			dt.m_localPosition = st.m_localPosition;
			dt.m_localRotation = st.m_localRotation;
			dt.m_localScale = st.m_localScale;
			if ((object)parent != null)
			{
				dt.m_parent = parent;
				parent.m_children.Add(dt);
			}
			foreach (Transform child in st.m_children.ToArray())
			{
				if (!child.m_destroyed)
					CloneTree(child.m_gameObject, dt, map, pairs);
			}
			return dst;
		}

		private static bool IsCoreBase(Type t) =>
			t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform) || t == typeof(Object) || t == typeof(object);

		private static void CopyComponent(Component src, Component dst, Func<Object, Object> remap)
		{
			if (src is Behaviour sb)
				((Behaviour)dst).m_enabled = sb.m_enabled;
			for (Type t = src.GetType(); t != null && !IsCoreBase(t); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(m_keFields))
				{
					if (f.IsLiteral)
						continue;
					if (engine)
						f.SetValue(dst, CopyEngineValue(f.GetValue(src), remap));
					else if (Serialization.IsSerializedField(f) && Serialization.IsSerializableType(f.FieldType))
						f.SetValue(dst, CopySerialized(f.GetValue(src), remap, 0));
				}
			}
		}

		/// <summary>A serialized value as Unity copies it: by value, object references remapped.</summary>
		private static object CopySerialized(object value, Func<Object, Object> remap, int depth)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return remap(o);
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string)
				return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopySerialized(a.GetValue(i), remap, depth + 1), i);
				return copy;
			}
			if (Serialization.IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value)
					copy.Add(CopySerialized(e, remap, depth + 1));
				return copy;
			}
			if (depth >= m_kiMaxDepth)
				return t.IsValueType ? value : null;
			object obj = t.IsValueType ? value : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(m_keFields))
				{
					if (f.IsLiteral || f.IsStatic)
						continue;
					object v = f.GetValue(value);
					// Fields that pass this test are deep-copied. Every other field is copied from
					// the source as it stands, with references shared and not remapped. Unity's
					// Instantiate does not carry such non-serialized data into the clone.
					if (Serialization.IsSerializedField(f) && Serialization.IsSerializableType(f.FieldType))
						f.SetValue(obj, CopySerialized(v, remap, depth + 1));
					else
						f.SetValue(obj, v);
				}
			}
			return obj;
		}

		/// <summary>An engine component's own field: collections copied, object references remapped.</summary>
		private static object CopyEngineValue(object value, Func<Object, Object> remap)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return remap(o);
			Type t = value.GetType();
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyEngineValue(a.GetValue(i), remap), i);
				return copy;
			}
			if (t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
			{
				if (value is IDictionary d)
				{
					IDictionary copy = (IDictionary)Activator.CreateInstance(t);
					foreach (DictionaryEntry e in d)
						copy[e.Key] = CopyEngineValue(e.Value, remap);
					return copy;
				}
				if (value is IList l)
				{
					IList copy = (IList)Activator.CreateInstance(t);
					foreach (object e in l)
						copy.Add(CopyEngineValue(e, remap));
					return copy;
				}
			}
			return value;
		}
	}
}
