/*
 * Keeps one persistent object that registers the device with Google Cloud Messaging and reacts to
 * its events. A successful registration builds a query string from the registration id and fixed
 * app fields, and a coroutine sends it to the push server. Incoming notifications are logged, and
 * their open_url is opened only while GameConstants.isPNSURLOpened is false. Handlers are attached
 * in OnEnable, detached in OnDisable, and re-attached when focus is lost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System;
using System.Text;

public class G2WPNSAndroid : MonoBehaviour
{
	static G2WPNSAndroid instance;

	void Awake ()
	{
		if (instance)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start ()
	{
		GoogleCloudMessaging.checkForNotifications ();
		GoogleCloudMessaging.register ("YOUR_GCM_PROJECT_NUMBER");
	}
		
	void OnEnable()
	{
		GoogleCloudMessagingManager.registrationSucceededEvent += onRegistrationReceived;
		GoogleCloudMessagingManager.notificationReceivedEvent += onNotificationReceived;
		GoogleCloudMessagingManager.registrationFailedEvent += onRegFailed;
	}

	void OnDisable()
	{
		GoogleCloudMessagingManager.notificationReceivedEvent -= onNotificationReceived;
		GoogleCloudMessagingManager.registrationSucceededEvent -= onRegistrationReceived;
		GoogleCloudMessagingManager.registrationFailedEvent -= onRegFailed;
	}


	void OnApplicationFocus(bool focus)
	{

		if (!focus)
		{
			// Removing first keeps each handler subscribed once, however often focus is lost.
			OnDisable ();
			GoogleCloudMessagingManager.registrationSucceededEvent += onRegistrationReceived;
			GoogleCloudMessagingManager.notificationReceivedEvent += onNotificationReceived;
			GoogleCloudMessagingManager.registrationFailedEvent += onRegFailed;

			Debug.Log ("On App Focus PNS");

		}
	}
		
	void onNotificationReceived( Dictionary<string,object> jsonDict )
	{
		Debug.Log( "JSONDict: " + jsonDict );

		// These Dictionary lookups throw if badge, message or open_url is absent, and int.Parse
		// throws on a non-numeric badge, so such payloads stop this handler.
		int badge = int.Parse (jsonDict ["badge"].ToString ());
		message = jsonDict["message"].ToString();
		string url = jsonDict["open_url"].ToString();

		Debug.Log( "Badge: " + badge +" URL: " + url);

		if (!string.IsNullOrEmpty (url))
		{
			// The flag is set before opening. Once it is true, later notification URLs are skipped
			// until other code clears it.
			if(!GameConstants.isPNSURLOpened)
			{
				GameConstants.isPNSURLOpened = true;
				Application.OpenURL (url);
			}
		}
	}

	string pnsEnvironment = "production";
	string pnsAppVersion ="1.4";
	string regURL;
	string pnsID = "112";
	string host = "pns-server.example/android_devices/add";
	
	private string message = string.Empty;

	void onRegistrationReceived( string regID)
	{
		Debug.Log( "Registration Recieved " + regID);
		StringBuilder toBeBuilt = new StringBuilder ();
		// For regID "abc" the result is
		// "?registration_id=abc&app_id=112&app_version=1.4&apns_env=production".
		toBeBuilt.AppendFormat ("?registration_id={0}", WWW.EscapeURL (regID));
		toBeBuilt.AppendFormat ("&app_id={0}", WWW.EscapeURL (pnsID));
		toBeBuilt.AppendFormat ("&app_version={0}", WWW.EscapeURL (pnsAppVersion));
		toBeBuilt.AppendFormat ("&apns_env={0}", WWW.EscapeURL (pnsEnvironment));
		regURL = toBeBuilt.ToString ();
		StartCoroutine (RegDeviceForPush ());
	}

	void onRegFailed( string error)
	{
		Debug.Log ("Register Failed: " + error);
	}

	IEnumerator RegDeviceForPush()
	{
		// Passing post data makes WWW send a POST. The same query string is both appended to the
		// URL and sent as the UTF-8 body, and the response is only logged, never inspected.
		WWW w = new WWW ("http://"+host+regURL,Encoding.UTF8.GetBytes(regURL));
		yield return w;
		Debug.Log ("Credentials: " + regURL + " " );
	}
}
