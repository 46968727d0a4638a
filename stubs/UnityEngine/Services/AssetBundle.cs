// Stand-in of Unity's AssetBundle, AssetBundleRequest, AssetBundleManifest, Hash128 and Caching
// (the engine is not available here).
// A bundle file is UTF-8 text, one entry a line, words separated by single spaces:
//   AssetBundle <bundle name>               first line; bundles with the same name are the same files
//   scene <SceneName>                       the bundle holds that scene (Application.LoadLevel finds it)
//   bundle <name> <hash> [<dependency>...]  an entry of the bundle's asset "AssetBundleManifest"
//   text <AssetName> <base64 of the bytes>  a TextAsset
// Caching keeps copies of downloaded bundles under <Application.persistentDataPath>/Caching,
// one file per (url, version).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public struct Hash128 : IEquatable<Hash128>
	{
		readonly uint m_u0, m_u1, m_u2, m_u3;

		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
		{
			m_u0 = u32_0;
			m_u1 = u32_1;
			m_u2 = u32_2;
			m_u3 = u32_3;
		}

		/// <summary>32 hex digits; Parse reads what ToString writes (missing digits count as 0).</summary>
		public static Hash128 Parse(string hashString)
		{
			string s = (hashString ?? "").Trim().PadRight(32, '0');
			uint Part(int i) => uint.Parse(s.Substring(i * 8, 8), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			return new Hash128(Part(0), Part(1), Part(2), Part(3));
		}

		public override string ToString() => m_u0.ToString("x8") + m_u1.ToString("x8") + m_u2.ToString("x8") + m_u3.ToString("x8");

		public bool Equals(Hash128 other) => m_u0 == other.m_u0 && m_u1 == other.m_u1 && m_u2 == other.m_u2 && m_u3 == other.m_u3;
		public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
		public override int GetHashCode() => (int)(m_u0 ^ m_u1 ^ m_u2 ^ m_u3);

		/// <summary>The hash Unity uses for an integer cache version.</summary>
		internal static Hash128 FromVersion(int version) => new Hash128(0, 0, 0, (uint)version);
	}

	public class AssetBundleManifest : Object
	{
		// Bundle name -> (hash, direct dependencies), in file order.
		readonly List<string> m_lNames = new List<string>();
		readonly Dictionary<string, KeyValuePair<Hash128, string[]>> m_dicEntries = new Dictionary<string, KeyValuePair<Hash128, string[]>>();

		internal void AddEntry(string sName, Hash128 oHash, string[] asDeps)
		{
			if (!m_dicEntries.ContainsKey(sName))
				m_lNames.Add(sName);
			m_dicEntries[sName] = new KeyValuePair<Hash128, string[]>(oHash, asDeps);
		}

		public string[] GetAllAssetBundles() => m_lNames.ToArray();

		public Hash128 GetAssetBundleHash(string assetBundleName) =>
			assetBundleName != null && m_dicEntries.TryGetValue(assetBundleName, out var kv) ? kv.Key : new Hash128();

		string[] GetDirectDependencies(string assetBundleName) =>
			assetBundleName != null && m_dicEntries.TryGetValue(assetBundleName, out var kv) ? (string[])kv.Value.Clone() : new string[0];

		/// <summary>Every bundle it needs, directly or through others (each once).</summary>
		public string[] GetAllDependencies(string assetBundleName)
		{
			var lAll = new List<string>();
			var qOpen = new Queue<string>(GetDirectDependencies(assetBundleName));
			while (qOpen.Count > 0)
			{
				string sDep = qOpen.Dequeue();
				if (sDep == assetBundleName || lAll.Contains(sDep))
					continue;
				lAll.Add(sDep);
				foreach (string sNext in GetDirectDependencies(sDep))
					qOpen.Enqueue(sNext);
			}
			return lAll.ToArray();
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal int m_iStartFrame;
		internal Object m_oAsset;

		/// <summary>The loaded asset (null until done, or when the bundle has no such asset).</summary>
		public Object asset => m_isDone ? m_oAsset : null;
	}

	public sealed class AssetBundle : Object
	{
		const string m_ksMagic = "AssetBundle";
		const string m_ksManifestAsset = "AssetBundleManifest";

		static readonly List<AssetBundle> s_lLoaded = new List<AssetBundle>();
		static readonly List<AssetBundleRequest> s_lPendingRequests = new List<AssetBundleRequest>();

		string m_sBundleName;
		readonly List<string> m_lScenes = new List<string>();
		readonly List<Object> m_lAssets = new List<Object>();
		internal bool m_bFromCache;

		/// <summary>True when the data starts like a bundle file.</summary>
		static bool LooksLikeBundle(byte[] abData)
		{
			string sHead = Encoding.UTF8.GetString(abData, 0, Math.Min(abData.Length, m_ksMagic.Length + 1));
			return sHead == m_ksMagic + " ";
		}

		/// <summary>Loads bundle data; null (with Unity's error) if it is not a bundle or the same bundle is loaded.</summary>
		internal static AssetBundle Load(byte[] abData, string sSource)
		{
			if (abData == null || !LooksLikeBundle(abData))
			{
				Debug.LogError("The AssetBundle '" + sSource + "' could not be loaded because it is not a valid AssetBundle.");
				return null;
			}
			string[] asLines = Encoding.UTF8.GetString(abData).Replace("\r", "").Split('\n');
			string sName = asLines[0].Substring(m_ksMagic.Length + 1).Trim();
			foreach (AssetBundle oLoaded in s_lLoaded)
			{
				if (oLoaded.m_sBundleName == sName)
				{
					Debug.LogError("The AssetBundle '" + sSource + "' can't be loaded because another AssetBundle with the same files is already loaded.");
					return null;
				}
			}

			var oBundle = new AssetBundle { m_sBundleName = sName, name = sName };
			AssetBundleManifest oManifest = null;
			for (int i = 1; i < asLines.Length; i++)
			{
				string[] asWords = asLines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (asWords.Length == 0)
					continue;
				switch (asWords[0])
				{
					case "scene":
						oBundle.m_lScenes.Add(asWords[1]);
						break;
					case "bundle":
						if (oManifest == null)
						{
							oManifest = new AssetBundleManifest { name = m_ksManifestAsset };
							oBundle.m_lAssets.Add(oManifest);
						}
						string[] asDeps = new string[asWords.Length - 3];
						Array.Copy(asWords, 3, asDeps, 0, asDeps.Length);
						oManifest.AddEntry(asWords[1], Hash128.Parse(asWords[2]), asDeps);
						break;
					case "text":
						oBundle.m_lAssets.Add(new TextAsset(asWords[1], asWords.Length > 2 ? Convert.FromBase64String(asWords[2]) : new byte[0]));
						break;
					default:
						Debug.LogError("AssetBundle '" + sSource + "': unknown entry '" + asWords[0] + "' on line " + (i + 1));
						break;
				}
			}
			s_lLoaded.Add(oBundle);
			return oBundle;
		}

		/// <summary>True when a loaded bundle holds that scene (scenes outside the build need one).</summary>
		internal static bool IsSceneInLoadedBundle(string scene)
		{
			foreach (AssetBundle oBundle in s_lLoaded)
			{
				foreach (string sScene in oBundle.m_lScenes)
				{
					if (string.Equals(sScene, scene, StringComparison.OrdinalIgnoreCase))
						return true;
				}
			}
			return false;
		}

		internal static bool AnyLoadedFromCache()
		{
			foreach (AssetBundle oBundle in s_lLoaded)
			{
				if (oBundle.m_bFromCache)
					return true;
			}
			return false;
		}

		public Object LoadAsset(string name, Type type)
		{
			foreach (Object oAsset in m_lAssets)
			{
				if (string.Equals(oAsset.name, name, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(oAsset))
					return oAsset;
			}
			return null;
		}

		/// <summary>The asset is handed over on a later frame.</summary>
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var oRequest = new AssetBundleRequest { m_oAsset = LoadAsset(name, type), m_iStartFrame = EngineHost.ServiceFrame };
			s_lPendingRequests.Add(oRequest);
			return oRequest;
		}

		/// <summary>Frees the bundle (it becomes null); with true, also the assets taken from it.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (!s_lLoaded.Remove(this))
				return;
			if (unloadAllLoadedObjects)
			{
				foreach (Object oAsset in m_lAssets)
					oAsset.MarkDestroyed();
			}
			MarkDestroyed();
		}

		internal static void BeginFrame(int iFrame)
		{
			for (int i = s_lPendingRequests.Count - 1; i >= 0; i--)
			{
				AssetBundleRequest oRequest = s_lPendingRequests[i];
				if (oRequest.m_iStartFrame < iFrame)
				{
					oRequest.m_isDone = true;
					oRequest.m_progress = 1f;
					s_lPendingRequests.RemoveAt(i);
				}
			}
		}

		internal static void Reset()
		{
			s_lLoaded.Clear();
			s_lPendingRequests.Clear();
		}
	}

	public sealed class Caching
	{
		public static bool ready => true;

		/// <summary>Bytes the cache may use (4 GiB unless set).</summary>
		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;

		public static long spaceOccupied
		{
			get
			{
				if (!Directory.Exists(Root))
					return 0L;
				long lTotal = 0L;
				foreach (string sFile in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
					lTotal += new FileInfo(sFile).Length;
				return lTotal;
			}
		}

		public static bool IsVersionCached(string url, Hash128 hash) => File.Exists(EntryPath(url, hash));

		/// <summary>Deletes every cached bundle; false (nothing deleted) while a bundle read from the cache is loaded.</summary>
		public static bool CleanCache()
		{
			if (AssetBundle.AnyLoadedFromCache())
				return false;
			if (Directory.Exists(Root))
				Directory.Delete(Root, true);
			return true;
		}

		internal static string Root => Path.Combine(Application.persistentDataPath, "Caching");

		/// <summary>&lt;Caching&gt;/&lt;file name&gt;_&lt;url digest&gt;/&lt;hash&gt;</summary>
		internal static string EntryPath(string sUrl, Hash128 oHash)
		{
			string sFile = sUrl ?? "";
			int iSlash = sFile.LastIndexOfAny(new[] { '/', '\\' });
			if (iSlash >= 0)
				sFile = sFile.Substring(iSlash + 1);
			var sbSafe = new StringBuilder();
			foreach (char c in sFile)
				sbSafe.Append(char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == '-' ? c : '_');
			byte[] abDigest = SHA1.HashData(Encoding.UTF8.GetBytes(sUrl ?? ""));
			string sDigest = Convert.ToHexString(abDigest, 0, 8).ToLowerInvariant();
			return Path.Combine(Root, sbSafe + "_" + sDigest, oHash.ToString());
		}
	}
}
