/*
 * Drives the story-select buttons, the story launch and the coin-price label through a simulated
 * frame loop, and checks what each button shows. Button builds a story button inactive, adds its
 * children in the order that Shown reads them by child index, then activates it. ButtonAfterStart
 * adds one frame so the button's start-up work fills the labels before they are read. Prices sets
 * the four unlock prices that the locked labels echo; the two story tests call it first because
 * SceneTest's Reset does not touch these values.
 */
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// Name and Genre are added before anything else so that Shown's GetChild(0) and GetChild(1)
	/// find them; Genre starts inactive but is still child 1.
	/// </summary>
	static DynamicChapterStatusScript Button(int slot)
	{
		GameObject button = Make("Story Button " + slot, false);
		button.AddComponent<Image>();
		button.AddComponent<Button>();
		Make<Text>("Name", true, button);
		Make<Text>("Genre", false, button);
		var status = button.AddComponent<DynamicChapterStatusScript>();
		status.currentButtonNumber = slot;
		status.chapterTextStatus = Make<Text>("Chapters", true, button);
		status.ChapterStatus = Make("ChapterStatus", true, button);
		status.CoinStatus = Make("CoinStatus", true, button);
		status.CoinTextValue = Make<Text>("Coins", true, status.CoinStatus);
		// Activating only after every field is wired lets the script wake with its references
		// already set, as a scene would.
		button.SetActive(true);
		return status;
	}

	/// <summary>
	/// Joins name, genre, chapter count, lock state and thumbnail sprite with bars. The lock part
	/// is "locked" plus the coin text only while CoinStatus is active, for example "STORY ONE|GENRE
	/// ONE|0/30|locked 25|Story1Thumb".
	/// </summary>
	static string Shown(DynamicChapterStatusScript b)
	{
		return b.transform.GetChild(0).GetComponent<Text>().text + "|" + b.transform.GetChild(1).GetComponent<Text>().text + "|"
			+ b.chapterTextStatus.text + "|" + (b.CoinStatus.activeSelf ? "locked " + b.CoinTextValue.text : "open") + "|" + b.GetComponent<Image>().sprite.name;
	}

	/// <summary>
	/// The expected labels show story 1 locked at 25 and story 3 locked at 50, while story 2 shows
	/// as open.
	/// </summary>
	static void Prices()
	{
		DynamicConstants.CoinsForUnlockingStory1 = 25;
		DynamicConstants.CoinsForUnlockingStory2 = 0;
		DynamicConstants.CoinsForUnlockingStory3 = 50;
		DynamicConstants.CoinsForUnlockingStory4 = 0;
	}

	[Fact]
	public void StoryButtonsShowTheirStoriesAndOpenThem()
	{
		Prices();
		Make<SceneManagerScript>("SceneManager");
		// A saved chapter 7 for story 2 is expected to appear as 6/30 on its button, one below the
		// saved number.
		P31Prefs.setInt("Story2currentChapterNumber", 7);
		DynamicChapterStatusScript first = Button(1), second = Button(2);
		EngineLoop.Frame();
		// With no fetched order, slot 1 holds story 2 and slot 2 holds story 1.
		Assert.Equal("STORY TWO|GENRE TWO|6/30|open|Story2Thumb", Shown(first));
		Assert.Equal("STORY ONE|GENRE ONE|0/30|locked 25|Story1Thumb", Shown(second));

		// The click spawns the heart effect at once, but the scene change waits. After 1.1 seconds
		// no scene is active yet; by 1.3 seconds LevelSelection is loaded and story 2 is recorded
		// as current.
		first.GetComponent<Button>().onClick.Invoke();
		Assert.NotNull(GameObject.Find("HeartPoof(Clone)"));
		EngineLoop.Run(1.1);
		Assert.Null(SceneManager.GetActiveScene().name);
		EngineLoop.Run(0.2);
		Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
		Assert.Equal(2, GameConstants.currentStoryNumber);
	}

	[Fact]
	public void OrderLockedStoriesAndLanguage()
	{
		Prices();
		Make<SceneManagerScript>("SceneManager");
		// Marking the order as fetched makes the buttons read the saved story_order array, so slot
		// 1 shows story 4 and slot 2 shows story 3.
		GameConstants.isStoryOrderFetched = true;
		PlayerPrefsX.SetIntArray("story_order", new[] { 4, 3, 2, 1 });
		// A completed story shows 30/30 even though no chapter number is saved for it.
		P31Prefs.setBool("isStory4Completed", true);
		P31Prefs.setInt("Story3currentChapterNumber", 0);
		Assert.StartsWith("STORY FOUR|GENRE FOUR|30/30|open", Shown(ButtonAfterStart(1)));
		Assert.StartsWith("STORY THREE|GENRE THREE|0/30|locked 50", Shown(ButtonAfterStart(2)));

		// With a story open, that story comes first.
		GameConstants.currentStoryNumber = 2;
		Assert.StartsWith("STORY TWO", Shown(ButtonAfterStart(1)));
		Assert.StartsWith("STORY FOUR", Shown(ButtonAfterStart(2)));

		// A locked story opens its level selection at once; leaving Hindi switches to English.
		GameConstants.currentStoryNumber = 0;
		GameConstants.currentLanguage = "Hindi";
		// The story 1 name flag is set beforehand so the test can see startStory clear it.
		P31Prefs.setBool("isStory1NameGiven", true);
		ButtonAfterStart(2).startStory();
		Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
		Assert.Equal(3, GameConstants.currentStoryNumber);
		Assert.Equal("English", GameConstants.currentLanguage);
		Assert.False(P31Prefs.getBool("isStory1NameGiven"));
	}

	/// <summary>
	/// Each call builds a fresh button under the same name, so buttons from earlier calls in the
	/// same test stay in the scene.
	/// </summary>
	static DynamicChapterStatusScript ButtonAfterStart(int slot)
	{
		DynamicChapterStatusScript button = Button(slot);
		EngineLoop.Frame();
		return button;
	}

	[Fact]
	public void CoinPriceLabelByStoryAndChapter()
	{
		// Label builds a new price label for the given story and chapter and returns what its
		// enable step wrote. The "-" placeholder survives only when no price applies.
		DynamicConstants.CoinsRequiredForAccessory = 35;
		DynamicConstants.CoinsRequiredForDialgoue = 45;
		string Label(int story, int chapter)
		{
			GameConstants.currentStoryNumber = story;
			GameConstants.currentChapterNumber = chapter;
			CoinValues values = Make<CoinValues>("Price", false);
			values.CoinValue = Make<Text>("Value");
			values.CoinValue.text = "-";
			values.gameObject.SetActive(true);
			return values.CoinValue.text;
		}
		// The chapter decides between the accessory price (35) and the dialogue price (45) within
		// each story; story 5 keeps "-".
		Assert.Equal("35", Label(1, 24));
		Assert.Equal("45", Label(1, 7));
		Assert.Equal("35", Label(2, 11));
		Assert.Equal("45", Label(2, 12));
		Assert.Equal("35", Label(3, 1));
		Assert.Equal("45", Label(4, 6));
		Assert.Equal("-", Label(5, 6));
	}
}
