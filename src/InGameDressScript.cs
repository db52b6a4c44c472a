/*
 * Runs the in-story outfit choice. callDressWindow(code) stores the code, spawns two copies of the
 * selected character, dresses them in code+"left" and code+"right", fills in prices and localized
 * names, and shows a buy or wear button for each side from PlayerPrefs flags. Buying or wearing
 * sets the Fungus variable "selectedDress" on every flowchart (1 for left, 2 for right), closes
 * the panel and resumes the story block; closePopup sets it to 0. While the panel is open,
 * isDressScreenOn and RALVENIXBackButtonHelper.isPauseOn are true, and both exits clear them.
 * dressCode is set only by callDressWindow, so it has to run before the other methods.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Fungus;
using Prime31;

public class InGameDressScript : MonoBehaviour {
	/// <summary>
	/// Static, so other scripts can read it without a reference to this component.
	/// </summary>
	public static bool isDressScreenOn;
	public GameObject dressPanel;
	public GameObject leftPriceObject;
	public GameObject rightPriceObject;
	public GameObject[] characters;
	public GameObject leftCharacterObject;
	public GameObject rightCharacterObject;
	GameObject leftCharacter;
	GameObject rightCharacter;
	public GameObject leftPaidButton;
	public GameObject rightPaidButton;
	public GameObject leftWearButton;
	public GameObject rightWearButton;
	public GameObject outOfCoinPopup;
	public GameObject storyCharactersObject;
	public GameObject leftPreviewButton;
	public GameObject leftHidePreviewButton;
	public GameObject rightPreviewButton;
	public GameObject rightHidePreviewButton;
	public Text leftDressText;
	public Text rightDressText;
	public GameObject leftMoveObject;
	public GameObject rightMoveObject;

	/// <summary>
	/// Base key that gets "left" or "right" appended for PlayerPrefs flags, sprite names and
	/// localization keys.
	/// </summary>
	string dressCode = string.Empty;

	/// <summary>
	/// The order matters: dressCode is stored before the steps that build keys from it, and the
	/// characters exist before they are dressed.
	/// </summary>
	public void callDressWindow(string message)
	{
		dressPanel.SetActive(true);
		InGameDressScript.isDressScreenOn = true;
		RALVENIXBackButtonHelper.isPauseOn = true;
		dressCode = message;
		LoadCharacters();
		DressUpInitCharacters();
		AssignText();
		checkIfDressUnlocked();
	}

	public void LoadCharacters()
	{
		leftCharacterObject.SetActive(true);
		rightCharacterObject.SetActive(true);
		Debug.Log("==========Selected Char==========::" + GameConstants.SelectedCharacter);
		// SelectedCharacter starts at 1. Example: character 2 takes characters[1].
		leftCharacter = GameObject.Instantiate(characters[GameConstants.SelectedCharacter - 1]);
		leftCharacter.transform.position = Vector3.zero;
		// Passing false keeps the zeroed values as the local position, so each copy sits at its
		// parent's origin.
		leftCharacter.transform.SetParent(leftCharacterObject.transform, false);
		
		
		rightCharacter = GameObject.Instantiate(characters[GameConstants.SelectedCharacter - 1]);
		rightCharacter.transform.position = Vector3.zero;
		rightCharacter.transform.SetParent(rightCharacterObject.transform, false);

		// Only the right-hand copy plays Smiling.
		rightCharacter.GetComponent<Animator>().Play("Smiling");
	}

	void DressUpInitCharacters()
	{
		
		leftCharacter.GetComponentInChildren<LevelDressScript>().WearDress(dressCode + "left");
		rightCharacter.GetComponentInChildren<LevelDressScript>().WearDress(dressCode + "right");		
	}

	/// <summary>
	/// A flag of 0, which includes a missing key because GetInt returns 0, shows the buy button; 1
	/// shows the wear button; any other value leaves both buttons as they were.
	/// </summary>
	public void checkIfDressUnlocked () {
		if(PlayerPrefs.GetInt(dressCode+"left")==0){
			leftPaidButton.SetActive (true);
			leftWearButton.SetActive(false);
		}
		else if(PlayerPrefs.GetInt(dressCode+"left")==1){
			leftPaidButton.SetActive (false);
			leftWearButton.SetActive(true);
		}

		if(PlayerPrefs.GetInt(dressCode+"right")==0){
			rightPaidButton.SetActive (true);
			rightWearButton.SetActive(false);
		}
		else if(PlayerPrefs.GetInt(dressCode+"right")==1){
			rightPaidButton.SetActive (false);
			rightWearButton.SetActive(true);
		}
	}

	/// <summary>
	/// Any side other than "left" is handled as the right outfit.
	/// </summary>
	public void purchaseDress (string side) {
		if(side == "left"){
			G2WGAHelper.LogEvent(GameConstants.getStoryName()+": Dress Selection Level - "+GameConstants.currentChapterNumber,
			                     "Outfit Left",
			                     "Tapped",
			                     1);

			// A price equal to the coin total still buys. Example: price 20 with 20 coins
			// succeeds. The unlock flag is saved before MiscGAScript is asked to spend the coins
			// named by the constant.
			if(DynamicConstants.CoinsRequiredForLeftDress<=StoreConstants.totalCoins){
				PlayerPrefs.SetInt(dressCode+"left",1);
				MiscGAScript.SpendCoinsFunction("CoinsRequiredForLeftDress","Dress");
				WearDress(side);

				Flowchart[] storyFlowchartArray = FindObjectsOfType<Flowchart>();
				foreach (Flowchart flowChart in storyFlowchartArray){
					flowChart.SetIntegerVariable("selectedDress",1);
				}
				// The achievement only fires for story 4, chapter 16, right outfit.
				CheckAchievements(1);

				G2WGAHelper.LogEvent(GameConstants.getStoryName()+": Dress Selection Level - "+GameConstants.currentChapterNumber,
					                     "Outfit Left",
					                     DynamicConstants.CoinsRequiredForLeftDress.ToString(),
					                     1);
			}else{
				ShowOutOfCoinsPopup();
			}
		}
		else{
			G2WGAHelper.LogEvent(GameConstants.getStoryName()+": Dress Selection Level - "+GameConstants.currentChapterNumber,
			                     "Outfit Right",
			                     "Tapped",
			                     1);

			if(DynamicConstants.CoinsRequiredForRightDress<=StoreConstants.totalCoins){
				PlayerPrefs.SetInt(dressCode+"right",1);
				MiscGAScript.SpendCoinsFunction("CoinsRequiredForRightDress","Dress");
				WearDress(side);

				Flowchart[] storyFlowchartArray = FindObjectsOfType<Flowchart>();
				foreach (Flowchart flowChart in storyFlowchartArray){
					flowChart.SetIntegerVariable("selectedDress",2);
				}
				CheckAchievements(2);
				G2WGAHelper.LogEvent(GameConstants.getStoryName()+": Dress Selection Level - "+GameConstants.currentChapterNumber,
					                     "Outfit Right",
					                     DynamicConstants.CoinsRequiredForRightDress.ToString(),
					                     1);
			}else{
				ShowOutOfCoinsPopup();
			}
		}
	}

	void CheckAchievements(int dressside){
		if(GameConstants.currentStoryNumber == 4 && GameConstants.currentChapterNumber == 16 && dressside == 2 ){
			GameServicesHelper.UnlockAchievements(AchievementConstants.FLIRT_DRESSER);
		}
	}

	/// <summary>
	/// "left" sets selectedDress to 1 and isCheap to true, and "right" sets 2 and false; isCheap is
	/// written only inside the loop, so only when at least one flowchart exists. Any other string
	/// skips both but still closes the panel.
	/// </summary>
	public void WearDress(string side)
	{
		if(side == "left"){
			Flowchart[] storyFlowchartArray = FindObjectsOfType<Flowchart>();
			foreach (Flowchart flowChart in storyFlowchartArray){
				flowChart.SetIntegerVariable("selectedDress",1);
				PlayerPrefsX.SetBool("isCheap",true);
			}
		}else if(side == "right"){
			Flowchart[] storyFlowchartArray = FindObjectsOfType<Flowchart>();
			foreach (Flowchart flowChart in storyFlowchartArray){
				flowChart.SetIntegerVariable("selectedDress",2);
				PlayerPrefsX.SetBool("isCheap",false);
			}
		}
		dressPanel.SetActive(false);
		RALVENIXBackButtonHelper.isPauseOn = false;
		storyCharactersObject.SetActive(true);
		InGameDressScript.isDressScreenOn = false;
		leftCharacter.SetActive(false);
		rightCharacter.SetActive(false);
		rightCharacterObject.SetActive(false);
		// The story resumes first; then listeners such as LevelDressScript receive dressCode+side
		// and match it against their character names.
		StoryUIScript.storyuiscript.continueExecutionBlock();
		Messenger.Broadcast<string>("WearDress", dressCode + side);
	}

	public void ShowOutOfCoinsPopup()
	{
		G2WGAHelper.LogEvent("Out of Coins Popup - Shown",
                                 GameConstants.getStoryName() + "- Chapter ",
                                 GameConstants.currentChapterNumber.ToString(),
                                 1);

		outOfCoinPopup.SetActive(true);
	}

	/// <summary>
	/// Each preview state moves the side's price object to a fixed anchored x and keeps its y: left
	/// 0 when hidden and -384 when shown, right 704 when hidden and 1082 when shown.
	/// </summary>
	public void TogglePreview(string status)
	{
		if(status == "hideleftpreview"){
			leftPreviewButton.SetActive(true);
			leftHidePreviewButton.SetActive(false);
			leftPriceObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,leftPriceObject.GetComponent<RectTransform>().anchoredPosition.y);

		}else if(status == "showleftpreview"){
			leftPreviewButton.SetActive(false);
			leftHidePreviewButton.SetActive(true);
			leftPriceObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-384,leftPriceObject.GetComponent<RectTransform>().anchoredPosition.y);
			
		}else if(status == "hiderightpreview"){
			rightPreviewButton.SetActive(true);
			rightHidePreviewButton.SetActive(false);
			rightPriceObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(704,rightPriceObject.GetComponent<RectTransform>().anchoredPosition.y);

		}else if(status == "showrightpreview"){
			rightPreviewButton.SetActive(false);
			rightHidePreviewButton.SetActive(true);
			rightPriceObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(1082,rightPriceObject.GetComponent<RectTransform>().anchoredPosition.y);

		}

	}

	/// <summary>
	/// Turning each text object off and on again re-runs its components' OnEnable handlers after
	/// the new TextLocalize key is set.
	/// </summary>
	public void AssignText(){
		leftPaidButton.GetComponentInChildren<Text>().text = DynamicConstants.CoinsRequiredForLeftDress.ToString();
		rightPaidButton.GetComponentInChildren<Text>().text = DynamicConstants.CoinsRequiredForRightDress.ToString();

		leftDressText.gameObject.SetActive(false);
		leftDressText.GetComponent<TextLocalize>().key = dressCode + "left";
		leftDressText.gameObject.SetActive(true);

		rightDressText.gameObject.SetActive(false);
		rightDressText.GetComponent<TextLocalize>().key = dressCode + "right";
		rightDressText.gameObject.SetActive(true);


	}

	/// <summary>
	/// Tweens objectToMove 150 units left of its current anchored x over two seconds, ignoring time
	/// scale; go is not read.
	/// </summary>
	void animateArrow(GameObject go,GameObject objectToMove){
		Hashtable hash = new Hashtable();
		hash.Add("x",objectToMove.GetComponent<RectTransform>().anchoredPosition.x - 150 );
		hash.Add("time",2f);
		hash.Add("ignoretimescale", true);
		iTween.MoveTo(objectToMove,hash);
		Debug.Log("LEFT OBJECT POSITION" + leftPriceObject.transform.position.x + " "+leftPriceObject.GetComponent<RectTransform>().anchoredPosition.x);
	}

	/// <summary>
	/// Closing without choosing leaves the unlock flags untouched and sets selectedDress to 0.
	/// </summary>
	public void closePopup(){
		dressPanel.SetActive(false);
		RALVENIXBackButtonHelper.isPauseOn = false;
		storyCharactersObject.SetActive(true);
		InGameDressScript.isDressScreenOn = false;
		leftCharacter.SetActive(false);
		rightCharacter.SetActive(false);
		rightCharacterObject.SetActive(false);
		Flowchart[] storyFlowchartArray = FindObjectsOfType<Flowchart>();
		foreach (Flowchart flowChart in storyFlowchartArray){
			flowChart.SetIntegerVariable("selectedDress",0);
		}

		StoryUIScript.storyuiscript.continueExecutionBlock();

		G2WGAHelper.LogEvent(GameConstants.getStoryName()+": Dress Selection Level - "+GameConstants.currentChapterNumber,
			                     "Outfit",
			                     "Close",
			                     1);
	}
}
