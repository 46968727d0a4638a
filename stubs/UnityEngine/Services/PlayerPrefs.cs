// Stand-in of Unity's PlayerPrefs (the engine is not available here).
// Kept in memory and in the JSON file <Application.persistentDataPath>/PlayerPrefs.json:
// {"key": {"type": "int"|"float"|"string", "value": "<text>"}, ...}. The file is read on first use
// and written by Save() and on quit; ints and floats are stored with the invariant culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		sealed class Entry
		{
			public string type { get; set; }
			public string value { get; set; }
		}

		const string m_ksFileName = "PlayerPrefs.json";
		static Dictionary<string, Entry> s_dicPrefs;

		static string FilePath => Path.Combine(Application.persistentDataPath, m_ksFileName);

		static Dictionary<string, Entry> Prefs
		{
			get
			{
				if (s_dicPrefs == null)
				{
					s_dicPrefs = new Dictionary<string, Entry>();
					string sPath = FilePath;
					if (File.Exists(sPath))
					{
						var dicRead = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(sPath));
						if (dicRead != null)
						{
							foreach (KeyValuePair<string, Entry> kv in dicRead)
							{
								if (kv.Value != null && kv.Value.type != null && kv.Value.value != null)
									s_dicPrefs[kv.Key] = kv.Value;
							}
						}
					}
				}
				return s_dicPrefs;
			}
		}

		static void Set(string key, string sType, string sValue)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));
			Prefs[key] = new Entry { type = sType, value = sValue };
		}

		static bool TryGet(string key, string sType, out string sValue)
		{
			sValue = null;
			if (key != null && Prefs.TryGetValue(key, out Entry oEntry) && oEntry.type == sType)
			{
				sValue = oEntry.value;
				return true;
			}
			return false;
		}

		public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "string", value ?? "");

		public static int GetInt(string key, int defaultValue) => TryGet(key, "int", out string s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static int GetInt(string key) => GetInt(key, 0);
		public static float GetFloat(string key, float defaultValue) => TryGet(key, "float", out string s) ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static string GetString(string key, string defaultValue) => TryGet(key, "string", out string s) ? s : defaultValue;
		public static string GetString(string key) => GetString(key, "");

		public static bool HasKey(string key) => key != null && Prefs.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			if (key != null)
				Prefs.Remove(key);
		}

		public static void Save()
		{
			string sPath = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(sPath));
			string sTmp = sPath + ".tmp";
			File.WriteAllText(sTmp, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(sTmp, sPath, true);
		}

		/// <summary>Forgets the in-memory state; the file is read again on next use.</summary>
		internal static void Forget() => s_dicPrefs = null;

		/// <summary>Writes the file if the prefs were used in this run.</summary>
		internal static void SaveIfLoaded()
		{
			if (s_dicPrefs != null)
				Save();
		}
	}
}
