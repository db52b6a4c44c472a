/*
 * Static helpers that forward analytics calls to the GoogleAnalyticsV4 singleton and build event
 * hits with EventHitBuilder. LogRichEvent is the exception and sends to AppsFlyer instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Prime31;

public class G2WGAHelper
{
	public static void StartSession() 
	{
		GoogleAnalyticsV4.instance.StartSession();
	}

	public static void LogEvent(string eventCategory ,string eventAction = "Tapped")
	{
		GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder().SetEventCategory(eventCategory).SetEventAction(eventAction));	
	}

	public static void LogEvent(string eventCategory ,string eventAction , string eventLabel , long eventValue)
	{
		GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder().SetEventCategory(eventCategory).SetEventAction(eventAction).SetEventLabel(eventLabel).SetEventValue(eventValue));		
	}

	public static void LogScreen(string screenTitle)
	{
		GoogleAnalyticsV4.instance.LogScreen(screenTitle);
	}

	public static void LogRichEvent(string eventName , params string[] properties)
	{
		Dictionary <string , string> props = new Dictionary<string , string>();
		// properties alternate key and value, so ("level","3","mode","hard") becomes {level:3,
		// mode:hard}. An odd count throws IndexOutOfRangeException on the last key, and a repeated
		// key makes Dictionary.Add throw.
		for (int i = 0 ; i < properties.Length ; i+=2)
		{
			props.Add (properties [i], properties [i + 1]);
		}

		AppsFlyer.trackRichEvent (eventName, props);
	}

	public static void LogTiming(string timingCategory , long timing , string name , string label)
	{
		GoogleAnalyticsV4.instance.LogTiming (timingCategory , timing , name , label);
	}
}
