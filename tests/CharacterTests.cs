/*
 * Builds a character-selection scene from made objects, then drives CharacterSelectionScript
 * through its public methods, typed input and engine frames, asserting the animations, scales,
 * button states, panel timing and saved name it produces. One test follows a story heroine from
 * showing through selecting to naming. The other covers the Hindi path, where the name is read
 * from toggle labels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CharacterTests : SceneTest
{
	CharacterSelectionScript picker;
	Animator[] animators;
	GameObject[] girls, selected, namePanel = new GameObject[1];

	/// <summary>
	/// Wires a LevelSelectionScript with a name panel and a picker with four story objects, twelve
	/// animated girls with matching selected objects, two buttons and an input field. The picker is
	/// set active only once every field is assigned, then one frame runs.
	/// </summary>
	void Build(int story)
	{
		GameConstants.currentStoryNumber = story;
		LevelSelectionScript level = Make<LevelSelectionScript>("LevelSelection");
		level.characterNamePanel = namePanel[0] = Make("NamePanel", false);
		picker = Make<CharacterSelectionScript>("Picker", false);
		picker.storyCharactersObject = Enumerable.Range(1, 4).Select(i => Make("Story" + i, false)).ToArray();
		picker.allCharactersAnimatorsArray = animators = Enumerable.Range(0, 12).Select(i => Make<Animator>("Girl" + i)).ToArray();
		picker.allGirlsArray = girls = animators.Select(a => a.gameObject).ToArray();
		picker.selectedGirlArray = selected = Enumerable.Range(0, 12).Select(i => Make("Selected" + i, false)).ToArray();
		picker.selectButton = Make<Button>("Select");
		picker.characterNameSubmitButton = Make<Button>("Submit");
		picker.inputName = Make<InputField>("Name");
		picker.gameObject.SetActive(true);
		EngineLoop.Frame();
	}

	[Fact]
	public void HeroineIsPickedSelectedAndNamed()
	{
		Build(2);
		Assert.True(picker.storyCharactersObject[1].activeSelf);
		// With story 2, the second story object shows, the girl at index 3 idles, and both buttons
		// start disabled.
		Assert.Equal("Idle1", animators[3].played.Last());
		Assert.False(picker.selectButton.interactable);
		Assert.False(picker.characterNameSubmitButton.interactable);

		// Avatar 2 maps to girl index 4 here: she greets and is scaled to 1.2 while her neighbour
		// stays at 1.
		picker.showAvatar(2);
		Assert.True(picker.selectButton.interactable);
		Assert.Equal("Greeting", animators[4].played.Last());
		Assert.Equal(1.2f, girls[4].transform.localScale.x);
		Assert.Equal(1f, girls[5].transform.localScale.x);
		Assert.Equal(2, GameConstants.SelectedCharacter);

		picker.avatarSelected(2);
		// After selection, girls 3 to 5 play Disagree, Victorious and Sadness. The name panel is
		// expected to appear between 2.9 and 3.1 seconds of engine time.
		Assert.Equal(new[] { "Disagree", "Victorious", "Sadness" }, animators.Skip(3).Take(3).Select(a => a.played.Last()));
		EngineLoop.Run(2.9);
		Assert.False(namePanel[0].activeSelf);
		EngineLoop.Run(0.2);
		Assert.True(namePanel[0].activeSelf);
		Assert.Equal(new[] { false, true, false }, selected.Skip(3).Take(3).Select(g => g.activeSelf));
		Assert.Equal("Idle1", animators[4].played.Last());

		// Whitespace alone keeps submit disabled; mixed-case text enables it and is saved
		// title-cased as Jane Doe.
		picker.inputName.text = "  ";
		EngineLoop.Frame();
		Assert.False(picker.characterNameSubmitButton.interactable);
		picker.inputName.text = "jANE doe";
		EngineLoop.Frame();
		Assert.True(picker.characterNameSubmitButton.interactable);

		// Saving is expected to store the name, set the name flag and load the story's first
		// chapter scene.
		picker.saveCharacterName();
		Assert.Equal("Jane Doe", GameConstants.PlayerName);
		Assert.True(GameConstants.isStoryNameGiven);
		Assert.Equal("Story2Chapter1", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void HindiNameComesFromTheToggles()
	{
		Build(1);
		// With Hindi, the name comes from the Text child of whichever toggle is on. Labelled
		// toggles enable submit without any typing.
		GameConstants.currentLanguage = "Hindi";
		Toggle[] toggles = Enumerable.Range(1, 3).Select(i => Make<Toggle>("NameToggle" + i)).ToArray();
		for (int i = 0; i < 3; i++)
			Make<Text>("Label", true, toggles[i].gameObject).text = "Name " + (i + 1);
		EngineLoop.Frame();
		Assert.True(picker.characterNameSubmitButton.interactable);

		toggles[2].isOn = true;
		picker.saveCharacterName();
		Assert.Equal("Name 3", GameConstants.PlayerName);

		// currentLanguage stays Hindi from the first half. With no toggle on and only the first
		// one labelled, that first label is saved.
		Build(1);
		toggles = Enumerable.Range(1, 3).Select(i => Make<Toggle>("NameToggle" + i)).ToArray();
		Make<Text>("Label", true, toggles[0].gameObject).text = "Name 1";
		picker.saveCharacterName();
		Assert.Equal("Name 1", GameConstants.PlayerName);
	}
}
