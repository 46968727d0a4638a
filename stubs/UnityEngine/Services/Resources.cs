// Stand-in of Unity's Resources (the engine is not available here).
// Load(path) finds, in this order: an asset the host registered for that path (EngineHost.
// RegisterPrefab / RegisterResource, built once, as an asset, on first load); a text file
// <ProjectRoot>/Resources/<path>.<txt|xml|json|bytes|...>, which loads as a TextAsset;
// for art types (Texture, Texture2D, Sprite, AudioClip, Material, Font, AnimationClip) a blank
// placeholder of the asked type named after the file part of the path. Anything else is null.
// Every loaded asset is kept, so loading a path again gives the same object.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		// Extensions Unity imports as TextAsset.
		static readonly string[] s_asTextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Type[] s_aoArtTypes = { typeof(Texture), typeof(Texture2D), typeof(Sprite), typeof(AudioClip), typeof(Material), typeof(Font), typeof(AnimationClip) };

		static readonly Dictionary<string, Func<Object>> s_dicRegistered = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
		// Loaded assets by "path" (registered, text) or "path|type" (placeholders).
		static readonly Dictionary<string, Object> s_dicLoaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string Root => Path.Combine(EngineHost.ProjectRoot, "Resources");

		public static Object Load(string path) => Load(path, typeof(Object));

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Type oType = systemTypeInstance ?? typeof(Object);

			if (s_dicRegistered.TryGetValue(path, out Func<Object> fnBuild))
			{
				if (!s_dicLoaded.TryGetValue(path, out Object oBuilt) || oBuilt == null)
				{
					oBuilt = fnBuild();
					s_dicLoaded[path] = oBuilt;
				}
				if (oType.IsInstanceOfType(oBuilt))
					return oBuilt;
			}

			if (oType.IsAssignableFrom(typeof(TextAsset)))
			{
				string sKey = "text:" + path;
				if (s_dicLoaded.TryGetValue(sKey, out Object oText) && oText != null)
					return oText;
				string sFile = FindTextFile(path);
				if (sFile != null)
				{
					oText = new TextAsset(Path.GetFileNameWithoutExtension(sFile), File.ReadAllBytes(sFile));
					s_dicLoaded[sKey] = oText;
					return oText;
				}
			}

			if (Array.IndexOf(s_aoArtTypes, oType) >= 0)
			{
				string sKey = "art:" + path + "|" + oType.FullName;
				if (!s_dicLoaded.TryGetValue(sKey, out Object oArt) || oArt == null)
				{
					// A texture asset is a Texture2D, whatever base type it is asked as.
					oArt = (Object)Activator.CreateInstance(oType == typeof(Texture) ? typeof(Texture2D) : oType);
					string sName = path;
					int iSlash = sName.LastIndexOf('/');
					oArt.name = iSlash >= 0 ? sName.Substring(iSlash + 1) : sName;
					s_dicLoaded[sKey] = oArt;
				}
				return oArt;
			}
			return null;
		}

		/// <summary>The file "path.ext" (any case) under Resources with a text extension, or null.</summary>
		static string FindTextFile(string sPath)
		{
			string sDir = Root;
			string[] asParts = sPath.Replace('\\', '/').Split('/');
			for (int i = 0; i < asParts.Length - 1; i++)
			{
				if (!Directory.Exists(sDir))
					return null;
				string sNext = null;
				foreach (string sSub in Directory.GetDirectories(sDir))
				{
					if (string.Equals(Path.GetFileName(sSub), asParts[i], StringComparison.OrdinalIgnoreCase))
					{
						sNext = sSub;
						break;
					}
				}
				if (sNext == null)
					return null;
				sDir = sNext;
			}
			if (!Directory.Exists(sDir))
				return null;
			string sName = asParts[asParts.Length - 1];
			var asFiles = Directory.GetFiles(sDir);
			Array.Sort(asFiles, StringComparer.Ordinal);
			foreach (string sFile in asFiles)
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(sFile), sName, StringComparison.OrdinalIgnoreCase)
					&& Array.IndexOf(s_asTextExtensions, Path.GetExtension(sFile).ToLowerInvariant()) >= 0)
					return sFile;
			}
			return null;
		}

		/// <summary>Nothing is held that could be freed: done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_isDone = true, m_progress = 1f };

		/// <summary>Every live object of that type, assets and inactive objects included.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var lFound = new List<Object>();
			foreach (Object o in Object.AllLiveObjects)
			{
				if (type.IsInstanceOfType(o))
					lFound.Add(o);
			}
			Array aoResult = Array.CreateInstance(type, lFound.Count);
			for (int i = 0; i < lFound.Count; i++)
				aoResult.SetValue(lFound[i], i);
			return aoResult as Object[];
		}

		#region Host side (EngineHost)
		internal static void Register(string sPath, Func<Object> fnBuild)
		{
			s_dicRegistered[sPath] = fnBuild;
			s_dicLoaded.Remove(sPath);
		}

		internal static void Reset() => s_dicLoaded.Clear();
		#endregion
	}
}
