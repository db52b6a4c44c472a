// Stand-in for the Fungus storytelling plug-in: flowchart variables, blocks that run their
// commands in order, say dialogs, custom tags and the manager. Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
	public class Flowchart : MonoBehaviour
	{
		readonly Dictionary<string, object> variables = new Dictionary<string, object>();

		public void SetIntegerVariable(string key, int value) { variables[key] = value; }

		public int GetIntegerVariable(string key)
		{
			object value;
			return variables.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public void SetBooleanVariable(string key, bool value) { variables[key] = value; }

		public bool GetBooleanVariable(string key)
		{
			object value;
			return variables.TryGetValue(key, out value) && value is bool && (bool)value;
		}

		public string GetName() { return name; }

		// Puts each variable's value in place of {$Name}.
		public string SubstituteVariables(string text)
		{
			foreach (KeyValuePair<string, object> variable in variables)
				text = text.Replace("{$" + variable.Key + "}", variable.Value.ToString());
			return text;
		}
	}

	// A sequence of commands on the flowchart's object. The running command moves the block on by
	// setting JumpToCommandIndex (Continue does); the block ends after the last command.
	public class Block : MonoBehaviour
	{
		public List<Command> commandList = new List<Command>();
		bool executing;

		public int JumpToCommandIndex { get; set; } = -1;

		public Command ActiveCommand { get; private set; }

		public bool IsExecuting() { return executing; }

		public bool Execute()
		{
			if (executing)
				return false;
			executing = true;
			for (int i = 0; i < commandList.Count; i++)
			{
				commandList[i].ParentBlock = this;
				commandList[i].CommandIndex = i;
			}
			StartCoroutine(Run());
			return true;
		}

		IEnumerator Run()
		{
			JumpToCommandIndex = 0;
			while (JumpToCommandIndex >= 0 && JumpToCommandIndex < commandList.Count)
			{
				ActiveCommand = commandList[JumpToCommandIndex];
				JumpToCommandIndex = -1;
				ActiveCommand.OnEnter();
				while (JumpToCommandIndex == -1)
					yield return null;
			}
			ActiveCommand = null;
			JumpToCommandIndex = -1;
			executing = false;
		}
	}

	// A command waits in its block until it calls Continue or the block is moved on from outside.
	public class Command : MonoBehaviour
	{
		public int itemId;

		public int CommandIndex { get; set; }

		public Block ParentBlock { get; set; }

		public void Continue()
		{
			if (ParentBlock != null)
				ParentBlock.JumpToCommandIndex = CommandIndex + 1;
		}

		public Flowchart GetFlowchart() { return GetComponent<Flowchart>(); }

		public string GetFlowchartLocalizationId() { return GetFlowchart().GetName(); }

		public virtual void OnEnter() { }

		public virtual string GetSummary() { return string.Empty; }

		public virtual Color GetButtonColor() { return Color.white; }

		public virtual void OnReset() { }

		public virtual void OnStopExecuting() { }
	}

	public interface ILocalizable
	{
		string GetStandardText();
		void SetStandardText(string standardText);
		string GetDescription();
		string GetStringId();
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CommandInfoAttribute : Attribute
	{
		public CommandInfoAttribute(string category, string commandName, string helpText) { }
	}

	public class Character : MonoBehaviour
	{
		public string NameText = string.Empty;
		public SayDialog SetSayDialog;
	}

	// Shows a line at once, with the speaker's name, then calls back.
	public class SayDialog : MonoBehaviour
	{
		public static SayDialog ActiveSayDialog;
		public string NameText = string.Empty;
		public string StoryText = string.Empty;
		public Sprite CharacterImage;

		// The active dialog, else one in the scene, else null.
		public static SayDialog GetSayDialog()
		{
			if (ActiveSayDialog == null)
			{
				SayDialog[] found = FindObjectsOfType<SayDialog>();
				ActiveSayDialog = found.Length > 0 ? found[0] : null;
			}
			return ActiveSayDialog;
		}

		public void SetActive(bool state) { gameObject.SetActive(state); }

		public void SetCharacter(Character character) { NameText = character != null ? character.NameText : string.Empty; }

		public void SetCharacterImage(Sprite image) { CharacterImage = image; }

		public void Say(string text, bool clearPrevious, bool waitForInput, bool fadeWhenDone, bool stopVoiceover, AudioClip voiceOverClip, Action onComplete)
		{
			StoryText = clearPrevious ? text : StoryText + text;
			if (onComplete != null)
				onComplete();
		}

		// The line is written at once, so there is nothing left to stop.
		public void Stop() { }
	}

	// A tag is active while its component is enabled.
	public class CustomTag : MonoBehaviour
	{
		public static List<CustomTag> activeCustomTags = new List<CustomTag>();
		public string TagStartSymbol = string.Empty;
		public string TagEndSymbol = string.Empty;
		public string ReplaceTagStartWith = string.Empty;
		public string ReplaceTagEndWith = string.Empty;

		void OnEnable() { activeCustomTags.Add(this); }

		void OnDisable() { activeCustomTags.Remove(this); }
	}

	public struct AnimatorData
	{
		public Animator Value;
	}

	public struct StringData
	{
		public string Value;
	}

	// Made on first use, with its CameraManager beside it.
	public class FungusManager : MonoBehaviour
	{
		static FungusManager instance;

		public static FungusManager Instance
		{
			get
			{
				if (instance == null)
				{
					var manager = new GameObject("FungusManager");
					DontDestroyOnLoad(manager);
					manager.AddComponent<CameraManager>();
					instance = manager.AddComponent<FungusManager>();
				}
				return instance;
			}
		}
	}

	public class CameraManager : MonoBehaviour { }
}
