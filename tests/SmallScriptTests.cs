/*
 * Covers background image loading, tutorial steps, special-event messages and the effect object
 * that removes itself. The Messenger listeners added in the tutorial test are removed in finally,
 * so later tests do not hear them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SmallScriptTests : SceneTest
{
	[Fact]
	public void BackgroundLoadsImageBytesFirstThenTheSprite()
	{
		// Enabling the background is expected to build a 4 by 2 texture from these bytes before
		// any sprite of that name is used.
		WriteResource("TestBackground.bytes", Png(4, 2));
		BGScript bg = Make<BGScript>("BG", false);
		SpriteRenderer renderer = bg.gameObject.AddComponent<SpriteRenderer>();
		bg.bgName = "TestBackground";
		bg.gameObject.SetActive(true);
		Assert.Equal(4, renderer.sprite.texture.width);
		Assert.Equal(2, renderer.sprite.texture.height);

		renderer.sprite = Resources.Load<Sprite>("Story3Thumb");
		// copyName takes the name of the current sprite, and loadBG loads the sprite of that name
		// back into the renderer.
		bg.copyName();
		Assert.Equal("Story3Thumb", bg.bgName);
		renderer.sprite = null;
		bg.loadBG();
		Assert.Equal("Story3Thumb", renderer.sprite.name);

		// An empty name keeps the sprite on enable.
		bg.gameObject.SetActive(false);
		bg.bgName = string.Empty;
		bg.gameObject.SetActive(true);
		Assert.Equal("Story3Thumb", renderer.sprite.name);
	}

	[Fact]
	public void TutorialStepsAndSpecialScenesAnnounce()
	{
		var heard = new List<string>();
		System.Action<string> listen = heard.Add;
		Messenger.AddListener(MessengerConstants.TUTORIAL_FINISHED, listen);
		Messenger.AddListener(MessengerConstants.DISPATCH_SPECIAL, listen);
		try
		{
			TutorialScript tutorial = Make<TutorialScript>("Tutorial");
			tutorial.tutorialPanel = tutorial.gameObject;
			// Only part 0 starts active. Each step hides its own part and shows the next, and no
			// message is sent until the last step.
			GameObject[] parts = { tutorial.part0 = Make("0"), tutorial.part1 = Make("1", false), tutorial.part2 = Make("2", false), tutorial.part3 = Make("3", false), tutorial.part4 = Make("4", false) };
			RALVENIXBackButtonHelper.isTutorialOn = true;
			for (int step = 0; step < 4; step++)
			{
				tutorial.showTutorial(step);
				Assert.False(parts[step].activeSelf);
				Assert.True(parts[step + 1].activeSelf);
			}
			Assert.Empty(heard);
			// Step 4 ends the tutorial: the panel hides, the tutorial flag clears and "done" is
			// sent.
			tutorial.showTutorial(4);
			Assert.False(tutorial.gameObject.activeSelf || RALVENIXBackButtonHelper.isTutorialOn);

			SpecialDispatchScript special = Make<SpecialDispatchScript>("Special");
			special.dispatchHoliEvent();
			special.dispatchSunglassesevent("on");
			// "maybe" sends nothing, so only the on and off calls appear after Holi.
			special.dispatchSunglassesevent("maybe");
			special.dispatchSunglassesevent("off");
			Assert.Equal(new[] { "done", "Holi", "SunglassesOn", "SunglassesOff" }, heard);
		}
		finally
		{
			Messenger.RemoveListener(MessengerConstants.TUTORIAL_FINISHED, listen);
			Messenger.RemoveListener(MessengerConstants.DISPATCH_SPECIAL, listen);
		}
	}

	[Fact]
	public void EffectObjectRemovesItself()
	{
		AnimDestroyer effect = Make<AnimDestroyer>("HeartPoof");
		GameObject spark = Make("Spark", true, effect.gameObject);
		effect.DestroyObject();
		// Destroying the effect also removes its child, checked through Unity's null comparison on
		// the destroyed objects.
		Assert.True(effect.gameObject == null && spark == null);
		Assert.Null(GameObject.Find("HeartPoof"));
	}
}
