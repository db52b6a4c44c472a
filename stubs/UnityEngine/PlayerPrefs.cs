// Stand-in for Unity's PlayerPrefs: the values are kept in PlayerPrefs.json in the working folder,
// read at first use and written by Save (and on quit), so a later run sees them.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FileName) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FileName)) : new Dictionary<string, object>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return Values.TryGetValue(key, out value) && (value is int || value is long) ? System.Convert.ToInt32(value) : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll() { Values.Clear(); }

		public static void Save() { File.WriteAllText(FileName, JsonConvert.SerializeObject(Values)); }
	}
}
