/*
 * Builds a story flowchart whose block has two commands, writes two outfit images to Resources,
 * and opens InGameDressScript's dress window on a heroine wired with LevelDressScript. The tests
 * then check buying with enough or too few coins, an already owned outfit, closing without buying,
 * and preview positions. They also check that LevelDressScript changes a body's sprite in answer
 * to Messenger messages.
 */
using System.Linq;
using Fungus;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressTests : SceneTest
{
	/// <summary>
	/// Resource names and PlayerPrefs keys are this code plus left or right.
	/// </summary>
	const string Code = "S4_You1Dress_16";
	InGameDressScript dress;
	Flowchart flowchart;
	Block block;

	/// <summary>
	/// The block is started before the window opens. Closing the window is expected to move it to
	/// its second command on the next frame.
	/// </summary>
	void Build(int coins)
	{
		// Tiny 2x2 PNGs are enough for Resources.Load to return the two outfits as sprites.
		WriteResource(Code + "left.png", Png(2, 2));
		WriteResource(Code + "right.png", Png(2, 2));
		GameConstants.SelectedCharacter = 1;
		GameConstants.currentStoryNumber = 4;
		GameConstants.currentChapterNumber = 16;
		StoreConstants.totalCoins = coins;
		flowchart = Make<Flowchart>("Flowchart");
		block = flowchart.gameObject.AddComponent<Block>();
		block.commandList.Add(flowchart.gameObject.AddComponent<Command>());
		block.commandList.Add(flowchart.gameObject.AddComponent<Command>());
		Make<StoryUIScript>("StoryUI");
		EngineLoop.Frame();
		block.Execute();

		GameObject heroine = Make("You1");
		heroine.AddComponent<Animator>();
		Make<SpriteRenderer>("Body", true, heroine).gameObject.AddComponent<LevelDressScript>().characterName = "You1";
		dress = Make<InGameDressScript>("Dress");
		dress.characters = new[] { heroine };
		dress.dressPanel = Make("Panel", false);
		dress.leftPriceObject = Make<RectTransform>("LeftPrice").gameObject;
		dress.rightPriceObject = Make<RectTransform>("RightPrice").gameObject;
		dress.leftCharacterObject = Make("LeftSlot", false);
		dress.rightCharacterObject = Make("RightSlot", false);
		dress.leftPaidButton = Make("LeftPaid");
		dress.rightPaidButton = Make("RightPaid");
		Make<Text>("Price", true, dress.leftPaidButton);
		Make<Text>("Price", true, dress.rightPaidButton);
		dress.leftWearButton = Make("LeftWear");
		dress.rightWearButton = Make("RightWear");
		dress.outOfCoinPopup = Make("OutOfCoins", false);
		dress.storyCharactersObject = Make("StoryCharacters", false);
		dress.leftPreviewButton = Make("LeftPreview");
		dress.leftHidePreviewButton = Make("LeftHide");
		dress.rightPreviewButton = Make("RightPreview");
		dress.rightHidePreviewButton = Make("RightHide");
		dress.leftDressText = Make<Text>("LeftName");
		dress.rightDressText = Make<Text>("RightName");
		dress.leftDressText.gameObject.AddComponent<TextLocalize>();
		dress.rightDressText.gameObject.AddComponent<TextLocalize>();
		dress.callDressWindow(Code);
	}

	/// <summary>
	/// Name of the sprite shown under the first child of a slot.
	/// </summary>
	static string Worn(GameObject slot)
	{
		return slot.transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void BuyingAnOutfitWearsItAndResumesTheStory()
	{
		Build(120);
		Assert.True(dress.dressPanel.activeSelf);
		Assert.True(InGameDressScript.isDressScreenOn && RALVENIXBackButtonHelper.isPauseOn);
		// With 120 coins, both slots show their outfit, prices read 50 and 100, and the unowned
		// right outfit shows Paid rather than Wear.
		Assert.Equal(Code + "left", Worn(dress.leftCharacterObject));
		Assert.Equal(Code + "right", Worn(dress.rightCharacterObject));
		Assert.Equal("Smiling", dress.rightCharacterObject.GetComponentInChildren<Animator>().played.Last());
		Assert.Equal("50", dress.leftPaidButton.GetComponentInChildren<Text>().text);
		Assert.Equal("100", dress.rightPaidButton.GetComponentInChildren<Text>().text);
		Assert.Equal(Code + "right", dress.rightDressText.text);
		Assert.True(dress.rightPaidButton.activeSelf);
		Assert.False(dress.rightWearButton.activeSelf);

		// Buying right spends 100 of 120, leaving 20. It marks the outfit owned with 1, sets
		// selectedDress to 2, leaves isCheap false and unlocks one achievement. It also closes the
		// window and clears both pause flags.
		dress.purchaseDress("right");
		Assert.Equal(1, PlayerPrefs.GetInt(Code + "right"));
		Assert.Equal(20, StoreConstants.totalCoins);
		Assert.Equal(2, flowchart.GetIntegerVariable("selectedDress"));
		Assert.False(PlayerPrefsX.GetBool("isCheap"));
		Assert.Equal(new[] { AchievementConstants.FLIRT_DRESSER }, PlayGameServices.unlockedAchievements);
		Assert.False(dress.dressPanel.activeSelf || InGameDressScript.isDressScreenOn || RALVENIXBackButtonHelper.isPauseOn);
		Assert.True(dress.storyCharactersObject.activeSelf);
		EngineLoop.Frame();
		Assert.Same(block.commandList[1], block.ActiveCommand);
	}

	[Fact]
	public void TooFewCoinsOwnedOutfitsClosingAndPreview()
	{
		// 49 coins is one short of the left price of 50, so the popup shows and neither ownership
		// nor coins change.
		Build(49);
		dress.purchaseDress("left");
		Assert.True(dress.outOfCoinPopup.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(Code + "left"));
		Assert.Equal(49, StoreConstants.totalCoins);

		// Closing without buying sets selectedDress to 0 and still resumes the block.
		dress.closePopup();
		Assert.Equal(0, flowchart.GetIntegerVariable("selectedDress"));
		Assert.False(dress.dressPanel.activeSelf);
		EngineLoop.Frame();
		Assert.Same(block.commandList[1], block.ActiveCommand);

		Reset();
		// A pre-owned left outfit shows Wear instead of Paid. Taking it from 50 coins leaves 0,
		// sets isCheap and unlocks no achievement.
		PlayerPrefs.SetInt(Code + "left", 1);
		Build(50);
		Assert.True(dress.leftWearButton.activeSelf);
		Assert.False(dress.leftPaidButton.activeSelf);
		dress.purchaseDress("left");
		Assert.Equal(0, StoreConstants.totalCoins);
		Assert.True(PlayerPrefsX.GetBool("isCheap"));
		Assert.Empty(PlayGameServices.unlockedAchievements);

		RectTransform left = dress.leftPriceObject.GetComponent<RectTransform>(), right = dress.rightPriceObject.GetComponent<RectTransform>();
		// Preview sets absolute x values: both start at 5, yet showing gives -384 and 1082 and
		// hiding gives 0 and 704, while y stays 7.
		left.anchoredPosition = right.anchoredPosition = new Vector2(5, 7);
		dress.TogglePreview("showleftpreview");
		dress.TogglePreview("showrightpreview");
		Assert.Equal(new[] { -384f, 7f, 1082f, 7f }, new[] { left.anchoredPosition.x, left.anchoredPosition.y, right.anchoredPosition.x, right.anchoredPosition.y });
		Assert.True(dress.leftHidePreviewButton.activeSelf && !dress.leftPreviewButton.activeSelf);
		dress.TogglePreview("hideleftpreview");
		dress.TogglePreview("hiderightpreview");
		Assert.Equal(new[] { 0f, 704f }, new[] { left.anchoredPosition.x, right.anchoredPosition.x });
		Assert.True(dress.rightPreviewButton.activeSelf && !dress.rightHidePreviewButton.activeSelf);
	}

	/// <summary>
	/// No window is involved: LevelDressScript on the You2 body answers Messenger messages
	/// directly.
	/// </summary>
	[Fact]
	public void CharacterWearsTheOutfitsItIsSent()
	{
		WriteResource("TestYou2left.png", Png(1, 1));
		WriteResource("TestYou2right.png", Png(1, 1));
		GameConstants.currentStoryNumber = 3;
		GameConstants.SelectedCharacter = 2;
		SpriteRenderer body = Make<SpriteRenderer>("You2");
		body.gameObject.AddComponent<LevelDressScript>().characterName = "You2";

		// WearDress applies only names for the selected character, so with SelectedCharacter 2 a
		// You3 outfit leaves the You2 sprite in place.
		Messenger.Broadcast("WearDress", "S1_You2Dress_Default");
		Assert.Equal("S1_You2Dress_Default", body.sprite.name);
		Messenger.Broadcast("WearDress", "S1_You3Dress_Default");
		Assert.Equal("S1_You2Dress_Default", body.sprite.name);

		// With nothing owned, the story's default is worn, S3 from story 3. With both owned, right
		// is chosen unless isCheap is set, which picks left.
		Messenger.Broadcast("WearPurchasedDress", "TestYou2");
		Assert.Equal("S3_You2Dress_Default", body.sprite.name);
		PlayerPrefs.SetInt("TestYou2right", 1);
		PlayerPrefs.SetInt("TestYou2left", 1);
		Messenger.Broadcast("WearPurchasedDress", "TestYou2");
		Assert.Equal("TestYou2right", body.sprite.name);
		PlayerPrefsX.SetBool("isCheap", true);
		Messenger.Broadcast("WearPurchasedDress", "TestYou2");
		Assert.Equal("TestYou2left", body.sprite.name);

		// A name with no resource leaves the sprite null.
		Messenger.Broadcast("WearDress", "Missing_You2");
		Assert.Null(body.sprite);

		// After loading Chapter2, WearDress is expected to no longer change the sprite, so it
		// stays null.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Chapter2");
		Messenger.Broadcast("WearDress", "S1_You2Dress_Default");
		Assert.Null(body.sprite);
	}
}
