/*
 * Names the events sent through Messenger, one public static string per event. Broadcaster and
 * listener both refer to the same field, so only the string value has to match between them.
 * StoreConstants sends VALUE_UPDATE with a kind tag and an integer.
 */
using UnityEngine;

public class MessengerConstants {

	public static string DISABLE_BACK_PANEL = "DisableBackPanel";
	public static string OBJECT_CLICKED = "OjbectClicked";
	public static string VALUE_UPDATE = "ValueUpdate";
	public static string BACK_BUTTON_TAPPED = "BackButtonTapped";
	public static string BACK_BUTTON_REVERSE_NOTIFY = "BackButtonReverse";
	public static string TUTORIAL_FINISHED = "TutorialFinished";
	public static string BACK_FROM_STORE = "BackFromStore";
	public static string SOUND_CHANGED = "SOUND_CHANGED";
	public static string START_TIMER = "TimerStart";
	public static string AWARD_TIMER = "AwardTimer";
	public static string DISPATCH_SPECIAL = "dispatchspecial";
}
