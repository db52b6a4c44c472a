// Stand-ins for the small Unity utilities the scripts use: Messenger (messages by name),
// PlayerPrefsX (bools and int arrays in PlayerPrefs), MiniJSON (through Newtonsoft.Json), iTween
// (the end value is set at once) and DisplayMetricsAndroid (device state the host sets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Messenger
{
	static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void AddListener<T>(string eventType, Action<T> handler)
	{
		Delegate current;
		listeners.TryGetValue(eventType, out current);
		listeners[eventType] = Delegate.Combine(current, handler);
	}

	public static void RemoveListener<T>(string eventType, Action<T> handler)
	{
		Delegate current;
		if (listeners.TryGetValue(eventType, out current))
			listeners[eventType] = Delegate.Remove(current, handler);
	}

	// Listeners are never cleared on a scene load here, so every message is already permanent.
	public static void MarkAsPermanent(string eventType) { }

	// A message nobody listens to is dropped.
	public static void Broadcast<T>(string eventType, T arg1)
	{
		Delegate current;
		if (listeners.TryGetValue(eventType, out current) && current is Action<T>)
			((Action<T>)current)(arg1);
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		Delegate current;
		if (listeners.TryGetValue(eventType, out current) && current is Action<T, U>)
			((Action<T, U>)current)(arg1, arg2);
	}
}

public class PlayerPrefsX
{
	public static bool GetBool(string name, bool defaultValue = false)
	{
		return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
	}

	public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }

	public static int[] GetIntArray(string key)
	{
		string stored = PlayerPrefs.GetString(key);
		return stored == string.Empty ? new int[0] : stored.Split(',').Select(int.Parse).ToArray();
	}

	public static void SetIntArray(string key, int[] intArray) { PlayerPrefs.SetString(key, string.Join(",", intArray)); }
}

// Objects come back as Hashtable, arrays as ArrayList, numbers as double; text that is not JSON
// gives null.
public class MiniJSON
{
	public static object jsonDecode(string json)
	{
		try
		{
			var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
			return Convert(JToken.ReadFrom(reader));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Convert(JToken token)
	{
		switch (token.Type)
		{
		case JTokenType.Object:
			var table = new Hashtable();
			foreach (JProperty property in ((JObject)token).Properties())
				table[property.Name] = Convert(property.Value);
			return table;
		case JTokenType.Array:
			return new ArrayList(token.Select(Convert).ToList());
		case JTokenType.Integer:
		case JTokenType.Float:
			return token.Value<double>();
		case JTokenType.String:
			return token.Value<string>();
		case JTokenType.Boolean:
			return token.Value<bool>();
		default:
			return null;
		}
	}
}

public class iTween
{
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 position = args.Contains("position") ? (Vector3)args["position"] : target.transform.position;
		if (args.Contains("x"))
			position.x = System.Convert.ToSingle(args["x"]);
		target.transform.position = position;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		target.transform.localScale = (Vector3)args["scale"];
	}
}

public class DisplayMetricsAndroid
{
	public static int WidthPixels, HeightPixels;
	public static float XDPI, YDPI;
}
