/*
 * When enabled, shows either the accessory or the dialogue coin cost: accessory for story 1
 * chapters 6 and 24, story 2 chapter 11 and all of story 3, dialogue for the other chapters of
 * stories 1 and 2 and for story 4; any other story leaves the label unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


public class CoinValues : MonoBehaviour {
	public Text CoinValue;

	void OnEnable(){

		if (GameConstants.currentStoryNumber == 1) {
			
			if(GameConstants.currentChapterNumber == 6 || GameConstants.currentChapterNumber == 24)
				CoinValue.text = DynamicConstants.CoinsRequiredForAccessory.ToString();
			else
				CoinValue.text = DynamicConstants.CoinsRequiredForDialgoue.ToString();
		}

		if (GameConstants.currentStoryNumber == 2) {

			if(GameConstants.currentChapterNumber ==11)
				CoinValue.text = DynamicConstants.CoinsRequiredForAccessory.ToString();
			else
				CoinValue.text = DynamicConstants.CoinsRequiredForDialgoue.ToString();
		}

		if (GameConstants.currentStoryNumber == 3) {
			CoinValue.text = DynamicConstants.CoinsRequiredForAccessory.ToString();
		}

		if (GameConstants.currentStoryNumber == 4) {
			CoinValue.text = DynamicConstants.CoinsRequiredForDialgoue.ToString();
		}

	}
}
