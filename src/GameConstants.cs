using UnityEngine;
using Prime31;

/// <summary>
/// Game-wide state and settings shared by the scenes.
/// </summary>
public class GameConstants {

	public static int currentStoryNumber;
	public static int currentChapterNumber;
	/// <summary>
	/// The heroine picked for the current story, 1 to 3; 0 while none is picked.
	/// </summary>
	public static int SelectedCharacter;
	public static string PlayerName = string.Empty;
	public static string currentLanguage = "English";

	public static bool isPNSURLOpened;
	public static bool isStoryOrderFetched;
	public static bool isShowingLocationPermission = true;
	public static bool askLocationPermission;
	public static bool isInterstitialLoaded;

	/// <summary>
	/// Seconds between two interstitials; the remote settings replace it.
	/// </summary>
	public static int InterstitialTimer = 60;

	/// <summary>
	/// Address of the remote settings. A file:// address is read from this machine.
	/// </summary>
	public static string dynamicDataLink = "file://dynamic_data.json";

	public const int totalNumberOfStories = 4;

	public const string IAP_COINPACK_1 = "coinpack_1";
	public const string IAP_COINPACK_2 = "coinpack_2";
	public const string IAP_COINPACK_3 = "coinpack_3";
	public const string IAP_MOVEPACK_1 = "movepack_1";
	public const string IAP_MOVEPACK_2 = "movepack_2";
	public const string IAP_MOVEPACK_3 = "movepack_3";

	// Placeholder titles and genres, one entry per story.
	static string[] storyNames = {"Story1", "Story2", "Story3", "Story4"};
	static string[] fullStoryNames = {"Story One", "Story Two", "Story Three", "Story Four"};
	static string[] genres = {"Genre One", "Genre Two", "Genre Three", "Genre Four"};

	/// <summary>
	/// Kept per story, under the key DynamicChapterStatusScript clears when leaving Hindi.
	/// </summary>
	public static bool isStoryNameGiven{
		set{
			P31Prefs.setBool("isStory"+currentStoryNumber+"NameGiven", value);
		}

		get{
			return P31Prefs.getBool("isStory"+currentStoryNumber+"NameGiven");
		}
	}

	/// <summary>
	/// The current story's name, empty while no story is open.
	/// </summary>
	public static string getStoryName(){
		if(currentStoryNumber < 1 || currentStoryNumber > totalNumberOfStories)
			return string.Empty;
		return storyNames[currentStoryNumber-1];
	}

	public static string getFullStoryName(int storyNumber){
		return fullStoryNames[storyNumber-1];
	}

	public static string getGenre(int storyNumber){
		return genres[storyNumber-1];
	}

	/// <summary>
	/// A story that costs no coins is open from the start; the others once bought.
	/// </summary>
	public static bool checkIfStoryUnlocked(int storyNumber){
		return DynamicConstants.CoinsForUnlockingStory(storyNumber) == 0 || P31Prefs.getBool("isStory"+storyNumber+"Unlocked");
	}

	public static bool isNetConnected(){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
