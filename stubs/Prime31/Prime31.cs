// Stand-in for the Prime31 Android plug-ins (prefs, cloud messaging, in-app billing, Etcetera
// permissions, game services). No Google service can be reached here: push registration fails,
// billing answers only from a catalogue its caller fills and never charges, and device state
// (permissions, events) is set or raised by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Prime31
{
	public class P31Prefs
	{
		public static void setInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

		public static int getInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

		public static void setBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

		public static bool getBool(string key) { return PlayerPrefs.GetInt(key, 0) == 1; }
	}

	public class GoogleCloudMessaging
	{
		// No app was opened from a notification here, so there is nothing to report.
		public static void checkForNotifications() { }

		public static void register(string gcmSenderId)
		{
			Debug.Log("GCM register " + gcmSenderId);
			if (GoogleCloudMessagingManager.registrationFailedEvent != null)
				GoogleCloudMessagingManager.registrationFailedEvent("no push service can be reached from this machine");
		}
	}

	// The device's events: the host raises them as the device would.
	public class GoogleCloudMessagingManager
	{
		public static Action<string> registrationSucceededEvent;
		public static Action<string> registrationFailedEvent;
		public static Action<Dictionary<string, object>> notificationReceivedEvent;
	}

	public class GoogleIAB
	{
		public static bool logging;

		public static void init(string publicKey)
		{
			if (GoogleIABManager.billingSupportedEvent != null)
				GoogleIABManager.billingSupportedEvent();
		}

		public static void enableLogging(bool shouldEnable) { logging = shouldEnable; }
	}

	public class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
	}

	public class IAPProduct
	{
		public string productId;
		public string price;
		public string currencyCode;
	}

	public class IAP
	{
		// The store's products: only the caller fills it. Nothing is ever bought here.
		public static readonly List<IAPProduct> catalogue = new List<IAPProduct>();

		public static void requestProductData(string[] skus, string[] consumables, Action<List<IAPProduct>> completionHandler)
		{
			List<IAPProduct> products = catalogue.Where(p => skus.Contains(p.productId)).ToList();
			completionHandler(products.Count > 0 ? products : null);
		}
	}

	public class Utils
	{
		public static void logObject(object obj) { Debug.Log(JsonConvert.SerializeObject(obj)); }
	}

	public class EtceteraAndroid
	{
		// Device state that the host sets, and the requests the scripts made.
		public static readonly HashSet<string> grantedPermissions = new HashSet<string>();
		public static readonly HashSet<string> rationalePermissions = new HashSet<string>();
		public static readonly List<string[]> permissionRequests = new List<string[]>();

		public static bool checkSelfPermission(string permission) { return grantedPermissions.Contains(permission); }

		public static bool shouldShowRequestPermissionRationale(string permission) { return rationalePermissions.Contains(permission); }

		public static void requestPermissions(string[] permissions, int requestCode)
		{
			Debug.Log("Permission request " + requestCode + ": " + string.Join(", ", permissions));
			permissionRequests.Add(permissions);
		}
	}

	// Game services (achievements): prints and keeps each unlocked achievement.
	public class PlayGameServices
	{
		public static readonly List<string> unlockedAchievements = new List<string>();

		public static void unlockAchievement(string achievementId)
		{
			Debug.Log("Achievement unlocked: " + achievementId);
			unlockedAchievements.Add(achievementId);
		}
	}
}
