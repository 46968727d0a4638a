// Stand-in for Unity's scene loading (engine not available here): scenes are builders the host
// registers; a load happens at the end of the frame (async ones a few frames later).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Scenes
	{
		internal sealed class SceneInfo
		{
			public string Name;
			public Action Build;
			public bool InBuild;
			public int Index;
		}

		private sealed class LoadRequest
		{
			public SceneInfo Scene;
			public bool Additive;
			public AsyncOperation Op;
			public int FramesLeft;
		}

		/// <summary>
		/// Every async load here finishes after a fixed three frames, with progress counting those
		/// frames up to 0.9, whereas in Unity the time a load takes depends on the scene being
		/// loaded.
		/// </summary>
		private const int m_kiAsyncFrames = 3;

		private static readonly List<SceneInfo> s_scenes = new List<SceneInfo>();
		private static readonly List<LoadRequest> s_pending = new List<LoadRequest>();
		internal static string s_loadedLevelName = "";

		internal static void Reset()
		{
			s_scenes.Clear();
			s_pending.Clear();
			s_loadedLevelName = "";
		}

		internal static void Register(string name, Action build, bool inBuild)
		{
			s_scenes.RemoveAll(s => s.Name == name);
			s_scenes.Add(new SceneInfo { Name = name, Build = build, InBuild = inBuild, Index = -1 });
			int i = 0;
			foreach (SceneInfo s in s_scenes)
				s.Index = s.InBuild ? i++ : -1;
		}

		private static SceneInfo Resolve(string name)
		{
			SceneInfo s = s_scenes.Find(x => x.Name == name);
			if (s != null && (s.InBuild || AssetBundle.IsSceneInLoadedBundle(name)))
				return s;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a level to the build settings use the menu File->Build Settings...");
			return null;
		}

		private static SceneInfo Resolve(int index)
		{
			SceneInfo s = s_scenes.Find(x => x.InBuild && x.Index == index);
			if (s != null)
				return s;
			Debug.LogError("Level '' (" + index + ") couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a level to the build settings use the menu File->Build Settings...");
			return null;
		}

		internal static AsyncOperation Request(string name, bool additive, bool async) => Request(Resolve(name), additive, async);

		private static AsyncOperation Request(SceneInfo scene, bool additive, bool async)
		{
			if (scene == null)
				return null;
			LoadRequest r = new LoadRequest { Scene = scene, Additive = additive };
			if (async)
			{
				r.Op = new AsyncOperation();
				r.FramesLeft = m_kiAsyncFrames;
			}
			s_pending.Add(r);
			return r.Op;
		}

		/// <summary>Start of a frame: async loads make progress (up to 0.9).</summary>
		internal static void AdvanceAsync()
		{
			foreach (LoadRequest r in s_pending)
			{
				if (r.Op == null || r.FramesLeft <= 0)
					continue;
				r.FramesLeft--;
				r.Op.m_progress = 0.9f * (m_kiAsyncFrames - r.FramesLeft) / m_kiAsyncFrames;
			}
		}

		/// <summary>End of a frame: performs the loads that are due, in request order.</summary>
		internal static void ProcessPendingLoads()
		{
			while (true)
			{
				LoadRequest r = s_pending.Find(x => x.Op == null || x.FramesLeft <= 0);
				if (r == null)
					return;
				s_pending.Remove(r);
				Load(r.Scene, r.Additive, true);
				if (r.Op != null)
				{
					r.Op.m_progress = 1f;
					r.Op.m_isDone = true;
				}
			}
		}

		internal static void LoadFirst()
		{
			SceneInfo s = s_scenes.Find(x => x.InBuild && x.Index == 0);
			if (s == null)
			{
				Debug.LogError("No scene registered as scene 0.");
				return;
			}
			Load(s, false, false);
		}

		private static void Load(SceneInfo scene, bool additive, bool sendLevelWasLoaded)
		{
			if (!additive)
			{
				Engine.UnloadScene();
				s_loadedLevelName = scene.Name;
			}
			Engine.BuildContext ctx = Engine.BeginBuild(false);
			try
			{
				scene.Build?.Invoke();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				Engine.EndBuild(ctx);
			}
			if (sendLevelWasLoaded)
				Engine.SendToAll("OnLevelWasLoaded", scene.Index, true);
		}
	}
}
