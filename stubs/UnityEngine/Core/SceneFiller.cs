// Stand-in for what a Unity scene or prefab file holds (engine not available here): after a scene
// or prefab builder returns, every serialized field it left empty is filled the way a loaded scene
// has it. Strings become "", arrays and lists empty, [Serializable] classes new instances;
// a GameObject reference gets a blank child object named after the field; a component reference
// gets the one component of that type the builder made, or else a blank child carrying one
// (reused for later fields of that type); other assets get a blank placeholder.
// Components added at run time with AddComponent get only the first part, as in Unity.
#pragma warning disable SYSLIB0050 // IsSerializable/IsNotSerialized mirror Unity's [Serializable]/[NonSerialized] rules
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		private static readonly Assembly s_engine = typeof(Object).Assembly;
		private static readonly Assembly s_corlib = typeof(object).Assembly;

		/// <summary>Public (not [NonSerialized]) or [SerializeField] instance fields that are not readonly/const.</summary>
		internal static bool IsSerializedField(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
			(f.IsPublic || f.IsDefined(typeof(SerializeField), true));

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (IsList(t))
				return IsElement(t.GetGenericArguments()[0]);
			return IsElement(t);
		}

		private static bool IsElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray || t.IsGenericType || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.Assembly == s_corlib)
				return false;
			if (t.IsValueType && t.Assembly == s_engine)
				return true;
			return t.IsSerializable && !t.IsAbstract;
		}

		internal static bool IsPlainSerializable(Type t) =>
			!t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !IsList(t) && !typeof(Object).IsAssignableFrom(t) && IsElement(t);

		internal static bool IsEngineType(Type t) => t.Assembly == s_engine;
	}

	internal static class SceneFiller
	{
		private const BindingFlags m_keFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int m_kiMaxDepth = 7;

		// Concrete engine types for abstract field types (by name: they belong to the services part).
		private static readonly Dictionary<string, string> s_concrete = new Dictionary<string, string>
		{
			{ "UnityEngine.Renderer", "UnityEngine.MeshRenderer" },
			{ "UnityEngine.Collider", "UnityEngine.BoxCollider" },
			{ "UnityEngine.Texture", "UnityEngine.Texture2D" },
		};

		private sealed class State
		{
			public Engine.BuildContext Context;
			public List<Component> BuilderComponents;
			public readonly Dictionary<Type, Component> Blanks = new Dictionary<Type, Component>();
			public readonly Dictionary<Type, Component> Single = new Dictionary<Type, Component>();
		}

		/// <summary>Run-time AddComponent: strings, arrays, lists and [Serializable] classes only.</summary>
		internal static void FillPlain(Component c)
		{
			FillFields(c, c.GetType(), c, null, 0);
		}

		/// <summary>End of a scene/prefab builder (its context is still the current one).</summary>
		internal static void Fill(Engine.BuildContext ctx)
		{
			State state = new State { Context = ctx, BuilderComponents = new List<Component>(ctx.Components) };
			// The list grows with the blank objects made while filling; they are filled too.
			for (int i = 0; i < ctx.Components.Count; i++)
			{
				Component c = ctx.Components[i];
				if (!c.m_destroyed)
					FillFields(c, c.GetType(), c, state, 0);
			}
		}

		/// <summary>Fills the serialized fields of target (a component or a [Serializable] object).</summary>
		private static void FillFields(object target, Type type, Component owner, State state, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !Serialization.IsEngineType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(m_keFields))
				{
					if (!Serialization.IsSerializedField(f) || !Serialization.IsSerializableType(f.FieldType))
						continue;
					if (state != null && target is Object o && state.Context.Empty.Contains((o, f.Name)))
						continue;
					Type ft = f.FieldType;
					object value = f.GetValue(target);
					if (ft.IsValueType)
					{
						if (!ft.IsPrimitive && !ft.IsEnum && !Serialization.IsEngineType(ft) && depth < m_kiMaxDepth)
						{
							FillFields(value, ft, owner, state, depth + 1);
							f.SetValue(target, value);
						}
						continue;
					}
					if (value is Object existing)
					{
						// A reference the builder set, or a destroyed one: leave it.
						continue;
					}
					if (value != null)
					{
						if (Serialization.IsPlainSerializable(ft) && depth < m_kiMaxDepth)
							FillFields(value, value.GetType(), owner, state, depth + 1);
						continue;
					}
					object filled = MakeValue(ft, f.Name, owner, state, depth);
					if (filled != null)
						f.SetValue(target, filled);
				}
			}
		}

		private static object MakeValue(Type ft, string fieldName, Component owner, State state, int depth)
		{
			if (ft == typeof(string))
				return "";
			if (ft.IsArray)
				return Array.CreateInstance(ft.GetElementType(), 0);
			if (Serialization.IsList(ft))
				return Activator.CreateInstance(ft);
			if (!typeof(Object).IsAssignableFrom(ft))
			{
				if (depth >= m_kiMaxDepth)
					return null;
				object obj;
				try
				{
					obj = Activator.CreateInstance(ft, true);
				}
				catch (Exception)
				{
					return null;
				}
				FillFields(obj, ft, owner, state, depth + 1);
				return obj;
			}
			if (state == null)
				return null;
			if (ft == typeof(GameObject))
				return BlankChild(owner, fieldName);
			if (typeof(Component).IsAssignableFrom(ft))
				return ComponentFor(ft, fieldName, owner, state);
			return Placeholder(ft, fieldName);
		}

		private static GameObject BlankChild(Component owner, string fieldName)
		{
			GameObject go = new GameObject(fieldName);
			go.m_transform.SetParent(owner.m_gameObject.m_transform, false);
			return go;
		}

		private static Type Concrete(Type t)
		{
			if (!t.IsAbstract && !t.IsInterface)
				return t;
			if (s_concrete.TryGetValue(t.FullName, out string name))
			{
				Type c = typeof(Object).Assembly.GetType(name);
				if (c != null && t.IsAssignableFrom(c) && !c.IsAbstract)
					return c;
			}
			return null;
		}

		private static Component ComponentFor(Type ft, string fieldName, Component owner, State state)
		{
			if (state.Single.TryGetValue(ft, out Component single))
				return single;
			Component only = null;
			int count = 0;
			foreach (Component c in state.BuilderComponents)
			{
				if (!c.m_destroyed && ft.IsInstanceOfType(c))
				{
					only = c;
					count++;
				}
			}
			if (count == 1)
			{
				state.Single[ft] = only;
				return only;
			}
			if (state.Blanks.TryGetValue(ft, out Component blank) && !blank.m_destroyed)
				return blank;
			if (ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
				return null;
			Type concrete = Concrete(ft);
			if (concrete == null)
				return null;
			GameObject go = BlankChild(owner, fieldName);
			Component made = typeof(Transform).IsAssignableFrom(concrete) ? go.AddComponent(concrete) : Engine.AddComponent(go, concrete);
			if (made != null)
				state.Blanks[ft] = made;
			return made;
		}

		private static Object Placeholder(Type ft, string fieldName)
		{
			Type concrete = Concrete(ft);
			if (concrete == null || concrete == typeof(Object))
				return null;
			try
			{
				Object o = (Object)Activator.CreateInstance(concrete, true);
				o.name = fieldName;
				return o;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
