/*
 * Exercises the in-story UI script: interstitial timing, the out-of-coins popup, buying dialogues
 * and accessories with coins, saved branch and outfit choices, and rewarded videos. Build sets the
 * current story and chapter, creates a Flowchart and the UI with inactive popups, and runs one
 * frame so the UI starts with both in place. The flowchart variables are how the UI reports
 * branch, outfit and accessory state back to the story.
 */
using Fungus;
using Prime31;
using UnityEngine;
using Xunit;

public class StoryUITests : SceneTest
{
	StoryUIScript ui;
	Flowchart flowchart;

	void Build(int story, int chapter)
	{
		GameConstants.currentStoryNumber = story;
		GameConstants.currentChapterNumber = chapter;
		flowchart = Make<Flowchart>("Flowchart");
		ui = Make<StoryUIScript>("StoryUI");
		ui.adPopup = Make("AdPopup", false);
		ui.outofCoinsPopup = Make("OutOfCoins", false);
		EngineLoop.Frame();
	}

	[Fact]
	public void InterstitialShowsBetweenScenesOnceTheIntervalHasPassed()
	{
		Build(1, 2);
		// After the 10-second interval, with an ad loaded, a scene change shows the ad popup and
		// pauses. 3 seconds later the popup closes, the interstitial is requested and the loaded
		// flag clears. The pause lifts only after 2 more seconds.
		GameConstants.InterstitialTimer = 10;
		GameConstants.isInterstitialLoaded = true;
		EngineLoop.Run(10);
		ui.checkInterstitialonSceneChange();
		Assert.True(ui.adPopup.activeSelf && RALVENIXBackButtonHelper.isPauseOn);
		EngineLoop.Run(3);
		Assert.False(ui.adPopup.activeSelf || GameConstants.isInterstitialLoaded);
		Assert.Equal(new[] { "interstitial" }, AdNetwork.requests);
		Assert.True(RALVENIXBackButtonHelper.isPauseOn);
		EngineLoop.Run(2);
		Assert.False(RALVENIXBackButtonHelper.isPauseOn);

		// Straight after one interstitial, a loaded ad is expected to leave the popup hidden.
		GameConstants.isInterstitialLoaded = true;
		ui.checkInterstitialonSceneChange();
		Assert.False(ui.adPopup.activeSelf);
	}

	[Fact]
	public void OutOfCoinsPopupAndDialoguesBoughtWithCoins()
	{
		Build(3, 26);
		// The popup is expected to open the pause object placed under the story's object.
		StoryScript story = Make<StoryScript>("Story");
		GameObject pause = Make("Pause", false, story.gameObject);
		ui.showOutofCoinsPopup();
		Assert.True(pause.activeSelf && ui.outofCoinsPopup.activeSelf && RALVENIXBackButtonHelper.isPauseOn);
		ui.closeCoinsPopup();
		Assert.False(ui.outofCoinsPopup.activeSelf);

		StoreConstants.totalCoins = 100;
		// The dialogue costs 40 here, taking 100 coins to 60. The unlock is saved under
		// Story3Chapter26DialogueUnlock. The first purchase unlocks BEST_FRIEND, and the second
		// purchase does not add it again.
		ui.useCoinsForDialogue();
		Assert.Equal(60, StoreConstants.totalCoins);
		Assert.True(PlayerPrefsX.GetBool("Story3Chapter26DialogueUnlock"));
		Assert.Equal(new[] { AchievementConstants.BEST_FRIEND }, PlayGameServices.unlockedAchievements);

		GameConstants.currentChapterNumber = 27;
		ui.useCoinsForDialogue2("Cafe");
		Assert.Equal(20, StoreConstants.totalCoins);
		Assert.True(PlayerPrefsX.GetBool("Story3Chapter27DialogueUnlock"));
		Assert.Single(PlayGameServices.unlockedAchievements);
	}

	[Fact]
	public void BranchesAndOutfitNumbersAreSavedAndReadBack()
	{
		Build(2, 7);
		// Branch 2 unlocks EAGER_FAN while branch 1 does not. The choice saved for chapter 7 reads
		// back as 2, and chapter 8, with nothing saved, reads 0.
		ui.selectedBranch(1);
		Assert.Empty(PlayGameServices.unlockedAchievements);
		ui.selectedBranch(2);
		Assert.Equal(new[] { AchievementConstants.EAGER_FAN }, PlayGameServices.unlockedAchievements);
		GameConstants.currentChapterNumber = 8;
		ui.checkWhichBranchToTake(7);
		Assert.Equal(2, flowchart.GetIntegerVariable("selectedStoryBranch"));
		ui.checkWhichBranchToTake(8);
		Assert.Equal(0, flowchart.GetIntegerVariable("selectedStoryBranch"));

		GameConstants.currentStoryNumber = 3;
		GameConstants.currentChapterNumber = 9;
		// The later choice for the same chapter wins: after choosing 2 and then 1, chapter 9 reads
		// back 1.
		ui.selectedDressNum(2);
		ui.selectedDressNum(1);
		Assert.Equal(AchievementConstants.SUCCESSFUL_STARTUP, PlayGameServices.unlockedAchievements[1]);
		ui.checkDressNum(9);
		Assert.Equal(1, flowchart.GetIntegerVariable("selectedDressNum"));
	}

	[Fact]
	public void AccessoriesAreBoughtCheckedAndWornAndVideosAskedForOnline()
	{
		Build(4, 3);
		StoreConstants.totalCoins = 100;
		// Each accessory purchase costs 40, taking 100 to 60 and then to 20. The plain and Updated
		// checks keep separate records, so the Updated check sees the hat only after
		// useCoinsForAccessoryUpdated. Each purchase adds SENSATIONAL_STYLE.
		ui.useCoinsForAccessory("Hat");
		Assert.Equal(60, StoreConstants.totalCoins);
		ui.checkIfAccessoryAlreadyUnlocked("Hat");
		Assert.True(flowchart.GetBooleanVariable("isAccessoryUnlocked"));
		ui.checkIfAccessoryAlreadyUnlockedUpdated("Hat");
		Assert.False(flowchart.GetBooleanVariable("isAccessoryUnlocked"));
		ui.useCoinsForAccessoryUpdated("Hat");
		Assert.Equal(20, StoreConstants.totalCoins);
		ui.checkIfAccessoryAlreadyUnlockedUpdated("Hat");
		Assert.True(flowchart.GetBooleanVariable("isAccessoryUnlocked"));
		Assert.Equal(new[] { AchievementConstants.SENSATIONAL_STYLE, AchievementConstants.SENSATIONAL_STYLE }, PlayGameServices.unlockedAchievements);

		// Wearing choices are saved under separate keys: the plain call sets HatWear, and the
		// Updated call with false stores false under story4HatWear.
		ui.useAccessoryOrNot(true, "Hat");
		ui.useAccessoryOrNotUpdated(false, "Hat");
		Assert.True(PlayerPrefsX.GetBool("HatWear"));
		Assert.False(PlayerPrefsX.GetBool("story4HatWear", true));

		// Offline, no video is requested. Online, one rewarded video is requested, and the two
		// watched callbacks together add 25 coins, from 20 to 45.
		Application.internetReachability = NetworkReachability.NotReachable;
		ui.watchAVideoCoinsPopup();
		Assert.Empty(AdNetwork.requests);
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		ui.watchAVideoCoinsPopup();
		Assert.Equal(new[] { "rewarded video storymode_coins" }, AdNetwork.requests);
		Assert.Equal(20, StoreConstants.totalCoins);
		AdNetwork.RewardedVideoWatched();
		AdNetwork.RewardedVideoWatched();
		Assert.Equal(45, StoreConstants.totalCoins);
	}
}
