using System;
using System.IO;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts share static state, so every test starts from a cleared scene and clean state.
public abstract class SceneTest
{
	static readonly bool askAtStart = GameConstants.isShowingLocationPermission;

	protected SceneTest() { Reset(); }

	protected static void Reset()
	{
		EngineLoop.Clear();
		PlayerPrefs.DeleteAll();
		GameConstants.currentStoryNumber = 0;
		GameConstants.currentChapterNumber = 0;
		GameConstants.SelectedCharacter = 0;
		GameConstants.PlayerName = string.Empty;
		GameConstants.currentLanguage = "English";
		GameConstants.isPNSURLOpened = false;
		GameConstants.isStoryOrderFetched = false;
		GameConstants.isShowingLocationPermission = askAtStart;
		GameConstants.askLocationPermission = false;
		GameConstants.isInterstitialLoaded = false;
		GameConstants.InterstitialTimer = 60;
		RALVENIXBackButtonHelper.isPauseOn = false;
		RALVENIXBackButtonHelper.ispopupOn = false;
		RALVENIXBackButtonHelper.isTutorialOn = false;
		RALVENIXPermissionHelper.HasAskedForPermission = false;
		InGameDressScript.isDressScreenOn = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.openedURLs.Clear();
		EtceteraAndroid.grantedPermissions.Clear();
		EtceteraAndroid.rationalePermissions.Clear();
		EtceteraAndroid.permissionRequests.Clear();
		IAP.catalogue.Clear();
		AdNetwork.requests.Clear();
		PlayGameServices.unlockedAchievements.Clear();
	}

	// A new object, under parent when given. An inactive object wakes when the test activates
	// it, after setting the fields as a scene would.
	protected static GameObject Make(string name, bool active = true, GameObject parent = null)
	{
		var g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent.transform, false);
		g.SetActive(active);
		return g;
	}

	protected static T Make<T>(string name = "Object", bool active = true, GameObject parent = null) where T : Component
	{
		return Make(name, active, parent).AddComponent<T>();
	}

	// Sets a serialized field that a scene would set.
	protected static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	protected static string Capture(Action action)
	{
		TextWriter old = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	// PNG bytes whose header gives the size.
	protected static byte[] Png(int width, int height)
	{
		var png = new byte[24];
		new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }.CopyTo(png, 0);
		png[19] = (byte)width;
		png[23] = (byte)height;
		return png;
	}

	protected static void WriteResource(string file, byte[] bytes)
	{
		File.WriteAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", file), bytes);
	}
}
