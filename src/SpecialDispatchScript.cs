/*
 * Turns calls from UI or script into string messages on the Messenger channel DISPATCH_SPECIAL,
 * for listeners elsewhere to act on.
 */
using UnityEngine;

public class SpecialDispatchScript : MonoBehaviour {

	public void dispatchHoliEvent () {

		Debug.Log("HOLI DISPATCHED");
		Messenger.Broadcast<string>(MessengerConstants.DISPATCH_SPECIAL,"Holi");
	}


	public void dispatchSunglassesevent(string s){

		// Only the exact lowercase strings "off" and "on" broadcast; any other value, null
		// included, sends nothing.
		if(s == "off"){
			Messenger.Broadcast<string>(MessengerConstants.DISPATCH_SPECIAL,"SunglassesOff");
		}

		if(s == "on"){
			Messenger.Broadcast<string>(MessengerConstants.DISPATCH_SPECIAL,"SunglassesOn");
		}
	}
}
