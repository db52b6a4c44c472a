/*
 * Steps a tutorial through its parts: each call with the current step's number hides that part and
 * shows the next, and step 4 ends the tutorial.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {

	public GameObject tutorialPanel,part0,part1,part2,part3,part4;
	

	public void showTutorial(int num) {
			
		switch(num)
		{

		case 0:
            part0.SetActive(false);
            part1.SetActive(true);
            break;
		case 1:
            part1.SetActive(false);
          part2.SetActive(true);
			break;
		case 2:
			part2.SetActive(false);
            part3.SetActive(true);
			break;
		case 3:
			part3.SetActive(false);
            part4.SetActive(true);
			break;
		case 4:
                // Ending clears the back-button helper's tutorial flag, hides the whole panel and
                // broadcasts TUTORIAL_FINISHED; numbers outside 0 to 4 do nothing.
                RALVENIXBackButtonHelper.isTutorialOn = false;
                tutorialPanel.SetActive(false);
                Messenger.Broadcast<string>(MessengerConstants.TUTORIAL_FINISHED,"done");
			break;
		}
	}


}
