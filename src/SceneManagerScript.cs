/*
 * Keeps a single scene-opening object across scene loads, since a later copy destroys itself in
 * Awake; loadLevelSelection stores the story number in GameConstants before loading
 * LevelSelection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that opens scenes.
/// </summary>
public class SceneManagerScript : MonoBehaviour {

	public static SceneManagerScript sceneManagerScript;

	void Awake () {
		if (sceneManagerScript != null)
		{
			Destroy(gameObject);
			return;
		}
		sceneManagerScript = this;
		DontDestroyOnLoad(gameObject);
	}

	public void loadLevelSelection (int storyNumber) {
		GameConstants.currentStoryNumber = storyNumber;
		SceneManager.LoadScene("LevelSelection");
	}
}
