// Stand-in for Unity's engine core: PlayerPrefs, kept in memory and saved to <Engine.DataFolder>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>
	/// Read from the file at first use and whenever Engine.DataFolder has changed (and by Engine.Reset);
	/// written by Save, one "type TAB key TAB value" line per key (type i, f or s; tabs, newlines and
	/// backslashes escaped). A getter of the wrong type gives the default, as for a missing key.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data = new Dictionary<string, object>();
		static string folder;

		static string FilePath => Path.Combine(Engine.DataFolder, "PlayerPrefs.txt");

		static Dictionary<string, object> Data
		{
			get
			{
				if (folder != Engine.DataFolder)
					Load();
				return data;
			}
		}

		internal static void Load()
		{
			folder = Engine.DataFolder;
			data = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return;
			foreach (string[] p in File.ReadAllLines(FilePath).Select(line => line.Split('\t')).Where(p => p.Length == 3))
			{
				string v = Regex.Unescape(p[2]);
				data[Regex.Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
					: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataFolder);
			File.WriteAllLines(FilePath, Data.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Escape(kv.Key) + "\t" + Escape(string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value))));
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);

		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

		public static void SetInt(string key, int value) => Data[key] = value;

		public static void SetFloat(string key, float value) => Data[key] = value;

		public static void SetString(string key, string value) => Data[key] = value ?? "";

		public static bool HasKey(string key) => Data.ContainsKey(key);

		public static void DeleteAll() => Data.Clear();
	}
}
