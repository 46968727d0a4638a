// Stand-in for Unity's script messages (engine not available here): methods found by name through
// the class chain (any access level, the most derived declaration wins), cached per type; calls
// that throw are logged with Debug.LogException and do not stop the caller.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags m_keDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// (type, name) -> methods with that name declared by the most derived class that has one.
		private static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		private static bool IsEngineBase(Type t) =>
			t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);

		private static MethodInfo[] Lookup(Type type, string name)
		{
			lock (s_cache)
			{
				if (s_cache.TryGetValue((type, name), out MethodInfo[] found))
					return found;
				found = Array.Empty<MethodInfo>();
				for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				{
					List<MethodInfo> list = new List<MethodInfo>();
					foreach (MethodInfo m in t.GetMethods(m_keDeclared))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							list.Add(m);
					}
					if (list.Count > 0)
					{
						found = list.ToArray();
						break;
					}
				}
				s_cache[(type, name)] = found;
				return found;
			}
		}

		/// <summary>The method of that name with no parameters, or null.</summary>
		internal static MethodInfo Find0(Type type, string name)
		{
			foreach (MethodInfo m in Lookup(type, name))
			{
				if (m.GetParameters().Length == 0)
					return m;
			}
			return null;
		}

		internal static bool Has(Type type, string name) => Find0(type, name) != null;

		/// <summary>Picks the overload for a call with (hasArg ? arg : nothing); null if none fits.</summary>
		private static MethodInfo Pick(Type type, string name, object arg, bool hasArg, out object[] args)
		{
			args = null;
			MethodInfo zero = null;
			foreach (MethodInfo m in Lookup(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					zero = m;
					continue;
				}
				Type pt = ps[0].ParameterType;
				if (hasArg && (arg == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(arg)))
				{
					args = new object[] { arg };
					return m;
				}
				if (!hasArg && ps[0].IsOptional)
				{
					args = new object[] { ps[0].DefaultValue };
					return m;
				}
			}
			return zero;
		}

		/// <summary>Calls a method and logs what it throws. An IEnumerator result runs as a coroutine.</summary>
		internal static object Invoke(Component target, MethodInfo method, object[] args)
		{
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
			if (result is IEnumerator routine && target is MonoBehaviour mb && method.ReturnType == typeof(IEnumerator))
				Coroutines.Start(mb, routine);
			return result;
		}

		/// <summary>Calls a parameterless life cycle message (Awake, Start, Update...) if the component declares it.</summary>
		internal static void Call(Component target, string name)
		{
			MethodInfo m = Find0(target.GetType(), name);
			if (m != null)
				Invoke(target, m, null);
		}

		/// <summary>Calls a one-parameter message (OnLevelWasLoaded(int), OnApplicationPause(bool)).</summary>
		internal static void Call(Component target, string name, object arg)
		{
			MethodInfo m = Pick(target.GetType(), name, arg, true, out object[] args);
			if (m != null)
				Invoke(target, m, args);
		}

		/// <summary>SendMessage on one object: every MonoBehaviour (disabled ones too) of an active object.</summary>
		private static bool SendTo(GameObject go, string name, object arg, bool hasArg)
		{
			bool received = false;
			if (go == null || !go.activeInHierarchy)
				return false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed)
					continue;
				object[] args = null;
				MethodInfo m = c is MonoBehaviour ? Pick(c.GetType(), name, arg, hasArg, out args) : null;
				if (m != null)
				{
					received = true;
					Invoke(c, m, args);
				}
				else if (c is ISceneMessageTarget target)
				{
					try
					{
						if (target.ReceiveMessage(name, arg))
							received = true;
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
			return received;
		}

		private static void CheckReceiver(bool received, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!go.activeInHierarchy)
				return;
			CheckReceiver(SendTo(go, name, arg, hasArg), name, options);
		}

	}
}
