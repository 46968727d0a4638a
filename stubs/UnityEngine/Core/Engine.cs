// Stand-in for Unity's player loop and object life cycle (engine not available here).
// Order per frame: Start (new components), Update, coroutines, LateUpdate,
// WaitForEndOfFrame coroutines, pending Destroys (OnDisable, OnDestroy), pending scene loads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static int s_frame;

		/// <summary>Objects made while a scene or prefab builder runs: filled, then woken, when it returns.</summary>
		internal sealed class BuildContext
		{
			public bool Prefab;
			public readonly List<GameObject> GameObjects = new List<GameObject>();
			public readonly List<Component> Components = new List<Component>();
			// Fields the scene leaves unassigned (EngineHost.LeaveEmpty): the filler skips them.
			public readonly HashSet<(Object, string)> Empty = new HashSet<(Object, string)>();
		}

		private static readonly Stack<BuildContext> s_builds = new Stack<BuildContext>();
		private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		// Scene components in creation order; the frame loop walks them.
		private static readonly List<Component> s_components = new List<Component>();
		private static readonly List<Object> s_pendingDestroy = new List<Object>();
		private static readonly List<(Object obj, double time)> s_delayedDestroy = new List<(Object, double)>();

		internal static void Reset()
		{
			s_frame = 0;
			s_builds.Clear();
			s_gameObjects.Clear();
			s_components.Clear();
			s_pendingDestroy.Clear();
			s_delayedDestroy.Clear();
			Coroutines.Reset();
			Object.ResetRegistry();
		}

		#region Building

		internal static BuildContext BeginBuild(bool prefab)
		{
			BuildContext ctx = new BuildContext { Prefab = prefab };
			s_builds.Push(ctx);
			return ctx;
		}

		/// <summary>Ends a build: fills serialized references, then (scenes) wakes the active objects.</summary>
		internal static void EndBuild(BuildContext ctx)
		{
			try
			{
				SceneFiller.Fill(ctx);
			}
			finally
			{
				PopBuild(ctx);
			}
			foreach (GameObject go in ctx.GameObjects)
				go.m_build = null;
			if (ctx.Prefab)
				return;
			foreach (Component c in ctx.Components)
			{
				if (!c.m_destroyed && c.m_gameObject.activeInHierarchy && IsLive(c.m_gameObject))
					Wake(c);
			}
		}

		internal static void PopBuild(BuildContext ctx)
		{
			if (s_builds.Count > 0 && s_builds.Peek() == ctx)
				s_builds.Pop();
		}

		internal static BuildContext CurrentBuild => s_builds.Count > 0 ? s_builds.Peek() : null;

		#endregion

		#region Creation

		internal static void OnGameObjectCreated(GameObject go)
		{
			BuildContext ctx = CurrentBuild;
			if (ctx != null)
			{
				go.m_build = ctx;
				go.m_isAsset = ctx.Prefab;
				ctx.GameObjects.Add(go);
			}
			s_gameObjects.Add(go);
		}

		/// <summary>A scene object whose messages run now (not a prefab asset, not waiting for its builder).</summary>
		internal static bool IsLive(GameObject go) => !go.m_destroyed && !go.m_isAsset && go.m_build == null;

		internal static void AttachTransform(GameObject go, Transform t)
		{
			t.m_gameObject = go;
			go.m_transform = t;
			go.m_components.Add(t);
		}

		private static void Register(GameObject go, Component c)
		{
			c.m_gameObject = go;
			go.m_components.Add(c);
			Type t = c.GetType();
			if (Messages.Has(t, "Start") || Messages.Has(t, "Update") || Messages.Has(t, "LateUpdate"))
				s_components.Add(c);
			if (go.m_build != null)
				go.m_build.Components.Add(c);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
				return SwapTransform(go, type);
			Component c = Create(type);
			if (c == null)
				return null;
			Register(go, c);
			if (go.m_build == null)
				SceneFiller.FillPlain(c);
			if (IsLive(go) && go.activeInHierarchy)
				Wake(c);
			return c;
		}

		/// <summary>Creates a component instance (its constructor and field initialisers run).</summary>
		internal static Component Create(Type type)
		{
			try
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		/// <summary>AddComponent of a Transform subclass (RectTransform): it replaces the Transform.</summary>
		private static Component SwapTransform(GameObject go, Type type)
		{
			Transform old = go.m_transform;
			if (old.GetType() == type)
				return old;
			Transform t = (Transform)Create(type);
			t.m_localPosition = old.m_localPosition;
			t.m_localRotation = old.m_localRotation;
			t.m_localScale = old.m_localScale;
			t.m_parent = old.m_parent;
			if ((object)old.m_parent != null)
				old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
			foreach (Transform child in old.m_children)
			{
				child.m_parent = t;
				t.m_children.Add(child);
			}
			old.m_children.Clear();
			t.m_gameObject = go;
			go.m_transform = t;
			go.m_components[go.m_components.IndexOf(old)] = t;
			old.MarkDestroyed();
			if (go.m_build != null)
				go.m_build.Components.Add(t);
			else if (IsLive(go) && go.activeInHierarchy)
				Wake(t);
			return t;
		}

		#endregion

		#region Activation

		/// <summary>Awake (once) and OnEnable (when enabled) of a component on an active object.</summary>
		internal static void Wake(Component c)
		{
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				Messages.Call(c, "Awake");
			}
			if (!c.m_destroyed && !c.m_onEnableCalled && c.IsEnabledForMessages && c.m_gameObject.activeInHierarchy)
			{
				c.m_onEnableCalled = true;
				Messages.Call(c, "OnEnable");
			}
		}

		private static void Sleep(Component c)
		{
			if (c.m_onEnableCalled)
			{
				c.m_onEnableCalled = false;
				Messages.Call(c, "OnDisable");
			}
		}

		/// <summary>The object and its descendants, parents first; inactive branches only when asked.</summary>
		internal static List<GameObject> Subtree(GameObject root, bool includeInactive)
		{
			List<GameObject> list = new List<GameObject>();
			if (includeInactive || root.activeInHierarchy)
				Collect(root.m_transform, includeInactive, list);
			return list;
		}

		private static void Collect(Transform t, bool includeInactive, List<GameObject> list)
		{
			if (t.m_destroyed || (!includeInactive && !t.m_gameObject.m_activeSelf))
				return;
			list.Add(t.m_gameObject);
			foreach (Transform c in t.m_children.ToArray())
				Collect(c, includeInactive, list);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value)
				return;
			bool was = go.activeInHierarchy;
			go.m_activeSelf = value;
			OnHierarchyChanged(go, was);
		}

		/// <summary>Sends OnEnable/OnDisable (and first Awake) when the object's activeInHierarchy changed.</summary>
		internal static void OnHierarchyChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive || !IsLive(go))
				return;
			if (now)
			{
				foreach (GameObject g in Subtree(go, false))
				{
					foreach (Component c in g.m_components.ToArray())
					{
						if (!c.m_destroyed && g.activeInHierarchy)
							Wake(c);
					}
				}
			}
			else
			{
				// Everything below that was active (the object itself is already inactive).
				List<GameObject> list = new List<GameObject>();
				Collect(go.m_transform, true, list);
				foreach (GameObject g in list)
				{
					if (!WasActiveUnder(g, go))
						continue;
					foreach (Component c in g.m_components.ToArray())
					{
						if (c.m_destroyed)
							continue;
						Sleep(c);
						if (c is MonoBehaviour mb)
							Coroutines.StopAll(mb);
					}
				}
			}
		}

		private static bool WasActiveUnder(GameObject g, GameObject top)
		{
			for (Transform t = g.m_transform; (object)t != null && (object)t.m_gameObject != top; t = t.m_parent)
			{
				if (!t.m_gameObject.m_activeSelf)
					return false;
			}
			return true;
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_enabled == value)
				return;
			b.m_enabled = value;
			if (b.m_destroyed || (object)b.m_gameObject == null || !IsLive(b.m_gameObject) || !b.m_gameObject.activeInHierarchy)
				return;
			if (value)
				Wake(b);
			else
				Sleep(b);
		}

		#endregion

		#region Destroy

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0f)
				s_delayedDestroy.Add((obj, Time.s_time + delay));
			else if (!s_pendingDestroy.Contains(obj))
				s_pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
				DestroyGameObject(go);
			else if (obj is Component c)
				DestroyComponent(c);
			else
				obj.MarkDestroyed();
		}

		private static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(go.m_transform, true, all);
			bool live = IsLive(go);
			if (live)
			{
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						Sleep(c);
						if (c is MonoBehaviour mb)
							Coroutines.StopAll(mb);
					}
				}
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						if (c.m_awoken && !c.m_destroyed)
							Messages.Call(c, "OnDestroy");
					}
				}
			}
			Transform t = go.m_transform;
			if ((object)t.m_parent != null)
				t.m_parent.m_children.Remove(t);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_components)
				{
					c.MarkDestroyed();
				}
				g.MarkDestroyed();
				s_gameObjects.Remove(g);
			}
		}

		private static void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			if (IsLive(c.m_gameObject))
			{
				Sleep(c);
				if (c is MonoBehaviour mb)
					Coroutines.StopAll(mb);
				if (c.m_awoken)
					Messages.Call(c, "OnDestroy");
			}
			c.m_gameObject.m_components.Remove(c);
			c.MarkDestroyed();
		}

		private static void ProcessDestroys()
		{
			for (int i = s_delayedDestroy.Count - 1; i >= 0; i--)
			{
				if (Time.s_time + 1E-5 >= s_delayedDestroy[i].time)
				{
					ScheduleDestroy(s_delayedDestroy[i].obj, 0f);
					s_delayedDestroy.RemoveAt(i);
				}
			}
			while (s_pendingDestroy.Count > 0)
			{
				Object[] batch = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
		}

		#endregion

		#region Queries

		/// <summary>Scene GameObjects (no prefab assets) not destroyed, in creation order.</summary>
		internal static List<GameObject> SceneGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_gameObjects)
			{
				if (!go.m_destroyed && !go.m_isAsset)
					list.Add(go);
			}
			return list;
		}

		#endregion

		#region Frame

		private static bool Runs(Component c) =>
			!c.m_destroyed && c.m_awoken && c.IsEnabledForMessages && IsLive(c.m_gameObject) && c.m_gameObject.activeInHierarchy;

		/// <summary>
		/// Unity runs a FixedUpdate step before Update in each frame, but this frame has none. A
		/// component whose only per-frame method is FixedUpdate therefore gets no per-frame call,
		/// and Register does not add it to s_components.
		/// </summary>
		internal static void Frame()
		{
			s_frame++;
			Time.Advance();
			EngineHost.BeginFrame();
			Scenes.AdvanceAsync();

			s_components.RemoveAll(c => c.m_destroyed);
			// Start before the first Update; components created by a Start get theirs too.
			for (int round = 0; round < 10; round++)
			{
				bool any = false;
				foreach (Component c in s_components.ToArray())
				{
					if (c.m_started || !Runs(c))
						continue;
					c.m_started = true;
					any = true;
					Messages.Call(c, "Start");
				}
				if (!any)
					break;
			}
			foreach (Component c in s_components.ToArray())
			{
				if (c.m_started && Runs(c))
					Messages.Call(c, "Update");
			}
			Coroutines.RunFramePass();
			foreach (Component c in s_components.ToArray())
			{
				if (c.m_started && Runs(c))
					Messages.Call(c, "LateUpdate");
			}
			Coroutines.RunEndOfFramePass();
			ProcessDestroys();
			Scenes.ProcessPendingLoads();
		}

		/// <summary>Sends a message with or without an argument to every live MonoBehaviour on an active object.</summary>
		internal static void SendToAll(string name, object arg, bool hasArg)
		{
			foreach (GameObject go in SceneGameObjects())
			{
				if (!go.activeInHierarchy || !IsLive(go))
					continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (c.m_destroyed || !(c is MonoBehaviour))
						continue;
					if (hasArg)
						Messages.Call(c, name, arg);
					else
						Messages.Call(c, name);
				}
			}
		}

		/// <summary>Scene change: destroys every root object not kept by DontDestroyOnLoad.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in SceneGameObjects())
			{
				if (!go.m_destroyed && (object)go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad)
					DestroyGameObject(go);
			}
		}

		#endregion
	}
}
