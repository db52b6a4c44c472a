using UnityEngine;

/// <summary>
/// The chapter scene's story object; its panels are children found by name.
/// </summary>
public class StoryScript : MonoBehaviour {

	public static StoryScript storyScript;

	void Awake () {
		storyScript = this;
	}

	public void showPause (string panelName) {
		RALVENIXBackButtonHelper.isPauseOn = true;
		gameObject.FindObject(panelName).SetActive(true);
	}
}
