// Stand-ins for the outside services: Google Analytics, AppsFlyer, the ad network and the
// localisation asset. The analytics and the ad network print each call; the ad network shows
// nothing, and the host reports a rewarded video watched. TextLocalization reads a key=value
// table per language from the text asset Resources/Localization/<language>.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GoogleAnalyticsV4
{
	public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

	public void StartSession() { Debug.Log("GA session started"); }

	public void LogEvent(EventHitBuilder builder) { Debug.Log("GA event: " + builder); }

	public void LogScreen(string title) { Debug.Log("GA screen: " + title); }

	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		Debug.Log("GA timing: " + timingCategory + " / " + timingInterval + " / " + timingName + " / " + timingLabel);
	}
}

public class EventHitBuilder
{
	string category, action, label;
	long value;

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }

	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }

	public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }

	public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }

	public override string ToString() { return category + " / " + action + " / " + label + " / " + value; }
}

public class AppsFlyer
{
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Debug.Log("AppsFlyer event: " + eventName + " {" + string.Join(", ", eventValues.Select(p => p.Key + ":" + p.Value)) + "}");
	}
}

public class AdNetwork
{
	// What the game asked for, oldest first.
	public static readonly List<string> requests = new List<string>();

	public static void ShowInterstitial() { Ask("interstitial"); }

	static System.Action pendingVideo;

	public static void ShowRewardedVideo(string placement, System.Action watched)
	{
		Ask("rewarded video " + placement);
		pendingVideo = watched;
	}

	// The host reports the pending rewarded video watched to the end, as the network would.
	public static void RewardedVideoWatched()
	{
		System.Action watched = pendingVideo;
		pendingVideo = null;
		if (watched != null)
			watched();
	}

	static void Ask(string request)
	{
		Debug.Log("Ad network asked for " + request);
		requests.Add(request);
	}
}

public class TextLocalization
{
	static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();
	static string language = "English";

	public static void Init() { tables.Clear(); }

	public static void SelectLanguage(string name)
	{
		language = name;
		foreach (TextLocalize text in Object.FindObjectsOfType<TextLocalize>())
			text.Refresh();
	}

	// The key itself stands when the table has no entry for it.
	internal static string Get(string key)
	{
		Dictionary<string, string> table;
		if (!tables.TryGetValue(language, out table))
		{
			table = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("Localization/" + language);
			if (asset != null)
				foreach (string line in asset.text.Split('\n').Where(l => l.Contains("=")))
					table[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
			tables[language] = table;
		}
		string value;
		return table.TryGetValue(key, out value) ? value : key;
	}
}

public class TextLocalize : MonoBehaviour
{
	public string key = string.Empty;

	void OnEnable() { Refresh(); }

	internal void Refresh() { GetComponent<Text>().text = TextLocalization.Get(key); }
}
