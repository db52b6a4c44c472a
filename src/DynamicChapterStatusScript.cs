/*
 * Drives one story button on the story list. Awake maps the button's position
 * (currentButtonNumber) to a story number, using a default order or the saved "story_order",
 * broadcasts that pair, then sets the chapter-progress text and the locked or unlocked badge.
 * Start fills in the thumbnail, name and genre. A click starts the story: an unlocked story plays
 * a heart effect and loads after 1.2 seconds, and a locked one opens level selection at once.
 * Awake needs a Button and an Image on the same object and Text components on its first two
 * children.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Prime31;

public class DynamicChapterStatusScript : MonoBehaviour {

	/// <summary>
	/// Position of this button in the list, starting at 1; it has to be set in the inspector
	/// because Awake reads it.
	/// </summary>
	public int currentButtonNumber;
	[HideInInspector]
	public int currentStoryNumber;
	Text currentStoryName, currentGenre;
	Image currentStoryImage;
	Button currentButton;
	GameObject heartpoof;
	public Text chapterTextStatus;
	public GameObject ChapterStatus, CoinStatus;
	public Text CoinTextValue;

	/// <summary>
	/// Default order: button 1 shows story 2, button 2 story 1, button 3 story 4 and button 4 story
	/// 3.
	/// </summary>
	int[] storyOrderArray = new int[] {2,1,4,3};

	void Awake () {
		currentStoryImage = GetComponent<Image>();
		currentButton = GetComponent<Button>();
		currentStoryName = transform.GetChild(0).GetComponent<Text>();
		currentGenre = transform.GetChild(1).GetComponent<Text>();

		// A current story number of 0 means no story is open yet, so the order is used without
		// reordering.
		if(GameConstants.currentStoryNumber==0)
			setDynamicValues();
		else{
			setExistingDynamicValues();
		}

		ChapterPlayedStatus();
		UnlockStatus();

		Debug.Log("CURRENT STORY ORDER..........."+currentButtonNumber+" "+currentStoryNumber);
	}
	/// <summary>
	/// Runs after Awake, so currentStoryNumber is already set when the details load.
	/// </summary>
	void Start(){
		loadStoryDetails();
	}

	/// <summary>
	/// Adding here and removing in OnDisable keeps a single listener across repeated enables.
	/// </summary>
	void OnEnable () {
		currentButton.onClick.AddListener(startStory);
	}

	void OnDisable () {
		currentButton.onClick.RemoveListener(startStory);
	}

	void setDynamicValues () {
		if(GameConstants.isStoryOrderFetched)
			storyOrderArray = PlayerPrefsX.GetIntArray("story_order");

		// Example: button 3 reads index 2, which in the default order is story 4.
		currentStoryNumber  = storyOrderArray[currentButtonNumber-1];
			
		Messenger.Broadcast<int,int>("DynamicChapterStoryNumber", currentStoryNumber,currentButtonNumber);
	}

	void setExistingDynamicValues () {
		if(GameConstants.isStoryOrderFetched)
			storyOrderArray = PlayerPrefsX.GetIntArray("story_order");

		// The order is passed through ShuffleStory with the current story number before the
		// lookup, so the mapping can differ from setDynamicValues.
		storyOrderArray = storyOrderArray.ShuffleStory<int>(GameConstants.currentStoryNumber);

		currentStoryNumber  = storyOrderArray[currentButtonNumber-1];
			
		Messenger.Broadcast<int,int>("DynamicChapterStoryNumber", currentStoryNumber,currentButtonNumber);
	}

	void loadStoryDetails () {
		currentStoryImage.sprite = Resources.Load<Sprite>("Story" + currentStoryNumber + "Thumb");
		currentStoryName.text = GameConstants.getFullStoryName(currentStoryNumber).ToUpper();
		currentGenre.gameObject.SetActive(true);	
		currentGenre.text = GameConstants.getGenre(currentStoryNumber).ToUpper();
	}

	public void startStory () {
		Debug.Log("_____________________________________________________HINDI1 "+currentStoryNumber+GameConstants.currentLanguage);
		// Opening any story other than story 1 while in Hindi switches the game to English and
		// clears isStory1NameGiven.
		if(currentStoryNumber!=1 && GameConstants.currentLanguage=="Hindi"){
			TextLocalization.Init();
			Debug.Log("_____________________________________________________HINDI2");
			GameConstants.currentLanguage = "English";
			TextLocalization.SelectLanguage("English");
			Prime31.P31Prefs.setBool("isStory1NameGiven",false);
					
					PlayerPrefs.Save();
		}
		if(GameConstants.checkIfStoryUnlocked(currentStoryNumber)){
			heartpoof = Resources.Load("HeartPoof") as GameObject;
			Instantiate(heartpoof, transform.position, Quaternion.identity);

			StartCoroutine("loadStory");
		}else{
			SceneManagerScript.sceneManagerScript.loadLevelSelection(currentStoryNumber);
		}
	}


	void DownloadStory () {
		Messenger.Broadcast<int>("DownloadStory",currentStoryNumber);
	}

	/// <summary>
	/// The 1.2-second wait gives the heart effect time to show before the scene changes.
	/// </summary>
	IEnumerator loadStory () {
		yield return new WaitForSeconds(1.2f);
		SceneManagerScript.sceneManagerScript.loadLevelSelection(currentStoryNumber);
	}

	void UnlockStatus () {
		if(GameConstants.checkIfStoryUnlocked(currentStoryNumber)){
			ChapterStatus.SetActive(true);
			CoinStatus.SetActive(false);
		}else{
			CoinTextValue.text = DynamicConstants.CoinsForUnlockingStory (currentStoryNumber).ToString();
			CoinStatus.SetActive(true);
			ChapterStatus.SetActive(false);
		}
	}

	void ChapterPlayedStatus () {
		// Defaults to 1 when nothing is saved for this story.
		int lastPlayed = Prime31.P31Prefs.getInt("Story"+currentStoryNumber+"currentChapterNumber",1);

			// Completed stories show the stored chapter minus one, or 30/30 when it is 1. Example:
			// 12 gives "11/30". An unfinished story with a stored 0 would give "-1/30", which is
			// shown as "0/30".
			if(Prime31.P31Prefs.getBool("isStory"+currentStoryNumber+"Completed"))
			{
				if(lastPlayed==1){
					chapterTextStatus.text = "30/30";
				}
				else
					chapterTextStatus.text = (lastPlayed-1)+"/30";
			}
			
			else 
			{
				Debug.Log("COMPLETED CHAPTER"+lastPlayed);
				chapterTextStatus.text = (lastPlayed-1)+"/30";

				if(chapterTextStatus.text == "-1/30"){
				chapterTextStatus.text = "0/30";
				}
			} 
		}

}
