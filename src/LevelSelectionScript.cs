using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

/// <summary>
/// The current story's level selection: the name panel and the way into the next chapter.
/// </summary>
public class LevelSelectionScript : MonoBehaviour {

	public static LevelSelectionScript _levelselection;
	public GameObject characterNamePanel;

	void Awake () {
		_levelselection = this;
	}

	public void showCharacterNamePanel () {
		characterNamePanel.SetActive(true);
	}

	/// <summary>
	/// The stored chapter is the next one to play, 1 for a new story.
	/// </summary>
	public void loadNextLevel () {
		GameConstants.currentChapterNumber = P31Prefs.getInt("Story"+GameConstants.currentStoryNumber+"currentChapterNumber",1);
		SceneManager.LoadScene("Story"+GameConstants.currentStoryNumber+"Chapter"+GameConstants.currentChapterNumber);
	}
}
