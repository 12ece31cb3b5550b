// Stand-in for Unity's PlayerPrefs: values in memory, kept in a text file (one line of type, key and value each) when the host sets filePath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		public static string filePath
		{
			get { return path; }
			set
			{
				path = value;
				values.Clear();
				if (!string.IsNullOrEmpty(path) && File.Exists(path))
				{
					Load();
				}
			}
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => values.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		/// <summary>
		/// Every set or delete here rewrites the whole file at once; Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			values[key] = value;
			Save();
		}

		public static void Save()
		{
			if (string.IsNullOrEmpty(path))
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kv.Value.GetType().Name).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(text)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		static void Load()
		{
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3)
				{
					string text = Uri.UnescapeDataString(parts[2]);
					values[Uri.UnescapeDataString(parts[1])] = parts[0] == "Int32" ? int.Parse(text, CultureInfo.InvariantCulture)
						: parts[0] == "Single" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
				}
			}
		}
	}
}
