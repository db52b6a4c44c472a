/*
 * Runs a Fungus block of SayAnimation commands against test dialogs and an animator. It checks the
 * shown text, the speaker name, the animations played, flipping, the choice of dialog and the
 * editor summaries. Build sets up the flowchart with a Score variable of 7, a heroine with a child
 * Animator, and a bold custom tag. Line appends one command to the block, so commands run in the
 * order they were added.
 */
using Fungus;
using UnityEngine;
using Xunit;

public class SayAnimationTests : SceneTest
{
	Flowchart flowchart;
	Block block;
	Character heroine;
	Animator body;

	/// <summary>
	/// Both animation types are fixed, so each line is expected to play MouthHappiness and then
	/// FearWorry2 on the heroine's body.
	/// </summary>
	SayAnimation Line(string text)
	{
		var line = flowchart.gameObject.AddComponent<SayAnimation>();
		line.character = heroine;
		line.storyText = text;
		line.primaryAnimation = SayAnimation.PrimaryAnimTypes.MouthHappiness;
		line.secondaryAnimation = SayAnimation.SecondaryAnimTypes.FearWorry;
		block.commandList.Add(line);
		return line;
	}

	void Build()
	{
		flowchart = Make<Flowchart>("Chapter1");
		block = flowchart.gameObject.AddComponent<Block>();
		flowchart.SetIntegerVariable("Score", 7);
		heroine = Make<Character>("Heroine");
		heroine.NameText = "Jane";
		body = Make<Animator>("Body", true, heroine.gameObject);
		CustomTag bold = Make<CustomTag>("Bold");
		bold.TagStartSymbol = "{b}";
		bold.TagEndSymbol = "{/b}";
		bold.ReplaceTagStartWith = "<b>";
		bold.ReplaceTagEndWith = "</b>";
	}

	[Fact]
	public void LineIsShownAnimatedAndTheBlockMovesOn()
	{
		Build();
		SayDialog dialog = Make<SayDialog>("SayDialog");
		// Tag replacement and variable substitution both apply, so "{b}Hi{/b} {$Score}" becomes
		// "<b>Hi</b> 7". isFlipped sets the heroine's x scale to -1.
		Set(Line("{b}Hi{/b} {$Score}"), "isFlipped", true);
		block.Execute();
		Assert.Equal("<b>Hi</b> 7", dialog.StoryText);
		Assert.Equal("Jane", dialog.NameText);
		Assert.Equal(new[] { "MouthHappiness", "FearWorry2" }, body.played);
		Assert.Equal(-1f, heroine.transform.localScale.x);
		Assert.False(block.IsExecuting());
	}

	[Fact]
	public void ShowCountGateDialogChoiceAndEditorTexts()
	{
		Build();
		SayDialog own = Make<SayDialog>("Own"), chosen = Make<SayDialog>("Chosen");
		heroine.SetSayDialog = own;
		SayAnimation first = Line("Hi");
		SayAnimation again = Line(" again");
		// The extending line appends to the text before it. With showAlways off it is expected to
		// show only on the first run, so the second Execute leaves "Hi".
		Set(again, "extendPrevious", true);
		Set(again, "showAlways", false);
		block.Execute();
		Assert.Equal("Hi again", own.StoryText);
		block.Execute();
		Assert.Equal("Hi", own.StoryText);
		// After OnReset, with the first line sent to the chosen dialog, the expected result is
		// "Hi" on the chosen dialog and "Hi again" on the heroine's own dialog.
		again.OnReset();
		Set(first, "setSayDialog", chosen);
		block.Execute();
		Assert.Equal("Hi", chosen.StoryText);
		Assert.Equal("Hi again", own.StoryText);

		// With no dialog anywhere the block still ends.
		Reset();
		Build();
		Line("Nobody hears this");
		block.Execute();
		Assert.False(block.IsExecuting());

		first = Line("Hello");
		// The summary combines the name, the animation pair and the quoted text. It falls back to
		// the object name when NameText is empty and gains an EXTEND prefix when the line extends.
		// The string id joins SAY, the flowchart name and itemId 12.
		first.itemId = 12;
		Assert.Equal("Jane: MouthHappiness-FearWorry \"Hello\"", first.GetSummary());
		heroine.NameText = string.Empty;
		Assert.StartsWith("Heroine: ", first.GetSummary());
		Set(first, "extendPrevious", true);
		Assert.StartsWith("EXTEND: ", first.GetSummary());
		Assert.Equal(184f / 255f, first.GetButtonColor().r);
		Assert.Equal("SAY.Chapter1.12.", first.GetStringId());
	}
}
