/*
 * Sets up a local run of the game's opening. The remote settings come from a file beside the
 * program, and the screen is fixed at 1080 by 1920 pixels before any object is created. Frames
 * then run in three stretches: before the menu is switched on, after it, and after the click on
 * the first button. Quit at the end sends OnApplicationQuit and writes PlayerPrefs to disk.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays Unity's part for the game's first scene: builds it from GameObjects with the game's
// components, runs the engine, prints the story menu and taps the first story.
public static class Program
{
	public static void Main()
	{
		GameConstants.dynamicDataLink = "file://" + Path.Combine(AppContext.BaseDirectory, "dynamic_data.json");
		// DateString holds a DateTime in its ToBinary form, written as a decimal string; with no
		// such key the line prints never.
		Console.WriteLine("Last play saved: " + (PlayerPrefs.HasKey("DateString") ? DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("DateString"))).ToString("yyyy-MM-dd HH:mm:ss") : "never"));
		// GetInt gives 0 for a missing key, so a first run prints False.
		Console.WriteLine("Starting coins already granted: " + (PlayerPrefs.GetInt("isFirstTimeCoins") == 1));
		DisplayMetricsAndroid.WidthPixels = 1080;
		DisplayMetricsAndroid.HeightPixels = 1920;
		DisplayMetricsAndroid.XDPI = DisplayMetricsAndroid.YDPI = 420;

		new GameObject("Main Camera").AddComponent<Camera>().aspect = 16f / 9f;
		new GameObject("DateMaster").AddComponent<DateMaster>();
		new GameObject("DeviceSize").AddComponent<DeviceSize>();
		new GameObject("Dynamic").AddComponent<RALVENIXDynamic>();
		new GameObject("IAP").AddComponent<G2WIAPHelper>();
		new GameObject("PNS").AddComponent<G2WPNSAndroid>();
		new GameObject("SceneManager").AddComponent<SceneManagerScript>();
		var permissions = new GameObject("Permissions");
		// The object stays inactive while the component is added and its popup assigned, so Awake
		// and OnEnable run only on reactivation, with permissionPopup already set.
		permissions.SetActive(false);
		var popup = new GameObject("PermissionPopup");
		popup.SetActive(false);
		permissions.AddComponent<RALVENIXPermissionHelper>().permissionPopup = popup;
		permissions.SetActive(true);

		// The story menu opens once the splash has let the remote settings load.
		var menu = new GameObject("Story Menu");
		menu.SetActive(false);
		var buttons = new DynamicChapterStatusScript[4];
		for (int slot = 1; slot <= 4; slot++)
			buttons[slot - 1] = StoryButton(menu, slot);
		// Each frame is 0.02 engine seconds, so this runs 100 frames before the menu's buttons
		// receive Awake and OnEnable.
		EngineLoop.Run(2);
		menu.SetActive(true);
		EngineLoop.Run(1);

		foreach (DynamicChapterStatusScript b in buttons)
		{
			// Children 0 and 1 are the Name and Genre texts because of the order StoryButton
			// creates them in; an active CoinStatus is printed as a locked story.
			Console.WriteLine("Story button " + b.currentButtonNumber + ": " + b.transform.GetChild(0).GetComponent<Text>().text
				+ " (" + b.transform.GetChild(1).GetComponent<Text>().text + "), played " + b.chapterTextStatus.text
				+ (b.CoinStatus.activeSelf ? ", locked: " + b.CoinTextValue.text + " coins" : ", open"));
		}
		Console.WriteLine("Coins: " + StoreConstants.totalCoins + ", moves: " + StoreConstants.totalMoves);
		Console.WriteLine("Aspect ratio: " + DeviceSize.m_curAspectRatio + ", phone: " + DeviceSize.isPhone());
		Console.WriteLine("Days since last play: " + DateMaster.instance.returnDays());

		buttons[0].GetComponent<Button>().onClick.Invoke();
		EngineLoop.Run(2);
		Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().name + " (story " + GameConstants.currentStoryNumber + ")");
		EngineLoop.Quit();
	}

	/// <summary>
	/// The fields are set while the menu is still inactive, so they are in place before its
	/// activation wakes the button's components. The creation order fixes the child indexes: Name
	/// 0, Genre 1, Chapters 2, ChapterStatus 3, CoinStatus 4.
	/// </summary>
	static DynamicChapterStatusScript StoryButton(GameObject menu, int slot)
	{
		var button = new GameObject("Story Button " + slot);
		button.transform.SetParent(menu.transform, false);
		button.AddComponent<Image>();
		button.AddComponent<Button>();
		Child(button, "Name").AddComponent<Text>();
		Child(button, "Genre").AddComponent<Text>();
		var status = button.AddComponent<DynamicChapterStatusScript>();
		status.currentButtonNumber = slot;
		status.chapterTextStatus = Child(button, "Chapters").AddComponent<Text>();
		status.ChapterStatus = Child(button, "ChapterStatus");
		status.CoinStatus = Child(button, "CoinStatus");
		status.CoinTextValue = Child(status.CoinStatus, "Coins").AddComponent<Text>();
		return status;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}
