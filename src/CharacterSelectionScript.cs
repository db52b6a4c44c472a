/*
 * Runs the character-selection screen for the current story. Start takes the three animators,
 * avatar objects and selected-pose objects for that story out of flat arrays that hold three
 * entries per story. The player then taps an avatar (showAvatar), confirms it (avatarSelected),
 * and three seconds later the name panel opens (loadCharacterNamePanel); saveCharacterName stores
 * the player's name and loads the next level. GameConstants.SelectedCharacter, written as 1 to 3
 * by showAvatar, is the shared state the later steps read, so showAvatar has to run before
 * avatarSelected. Update decides each frame whether the name submit button can be pressed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Fungus;

public class CharacterSelectionScript : MonoBehaviour {
	/// <summary>
	/// Filled in Start from allCharactersAnimatorsArray; later code indexes it as 0 to 2, one slot
	/// per selectable character.
	/// </summary>
	public Animator[] characterAnimators = new Animator[3];
	public InputField inputName;

	/// <summary>
	/// Flat list with three animators per story in story order, so story n uses indices 3(n-1) to
	/// 3(n-1)+2; selectedGirlArray and allGirlsArray follow the same layout.
	/// </summary>
	public Animator[] allCharactersAnimatorsArray;

	public GameObject posLeft, posRight, girl1, girl2, girl3;
	public GameObject[] allGirlsArray;

	public GameObject selectedGirl1, selectedGirl2, selectedGirl3;
	public GameObject[] selectedGirlArray;

	public GameObject centerObject;
	public Button selectButton, characterNameSubmitButton;

	bool hasOneKey;

	/// <summary>
	/// Indexed by story number minus one, because story numbers start at 1.
	/// </summary>
	public GameObject[] storyCharactersObject;

	// Use this for initialization
	void Start () {
		storyCharactersObject[GameConstants.currentStoryNumber-1].SetActive(true);

		// Example: story 2 gives 3*(2-1) = 3, so indices 3, 4 and 5 are used.
		characterAnimators[0] = allCharactersAnimatorsArray[3*(GameConstants.currentStoryNumber-1)];
		characterAnimators[1] = allCharactersAnimatorsArray[3*(GameConstants.currentStoryNumber-1)+1];
		characterAnimators[2] = allCharactersAnimatorsArray[3*(GameConstants.currentStoryNumber-1)+2];

		selectedGirl1 = selectedGirlArray[3*(GameConstants.currentStoryNumber-1)];
		selectedGirl2 = selectedGirlArray[3*(GameConstants.currentStoryNumber-1)+1];
		selectedGirl3 = selectedGirlArray[3*(GameConstants.currentStoryNumber-1)+2];

		girl1 = allGirlsArray[3*(GameConstants.currentStoryNumber-1)];
		girl2 = allGirlsArray[3*(GameConstants.currentStoryNumber-1)+1];
		girl3 = allGirlsArray[3*(GameConstants.currentStoryNumber-1)+2];

		// Both buttons stay off until an avatar is tapped and a name is typed.
		selectButton.interactable = false;
		characterNameSubmitButton.interactable = false;
		characterAnimators[0].Play("Idle1",0);
		characterAnimators[1].Play("Idle1",0);
		characterAnimators[2].Play("Idle1",0);
	}
	
	/// <summary>
	/// num is expected to be 1, 2 or 3; any other value still enables the select button and is
	/// stored as SelectedCharacter.
	/// </summary>
	public void showAvatar(int num){
		selectButton.interactable = true;
		if(num==1){
			characterAnimators[0].Play("Greeting",0);
			// The tapped avatar grows to 1.2 over three seconds while the other two shrink back to
			// 1, so only one looks enlarged.
			animateAvatar(girl1,posLeft);
			animateAvatarBack(girl2,posLeft);
			animateAvatarBack(girl3,posLeft);
		}
		if(num==2){
			characterAnimators[1].Play("Greeting",0);
			animateAvatar(girl2,posLeft);
			animateAvatarBack(girl1,posLeft);
			animateAvatarBack(girl3,posLeft);
		}
		if(num==3){
			characterAnimators[2].Play("Greeting",0);
			animateAvatar(girl3,posLeft);
			animateAvatarBack(girl1,posLeft);
			animateAvatarBack(girl2,posLeft);
		}

		GameConstants.SelectedCharacter = num;
	}

	/// <summary>
	/// Moves the object to centerObject's position over three seconds.
	/// </summary>
	void animateMain(GameObject girlObject){
		Hashtable hash = new Hashtable();
		hash.Add("position",centerObject.transform.position);
		hash.Add("time",3f);
		hash.Add("ignoretimescale", true);
		iTween.MoveTo(girlObject,hash);
	}

	/// <summary>
	/// ignoretimescale lets the tween run while Time.timeScale is 0; girlPos is not read.
	/// </summary>
	void animateAvatar(GameObject girlObject,GameObject girlPos){
		Hashtable hash = new Hashtable();
		hash.Add("scale",new Vector3(1.2f,1.2f,1.2f));
		hash.Add("time",3f);
		hash.Add("ignoretimescale", true);
		iTween.ScaleTo(girlObject,hash);
	}

	void animateAvatarBack(GameObject girlObject,GameObject girlPos){
		Hashtable hash = new Hashtable();
		hash.Add("scale",new Vector3(1f,1f,1f));
		hash.Add("time",3f);
		hash.Add("ignoretimescale", true);
		iTween.ScaleTo(girlObject,hash);
	}

	void animationComplete(){
	
	}

	/// <summary>
	/// The num argument is not read; the choice comes from GameConstants.SelectedCharacter as set
	/// by showAvatar.
	/// </summary>
	public void avatarSelected(int num){

		
		G2WGAHelper.LogEvent("Selected Character",
		                     "Story "+GameConstants.getFullStoryName(GameConstants.currentStoryNumber),
		                     "Character "+GameConstants.SelectedCharacter,
		                     1);
		if(GameConstants.SelectedCharacter==1){
			characterAnimators[0].Play("Victorious",0);
			characterAnimators[1].Play("Disagree",0);
			characterAnimators[2].Play("Sadness",0);
		}
		if(GameConstants.SelectedCharacter==2){
			characterAnimators[1].Play("Victorious",0);
			characterAnimators[0].Play("Disagree",0);
			characterAnimators[2].Play("Sadness",0);
		}
		if(GameConstants.SelectedCharacter==3){
			characterAnimators[2].Play("Victorious",0);
			characterAnimators[1].Play("Disagree",0);
			characterAnimators[0].Play("Sadness",0);
		}
		// Invoke calls the method by its name string, so renaming loadCharacterNamePanel breaks
		// this without a compile error; the three-second delay lets the reaction animations play.
		Invoke("loadCharacterNamePanel",3.0f);
	}

	/// <summary>
	/// Puts every animator back to Idle1, opens the name panel through the static
	/// LevelSelectionScript instance, then shows only the selected pose that matches the chosen
	/// character.
	/// </summary>
	public void loadCharacterNamePanel(){
		characterAnimators[0].Play("Idle1",0);
		characterAnimators[1].Play("Idle1",0);
		characterAnimators[2].Play("Idle1",0);
		LevelSelectionScript._levelselection.showCharacterNamePanel();
		if(GameConstants.SelectedCharacter==1){
			selectedGirl1.SetActive(true);
			selectedGirl2.SetActive(false);
			selectedGirl3.SetActive(false);
		}
		if(GameConstants.SelectedCharacter==2){
			selectedGirl1.SetActive(false);
			selectedGirl2.SetActive(true);
			selectedGirl3.SetActive(false);
		}
		if(GameConstants.SelectedCharacter==3){
			selectedGirl1.SetActive(false);
			selectedGirl2.SetActive(false);
			selectedGirl3.SetActive(true);
		}
	}

	/// <summary>
	/// In Hindi the name is the label of whichever of three scene toggles, found by name, is on,
	/// and the first toggle's label is used when none is on; otherwise the typed text is put into
	/// title case.
	/// </summary>
	public void saveCharacterName(){
		if(GameConstants.currentLanguage!="Hindi")
		GameConstants.PlayerName = inputName.text.ToTitleCase();
		else{
			GameObject toggle1 = GameObject.Find("NameToggle1");
			GameObject toggle2 = GameObject.Find("NameToggle2");
			GameObject toggle3 = GameObject.Find("NameToggle3");
			if(toggle1.GetComponent<Toggle>().isOn){
				GameConstants.PlayerName = toggle1.GetComponentInChildren<Text>().text;
			}else if(toggle2.GetComponent<Toggle>().isOn){
					GameConstants.PlayerName = toggle2.GetComponentInChildren<Text>().text;
			}else if(toggle3.GetComponent<Toggle>().isOn){
					GameConstants.PlayerName = toggle3.GetComponentInChildren<Text>().text;
			}else{
					GameConstants.PlayerName = toggle1.GetComponentInChildren<Text>().text;
			}
		}
		// The flag is set before the next level loads so that level can read it.
		GameConstants.isStoryNameGiven = true;
		LevelSelectionScript._levelselection.loadNextLevel();
		
		G2WGAHelper.LogEvent("Enter Name","Entered");
		Debug.Log("PLAYER NAME " + GameConstants.PlayerName);
	}

	/// <summary>
	/// The submit button is enabled when the language is Hindi or the typed text holds at least one
	/// non-space character. Example: "  " leaves it disabled, while " a" enables it.
	/// </summary>
	void Update () {
		hasOneKey = false;
		if(GameConstants.currentLanguage=="Hindi"){
					hasOneKey = true;
		}
		char[] chars = inputName.text.ToCharArray();
		if(inputName.text!=null){
			characterNameSubmitButton.interactable = true;
			foreach( char c in chars){
				if(c!=' '){
					hasOneKey = true;
				}
			}
		}
		else{
			characterNameSubmitButton.interactable = true;
		}
		

		if(hasOneKey){
			characterNameSubmitButton.interactable = true;
		}
		else{
			characterNameSubmitButton.interactable = false;
		}
	}
}
