/*
 * A Fungus flowchart command that shows a line of story text in a Say dialog and plays two
 * Animator states on the speaking character at the same time. OnEnter picks the active dialog,
 * rewrites custom tags in the text, and substitutes flowchart variables. It then starts writing
 * and moves the flowchart on through Continue once writing finishes. Two inspector enum choices,
 * one for the mouth and one for the rest of the body, are each turned into an Animator state name.
 * Both states are restarted on the Animator found under the character's game object. An execution
 * counter that persists across runs limits how often the text appears, and OnReset clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Fungus;

/// <summary>
/// Writes a message of text in a dialog box with animation.
/// </summary>
[CommandInfo("RALVENIX", 
             "Dialogue Animation", 
             "Writes text in a dialog box and sets an animation.")]
[AddComponentMenu("")]
public class SayAnimation : Command, ILocalizable
{
	[Tooltip("Character that is speaking")]
	[SerializeField] public Character character;

	[Tooltip("Portrait that represents speaking character")]
	[SerializeField] protected Sprite portrait;

	[Tooltip("Voiceover audio to play when writing the text")]
	[SerializeField] protected AudioClip voiceOverClip;

	[Tooltip("Type this text in the previous dialog box.")]
	[SerializeField] protected bool extendPrevious;

	[Tooltip("Sets the active Say dialog with a reference to a Say Dialog object in the scene. All story text will now display using this Say Dialog.")]
	[SerializeField] protected SayDialog setSayDialog;

	/// <summary>
	/// Counts how many times OnEnter got past the show limit; OnEnter compares it with showCount
	/// when showAlways is false, and only OnReset sets it back to zero.
	/// </summary>
	protected int executionCount;

	//Fields of the animator object
	private AnimatorData _animator;
	/// <summary>
	/// Holds the state name chosen by GetPrimaryAnimFunction so that OnEnter can pass it to
	/// Animator.Play.
	/// </summary>
	private StringData _parameterNamePrimary;
	/// <summary>
	/// Holds the state name chosen by GetSecondaryAnimFunction; if no branch matches, it keeps the
	/// value from the previous call.
	/// </summary>
	private StringData _parameterNameSecondary;

	[Tooltip ("Flip character.")]
	[SerializeField] protected bool isFlipped;

	[TextArea(5,10)]
	[SerializeField] public string storyText = string.Empty;

	[Tooltip("Notes about this story text for other authors, localization, etc.")]
	[SerializeField] protected string description = string.Empty;

	[Tooltip("Always show this Say text when the command is executed multiple times")]
	[SerializeField] protected bool showAlways = true;

	[Tooltip("Number of times to show this Say text when the command is executed multiple times")]
	[SerializeField] protected int showCount = 1;

	[Tooltip ("Fade out the dialog box when writing has finished and not waiting for input.")]
	[SerializeField] protected bool fadeWhenDone = true;

	[Tooltip ("Wait for player to click before continuing.")]
	[SerializeField] protected bool waitForClick = true;

	[Tooltip ("Stop playing voiceover when text finishes writing.")]
	[SerializeField] protected bool stopVoiceover = true;

	[Tooltip ("The shape of the easing curve applied to the animation")]
	[SerializeField] public PrimaryAnimTypes primaryAnimation = PrimaryAnimTypes.MouthSpeaking;

	[Tooltip ("The shape of the easing curve applied to the animation")]
	[SerializeField] public SecondaryAnimTypes secondaryAnimation = SecondaryAnimTypes.Idle1;

	/// <summary>
	/// Mouth animations; GetPrimaryAnimFunction maps each member to an Animator state of the same
	/// name.
	/// </summary>
	public enum PrimaryAnimTypes
	{
		MouthAnger,
		MouthBored,
		MouthDisgust,
		MouthHappiness,
		MouthNone,
		MouthSpeaking,
		MouthSpeakingShort,
		MouthExtraShortSpeaking
	}

	/// <summary>
	/// Whole-character animations; GetSecondaryAnimFunction maps these to Animator state names,
	/// which for several members differ from the member name.
	/// </summary>
	public enum SecondaryAnimTypes
	{
		Anger,
		Arrogance,
		Blushing,
		Bored,
		Confusion,
		Disagree,
		Disgust,
		Embarrassment,
		EyeWink,
		FearWorry,
		Greeting,
		Happiness,
		Idle1,
		Idle2,
		Irritated,
		Laughter,
		Listening,
		Mischief,
		Questioning,
		RaisedEyebrow,
		Sadness,
		Smiling,
		Surprise,
		Talking,
		Victorious,
		Walking,
		PhoneTalking,
		Surprise2,
		Fainting,
		Dancing,
		GiveSomething,
		TakeSomething,
		GiveKiss,
		TakeKiss,
		GiveCoffee,
		GiveHD,
		GiveChips,
		TakeCoffee,
		TakeHD,
		TakeChips,
		MotherQuestioning,
		MotherSadness,
		MotherWorry,
		PastVictorious,
		PastSurprised,
		PastSmiling,
		PastEyeWink,
		PresentSurprise,
		PresentListening,
		PresentEyeWink,
		PresentDisgust,
		PresentDisagree,
		FearWorryMouth
	}

	/// <summary>
	/// Exposes only the mouth choice; the secondary choice has no matching property.
	/// </summary>
	public virtual PrimaryAnimTypes PrimaryAnimation
	{
		get { return primaryAnimation; }
	}

	/// <summary>
	/// Translates secondaryAnimation into the Animator state name stored in
	/// _parameterNameSecondary. Most members map to an identical string, but FearWorry, the Give
	/// and Take item variants, the Mother, Past and Present members map to other names, so a new
	/// state name must be checked against the Animator controller rather than the enum. A member
	/// added to the enum without a branch here leaves the previous name in place.
	/// </summary>
	private void GetSecondaryAnimFunction()
	{
		if(secondaryAnimation == SecondaryAnimTypes.Anger)
		{
			_parameterNameSecondary.Value = "Anger";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Arrogance)
		{
			_parameterNameSecondary.Value = "Arrogance";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Blushing)
		{
			_parameterNameSecondary.Value = "Blushing";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Bored)
		{
			_parameterNameSecondary.Value = "Bored";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Confusion)
		{
			_parameterNameSecondary.Value = "Confusion";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Disagree)
		{
			_parameterNameSecondary.Value = "Disagree";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Disgust)
		{
			_parameterNameSecondary.Value = "Disgust";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Embarrassment)
		{
			_parameterNameSecondary.Value = "Embarrassment";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.EyeWink)
		{
			_parameterNameSecondary.Value = "EyeWink";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.FearWorry)
		{
			_parameterNameSecondary.Value = "FearWorry2";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Greeting)
		{
			_parameterNameSecondary.Value = "Greeting";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Happiness)
		{
			_parameterNameSecondary.Value = "Happiness";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Idle1)
		{
			_parameterNameSecondary.Value = "Idle1";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Idle2)
		{
			_parameterNameSecondary.Value = "Idle2";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Irritated)
		{
			_parameterNameSecondary.Value = "Irritated";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Laughter)
		{
			_parameterNameSecondary.Value = "Laughter";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Listening)
		{
			_parameterNameSecondary.Value = "Listening";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Mischief)
		{
			_parameterNameSecondary.Value = "Mischief";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Questioning)
		{
			_parameterNameSecondary.Value = "Questioning";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.RaisedEyebrow)
		{
			_parameterNameSecondary.Value = "RaisedEyebrow";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Sadness)
		{
			_parameterNameSecondary.Value = "Sadness";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Smiling)
		{
			_parameterNameSecondary.Value = "Smiling";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Surprise)
		{
			_parameterNameSecondary.Value = "Surprise";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Talking)
		{
			_parameterNameSecondary.Value = "Talking";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Victorious)
		{
			_parameterNameSecondary.Value = "Victorious";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Walking)
		{
			_parameterNameSecondary.Value = "Walking";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PhoneTalking)
		{
			_parameterNameSecondary.Value = "PhoneTalking";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Fainting)
		{
			_parameterNameSecondary.Value = "Fainting";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Dancing)
		{
			_parameterNameSecondary.Value = "Dancing";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.Surprise2)
		{
			_parameterNameSecondary.Value = "Surprise2";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.GiveSomething)
		{
			_parameterNameSecondary.Value = "GiveSomething";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.GiveChips)
		{
			_parameterNameSecondary.Value = "GiveSomethingChips";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.GiveCoffee)
		{
			_parameterNameSecondary.Value = "GiveSomethingCoffee";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.GiveHD)
		{
			_parameterNameSecondary.Value = "GiveSomethingHD";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.TakeSomething)
		{
			_parameterNameSecondary.Value = "TakeSomething";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.TakeChips)
		{
			_parameterNameSecondary.Value = "TakeSomethingChips";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.TakeCoffee)
		{
			_parameterNameSecondary.Value = "TakeSomethingCoffee";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.TakeHD)
		{
			_parameterNameSecondary.Value = "TakeSomethingHD";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.GiveKiss)
		{
			_parameterNameSecondary.Value = "GiveKiss";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.TakeKiss)
		{
			_parameterNameSecondary.Value = "TakeKiss";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.MotherQuestioning)
		{
			_parameterNameSecondary.Value = "FemaleQuestioningJaneDoe";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.MotherSadness)
		{
			_parameterNameSecondary.Value = "FemaleSadnessJaneDoe";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.MotherWorry)
		{
			_parameterNameSecondary.Value = "FemaleFearJaneDoe";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PastEyeWink)
		{
			_parameterNameSecondary.Value = "MaleEyeWinkJohnRoe_PAST";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PastSmiling)
		{
			_parameterNameSecondary.Value = "MaleSmilingJohnRoe_PAST";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PastSurprised)
		{
			_parameterNameSecondary.Value = "MaleSurprised John Roe_PAST";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PastVictorious)
		{
			_parameterNameSecondary.Value = "MaleVictoriousJohnRoe_PAST";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PresentDisagree)
		{
			_parameterNameSecondary.Value = "MaleDisagreeJohnRoe";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PresentDisgust)
		{
			_parameterNameSecondary.Value = "MaleDisgustJohnRoe";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PresentEyeWink)
		{
			_parameterNameSecondary.Value = "MaleEyeWinkJohnRoe";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PresentListening)
		{
			_parameterNameSecondary.Value = "MaleListeningJohnRoe";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.PresentSurprise)
		{
			_parameterNameSecondary.Value = "MaleSurprised John Roe";

		}
		else if(secondaryAnimation == SecondaryAnimTypes.FearWorryMouth)
		{
			_parameterNameSecondary.Value = "FearWorryMouth";

		}
		
	}


	/// <summary>
	/// Translates primaryAnimation into the Animator state name stored in _parameterNamePrimary;
	/// every current member maps to its own name.
	/// </summary>
	private void GetPrimaryAnimFunction()
	{
		if (primaryAnimation == PrimaryAnimTypes.MouthAnger) 
		{
			_parameterNamePrimary.Value = "MouthAnger";
		} 
		else if(primaryAnimation == PrimaryAnimTypes.MouthBored)
		{
			_parameterNamePrimary.Value = "MouthBored";

		}
		else if(primaryAnimation == PrimaryAnimTypes.MouthDisgust)
		{
			_parameterNamePrimary.Value = "MouthDisgust";

		}
		else if(primaryAnimation == PrimaryAnimTypes.MouthHappiness)
		{
			_parameterNamePrimary.Value = "MouthHappiness";

		}
		else if(primaryAnimation == PrimaryAnimTypes.MouthNone)
		{
			_parameterNamePrimary.Value = "MouthNone";

		}
		else if(primaryAnimation == PrimaryAnimTypes.MouthSpeaking)
		{
			_parameterNamePrimary.Value = "MouthSpeaking";

		}
		else if(primaryAnimation == PrimaryAnimTypes.MouthSpeakingShort)
		{
			_parameterNamePrimary.Value = "MouthSpeakingShort";

		}
		else if(primaryAnimation == PrimaryAnimTypes.MouthExtraShortSpeaking)
		{
			_parameterNamePrimary.Value = "MouthExtraShortSpeaking";

		}
	}

	#region Public members

	/// <summary>
	/// Read-only access to the speaking character for other Fungus code.
	/// </summary>
	public virtual Character _Character
	{ 
		get { return character; }
	}

	/// <summary>
	/// The portrait can be replaced from outside; OnEnter shows whatever sprite is set at that
	/// moment.
	/// </summary>
	public virtual Sprite Portrait
	{ 
		get { return portrait; }
		set { portrait = value; }
	}

	public virtual bool ExtendPrevious
	{
		get { return extendPrevious; }
	}

	/// <summary>
	/// Runs the command: it checks the show limit, chooses and prepares the dialog, and rewrites
	/// and writes the text. It then starts both animations. Writing runs asynchronously, and the
	/// flowchart advances only when the dialog invokes the completion callback.
	/// </summary>
	public override void OnEnter()
	{

		// With showAlways false and showCount 1, the first run shows the text and raises
		// executionCount to 1; every later run skips straight to Continue until OnReset.
		if (!showAlways && executionCount >= showCount)
		{
			Continue();
			return;
		}

		executionCount++;

		// The character's own dialog is applied first, so a dialog set on this command replaces it
		// when both are present.
		if (character != null && 
		    character.SetSayDialog != null)
		{
			// Using a Character specific Say Dialog overrides using a SayDialog (or the SetSayDialog command)
			SayDialog.ActiveSayDialog = character.SetSayDialog;
		}

		if (setSayDialog != null)
		{
			SayDialog.ActiveSayDialog = setSayDialog;
		}

		// If no dialog can be found, the command ends at once without writing text or playing
		// animations.
		SayDialog sayDialog = SayDialog.GetSayDialog();
		if (sayDialog == null)
		{
			Continue();
			return;
		}

		var flowchart = GetFlowchart();

		sayDialog.SetActive(true);
		sayDialog.SetCharacter(character);
		// A null portrait is passed through as is; the dialog decides how to show it.
		sayDialog.SetCharacterImage(portrait);

		//Custom unity tag replacements
		string displayText = storyText;

		// Each active custom tag has its start symbol replaced, in list order, so an earlier tag's
		// replacement text can be rewritten by a later tag.
		List<CustomTag> activeCustomTags = CustomTag.activeCustomTags;
		CustomTag ct;
		for (int i = 0; i < activeCustomTags.Count; i++)
		{
			ct = activeCustomTags[i];
			displayText = displayText.Replace(ct.TagStartSymbol, ct.ReplaceTagStartWith);
			// The end symbol is replaced only when both it and its replacement are non-empty, so a
			// tag with no end symbol changes only its start.
			if (ct.TagEndSymbol != string.Empty && ct.ReplaceTagEndWith != string.Empty)
			{
				displayText = displayText.Replace(ct.TagEndSymbol, ct.ReplaceTagEndWith);
			}
		}

		// Variables are substituted after tag replacement. Passing !extendPrevious clears the
		// previous text unless this line extends it. The delegate is the only path to Continue
		// once writing starts.
		sayDialog.Say(flowchart.SubstituteVariables(displayText), !extendPrevious, waitForClick, fadeWhenDone, stopVoiceover, voiceOverClip, delegate {
			Continue();
		});

		// Looks up the first Animator on the character or its children on every run, so a swapped
		// character model is picked up. Without a character the stored Animator from earlier is
		// kept.
		if (character != null) {
			_animator.Value = character.gameObject.GetComponentInChildren<Animator> ();
		}

		// Negates the current x scale rather than setting a fixed sign, so each flipped run
		// mirrors the character again. For example, a scale of 1 becomes -1, and a second flipped
		// run brings it back to 1.
		if (isFlipped && character != null) {
			character.gameObject.transform.localScale = new Vector3 (-character.gameObject.transform.localScale.x, character.gameObject.transform.localScale.y, character.gameObject.transform.localScale.z);
		}

		// Animations are started only after text writing has begun, so the mouth and body motion
		// line up with the first characters.
		if (_animator.Value != null) 
		{
			GetPrimaryAnimFunction ();

			// The log line appends the current story number from GameConstants to the primary
			// state name.
			Debug.Log ("PRIMARY ANIMATION" + _parameterNamePrimary.Value + GameConstants.currentStoryNumber);

			// Layer -1 lets the Animator find the state by name in any layer, and normalized time
			// 0 restarts it from the beginning even if it is already playing.
			_animator.Value.Play (_parameterNamePrimary.Value, -1, 0f);

			GetSecondaryAnimFunction ();

			Debug.Log ("SECONDARY ANIMATION" + _parameterNameSecondary.Value);

			// The secondary state is played by the same call, so it can run alongside the mouth
			// state only if the two live on different layers.
			_animator.Value.Play (_parameterNameSecondary.Value, -1, 0f);


		}


	}

	/// <summary>
	/// Builds the flowchart editor's one-line label. For a character whose name text is empty and
	/// whose object is called Hero, the label is Hero: MouthSpeaking-Idle1 "text".
	/// </summary>
	public override string GetSummary()
	{
		string namePrefix = string.Empty;
		if (character != null)
		{
			namePrefix = character.NameText + ": ";
			// An empty display name falls back to the Unity object name, so the label never starts
			// with a bare colon.
			if (character.NameText == string.Empty)
			{
				namePrefix = character.name + ": ";
			}
		}

		// Extending replaces any character prefix, since the text continues the previous speaker's
		// box.
		if (extendPrevious)
		{
			namePrefix = "EXTEND: ";
		}
			
		return namePrefix + primaryAnimation.ToString() + "-" + secondaryAnimation.ToString() + " \"" + storyText + "\"";
	}

	/// <summary>
	/// Fixed button tint for this command in the flowchart editor.
	/// </summary>
	public override Color GetButtonColor()
	{
		return new Color32(184, 210, 235, 255);
	}

	/// <summary>
	/// Clearing the counter lets a command limited by showCount display its text again.
	/// </summary>
	public override void OnReset()
	{
		executionCount = 0;
	}

	/// <summary>
	/// Halts writing on whichever dialog is currently active, which may not be the one this command
	/// used if another command changed it since.
	/// </summary>
	public override void OnStopExecuting()
	{
		SayDialog sayDialog = SayDialog.GetSayDialog();
		if (sayDialog == null)
		{
			return;
		}

		sayDialog.Stop();
	}

	#endregion

	#region ILocalizable implementation

	/// <summary>
	/// The localization system reads and writes storyText directly through these two methods.
	/// </summary>
	public virtual string GetStandardText()
	{
		return storyText;
	}

	public virtual void SetStandardText(string standardText)
	{
		storyText = standardText;
	}

	public virtual string GetDescription()
	{
		return description;
	}

	/// <summary>
	/// The id ends with a trailing dot after the command's itemId, so two commands in one flowchart
	/// get distinct ids as long as their itemIds differ.
	/// </summary>
	public virtual string GetStringId()
	{
		// String id for Say commands is SAY.<Localization Id>.<Command id>.
		string stringId = "SAY." + GetFlowchartLocalizationId() + "." + itemId + ".";

		return stringId;
	}

	#endregion
}
