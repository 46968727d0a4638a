// Stand-in of Unity's WWW and WWWForm (the engine is not available here).
// Reads local files ("file://<path>", "jar:file://<path>", or a plain absolute path) and talks
// HTTP only to this machine (127.0.0.1, localhost, ::1; any other host fails with "Could not
// resolve host"). The transfer happens when the request is made; the result is handed over at
// the start of the next frame, so a request always finishes on a later frame than it started,
// and never depends on the wall clock for files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_lFields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			// As in Unity, a null value is an error.
			Encoding.UTF8.GetBytes(value);
			m_lFields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));

		/// <summary>The fields, url-encoded (application/x-www-form-urlencoded).</summary>
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in m_lFields)
				{
					if (sb.Length > 0)
						sb.Append('&');
					sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}

		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
	}

	public sealed class WWW : YieldInstruction, IDisposable
	{
		static readonly List<WWW> s_lPending = new List<WWW>();
		static HttpClient s_oHttp;

		readonly string m_sUrl;
		readonly int m_iStartFrame;
		bool m_bDone;
		// Result, handed over when done.
		byte[] m_abResult;
		string m_sResultError;
		bool m_bResultFromCache;
		AssetBundle m_oBundle;
		bool m_bBundleLoaded;
		bool m_bDisposed;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form, null)
		{
		}

		WWW(string sUrl, WWWForm oForm, Hash128? oCacheVersion)
		{
			m_sUrl = sUrl;
			m_iStartFrame = EngineHost.ServiceFrame;
			if (oCacheVersion.HasValue)
				FetchThroughCache(oCacheVersion.Value);
			else
				m_sResultError = Fetch(sUrl, oForm, out m_abResult);
			s_lPending.Add(this);
		}

		/// <summary>A bundle from the cache if that version is there, else downloaded and put in the cache.</summary>
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url, null, hash);

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, null, Hash128.FromVersion(version));

		void FetchThroughCache(Hash128 oVersion)
		{
			string sEntry = Caching.EntryPath(m_sUrl, oVersion);
			if (File.Exists(sEntry))
			{
				m_abResult = File.ReadAllBytes(sEntry);
				m_bResultFromCache = true;
				return;
			}
			m_sResultError = Fetch(m_sUrl, null, out byte[] abData);
			if (m_sResultError != null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(sEntry));
			File.WriteAllBytes(sEntry, abData);
			m_abResult = abData;
			m_bResultFromCache = true;
		}

		/// <summary>Reads the URL now; returns the error text, or null on success.</summary>
		static string Fetch(string sUrl, WWWForm oForm, out byte[] abData)
		{
			abData = null;
			if (string.IsNullOrEmpty(sUrl))
				return "<url> malformed";
			string sRest = sUrl;
			if (sRest.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
				sRest = sRest.Substring(4);
			if (sRest.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string sPath = sRest.Substring(5).TrimStart('/');
				// "file:///C:/x" on Windows keeps its drive letter; anything else is an absolute path.
				sPath = sPath.Length >= 2 && sPath[1] == ':' ? sPath : "/" + sPath;
				return ReadFile(sPath, out abData);
			}
			if (sRest.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || sRest.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				return Http(sRest, oForm, out abData);
			if (sRest.Contains("://"))
				return "Protocol not supported: " + sUrl;
			if (Path.IsPathRooted(sRest))
				return ReadFile(sRest, out abData);
			return "<url> malformed";
		}

		static string ReadFile(string sPath, out byte[] abData)
		{
			abData = null;
			try
			{
				abData = File.ReadAllBytes(sPath);
				return null;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return "Couldn't open file " + sPath;
			}
		}

		static string Http(string sUrl, WWWForm oForm, out byte[] abData)
		{
			abData = null;
			if (!Uri.TryCreate(sUrl, UriKind.Absolute, out Uri oUri))
				return "<url> malformed";
			if (!oUri.IsLoopback)
				return "Could not resolve host: " + oUri.Host;
			if (s_oHttp == null)
				s_oHttp = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
			try
			{
				var oRequest = new HttpRequestMessage(oForm == null ? HttpMethod.Get : HttpMethod.Post, oUri);
				if (oForm != null)
				{
					var oContent = new ByteArrayContent(oForm.data);
					foreach (KeyValuePair<string, string> kv in oForm.headers)
						oContent.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					oRequest.Content = oContent;
				}
				using (HttpResponseMessage oResponse = s_oHttp.Send(oRequest))
				using (var oStream = new MemoryStream())
				{
					oResponse.Content.ReadAsStream().CopyTo(oStream);
					abData = oStream.ToArray();
					if (!oResponse.IsSuccessStatusCode)
						return (int)oResponse.StatusCode + " " + oResponse.ReasonPhrase;
				}
				return null;
			}
			catch (HttpRequestException)
			{
				return "Cannot connect to destination host";
			}
			catch (System.Threading.Tasks.TaskCanceledException)
			{
				return "Request timeout";
			}
		}

		/// <summary>Null on success (and while not done).</summary>
		public string error => m_bDone ? m_sResultError : null;

		public byte[] bytes => m_bDone && m_abResult != null ? m_abResult : new byte[0];

		public string text
		{
			get
			{
				byte[] ab = bytes;
				int iStart = ab.Length >= 3 && ab[0] == 0xEF && ab[1] == 0xBB && ab[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(ab, iStart, ab.Length - iStart);
			}
		}

		/// <summary>The bundle in the downloaded data (loaded on first use; null if none).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_bDone || m_sResultError != null || m_bDisposed)
					return null;
				if (!m_bBundleLoaded)
				{
					m_bBundleLoaded = true;
					m_oBundle = AssetBundle.Load(m_abResult, m_sUrl);
					if (m_oBundle != null)
						m_oBundle.m_bFromCache = m_bResultFromCache;
				}
				return m_oBundle;
			}
		}

		internal override bool KeepWaiting => !m_bDone;

		public void Dispose()
		{
			m_bDisposed = true;
			m_abResult = null;
		}

		internal static void BeginFrame(int iFrame)
		{
			for (int i = s_lPending.Count - 1; i >= 0; i--)
			{
				WWW oWWW = s_lPending[i];
				if (oWWW.m_iStartFrame < iFrame)
				{
					oWWW.m_bDone = true;
					s_lPending.RemoveAt(i);
				}
			}
		}

		internal static void Reset() => s_lPending.Clear();
	}
}
