/*
 * Drives the Android runtime permission flow for coarse location and audio recording through
 * EtceteraAndroid. Start and ShowPermissionPopup decide whether to show the custom
 * permissionPopup, using the PlayerPrefs key LocationPermissionAsked and the system rationale
 * flag. The show paths in ShowPermissionPopup and AskLocationPermission also set
 * RALVENIXBackButtonHelper.ispopupOn and log an analytics event. RequestPermission hides the
 * popup, and half a second later ShowNativePermissionPopup asks the system for whichever
 * permissions are missing.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class RALVENIXPermissionHelper : MonoBehaviour
{
	string locationPermission = "android.permission.ACCESS_COARSE_LOCATION";
	string recordAudioPermission = "android.permission.RECORD_AUDIO";

	public GameObject permissionPopup;

	/// <summary>
	/// Because it is static, within one process it stops Start's second check from reopening a
	/// popup the first check already showed.
	/// </summary>
	public static bool HasAskedForPermission = false;

	// Use this for initialization
	void Start ()
	{
		if (!EtceteraAndroid.checkSelfPermission (locationPermission) || !EtceteraAndroid.checkSelfPermission (recordAudioPermission))
		{
			// The key is written before showing, so this first-ask path fires at most once while
			// the key exists.
			if (!PlayerPrefs.HasKey ("LocationPermissionAsked"))
			{
				PlayerPrefs.SetInt ("LocationPermissionAsked", 1);
				HasAskedForPermission = true;
				Debug.Log ("-------------------------------------------- permission popup ");
				permissionPopup.SetActive (true);
			}
		}

		if (!EtceteraAndroid.checkSelfPermission (locationPermission) || !EtceteraAndroid.checkSelfPermission (recordAudioPermission))
		{
			// Android reports a rationale after an earlier denial where the user did not choose to
			// stop being asked.
			if (EtceteraAndroid.shouldShowRequestPermissionRationale (locationPermission) || EtceteraAndroid.shouldShowRequestPermissionRationale (recordAudioPermission))
			{
				if (!HasAskedForPermission)
				{
					Debug.Log ("-------------------------------------------- NOT permission popup ");
					HasAskedForPermission = true;
					permissionPopup.SetActive (true);
				}
			}
		}
	}

	public void askForPermissionExplicit ()
	{
		if (GameConstants.isShowingLocationPermission)
		{
			Debug.Log ("ASK FOR PERMISSION AT START"+GameConstants.isShowingLocationPermission);
			AskLocationPermission ();
			// Reset after the call, because AskLocationPermission sets this flag true itself.
			GameConstants.isShowingLocationPermission = false;
		}
	}

	public void ShowPermissionPopup ()
	{
		// Unlike Start, this checks only the location permission.
		if (!EtceteraAndroid.checkSelfPermission (locationPermission) && !PlayerPrefs.HasKey ("LocationPermissionAsked"))
		{
			PlayerPrefs.SetInt ("LocationPermissionAsked", 1);
			RALVENIXBackButtonHelper.ispopupOn = true;
			permissionPopup.SetActive (true);
			G2WGAHelper.LogEvent ("Ad Permission", "Seen");
		}
		else
		{
			if (!EtceteraAndroid.checkSelfPermission (locationPermission) && EtceteraAndroid.shouldShowRequestPermissionRationale (locationPermission))
			{
				Debug.Log ("-------------------------------------------- NOT permission popup ");
				RALVENIXBackButtonHelper.ispopupOn = true;
				permissionPopup.SetActive (true);
				G2WGAHelper.LogEvent ("Ad Permission", "Seen");
			}
		}
	}

	public void RequestPermission ()
	{
		RALVENIXBackButtonHelper.ispopupOn = false;
		permissionPopup.SetActive (false);
		// Invoke finds the method by name, so renaming ShowNativePermissionPopup breaks this call
		// without a compile error.
		Invoke ("ShowNativePermissionPopup", 0.5f);
	}

	public void ShowNativePermissionPopup ()
	{
		// Requests both permissions when both are missing, otherwise only the missing one, all
		// under request code 575757. With both granted nothing is asked.
		if (!EtceteraAndroid.checkSelfPermission (locationPermission) && !EtceteraAndroid.checkSelfPermission (recordAudioPermission))
		{
			EtceteraAndroid.requestPermissions(new string[] {locationPermission , recordAudioPermission}, 575757);
		}
		else
		{
			if (!EtceteraAndroid.checkSelfPermission (locationPermission))
			{
				EtceteraAndroid.requestPermissions(new string[] {locationPermission}, 575757);
			}
			else
			{
				if (!EtceteraAndroid.checkSelfPermission (recordAudioPermission))
				{
					EtceteraAndroid.requestPermissions(new string[] {recordAudioPermission}, 575757);
				}
			}
		}
	}

	void AskLocationPermission()
	{
		GameConstants.isShowingLocationPermission = true;
		Debug.Log ("Location Rationale: "+EtceteraAndroid.shouldShowRequestPermissionRationale (locationPermission) +" "+ EtceteraAndroid.checkSelfPermission (locationPermission));

		// With location not granted, the case of never asked and no rationale shows the popup and
		// marks askLocationPermission. A rationale shows the popup whether or not that flag is
		// set. Already asked with no rationale, or location granted, shows nothing.
		if (!EtceteraAndroid.checkSelfPermission (locationPermission) && !GameConstants.askLocationPermission && !EtceteraAndroid.shouldShowRequestPermissionRationale (locationPermission))
		{
			GameConstants.askLocationPermission = true;
			RALVENIXBackButtonHelper.ispopupOn = true;
			permissionPopup.SetActive (true);
			G2WGAHelper.LogEvent ("Ad Permission", "Seen");
		}
		else if (!EtceteraAndroid.checkSelfPermission (locationPermission) &&  GameConstants.askLocationPermission && EtceteraAndroid.shouldShowRequestPermissionRationale (locationPermission))
		{
			RALVENIXBackButtonHelper.ispopupOn = true;
			permissionPopup.SetActive (true);
			G2WGAHelper.LogEvent ("Ad Permission", "Seen");
		}
		else if (!EtceteraAndroid.checkSelfPermission (locationPermission) && !GameConstants.askLocationPermission &&  EtceteraAndroid.shouldShowRequestPermissionRationale (locationPermission))
		{
			RALVENIXBackButtonHelper.ispopupOn = true;
			permissionPopup.SetActive (true);
			G2WGAHelper.LogEvent ("Ad Permission", "Seen");
		}
	}
}
