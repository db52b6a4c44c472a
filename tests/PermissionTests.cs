/*
 * Checks when the permission popup appears, at launch and on explicit asks, and which Android
 * permissions are then requested, using recorded grants, rationales and requests. Launch builds
 * the helper inactive, hands it the popup, activates it and runs one frame, so its start-up
 * decision is made before the assertions.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class PermissionTests : SceneTest
{
	const string Location = "android.permission.ACCESS_COARSE_LOCATION";
	const string Audio = "android.permission.RECORD_AUDIO";

	static RALVENIXPermissionHelper Launch(GameObject popup)
	{
		RALVENIXPermissionHelper helper = Make<RALVENIXPermissionHelper>("Permissions", false);
		helper.permissionPopup = popup;
		helper.gameObject.SetActive(true);
		EngineLoop.Frame();
		return helper;
	}

	[Fact]
	public void FirstLaunchShowsThePopupAndRequestAsksForTheMissingOnes()
	{
		GameObject popup = Make("Popup", false);
		// Because location is already granted, the later request asks for audio only.
		EtceteraAndroid.grantedPermissions.Add(Location);
		RALVENIXPermissionHelper helper = Launch(popup);
		Assert.True(popup.activeSelf);
		Assert.True(PlayerPrefs.HasKey("LocationPermissionAsked"));

		// Requesting hides the popup at once, but the native request waits: nothing is sent by 0.4
		// seconds, and exactly one request exists by 0.6 seconds.
		helper.RequestPermission();
		Assert.False(popup.activeSelf);
		EngineLoop.Run(0.4);
		Assert.Empty(EtceteraAndroid.permissionRequests);
		EngineLoop.Run(0.2);
		Assert.Equal(new[] { Audio }, Assert.Single(EtceteraAndroid.permissionRequests));

		// With the grants cleared, the native popup asks for both permissions in this order,
		// recorded as the second request.
		EtceteraAndroid.grantedPermissions.Clear();
		helper.ShowNativePermissionPopup();
		Assert.Equal(new[] { Location, Audio }, EtceteraAndroid.permissionRequests[1]);
	}

	[Fact]
	public void LaterLaunchesShowThePopupOnlyWithARationale()
	{
		// With the asked flag saved and no pending rationale, a launch keeps the popup hidden.
		PlayerPrefs.SetInt("LocationPermissionAsked", 1);
		GameObject popup = Make("Popup", false);
		RALVENIXPermissionHelper helper = Launch(popup);
		Assert.False(popup.activeSelf);

		EtceteraAndroid.rationalePermissions.Add(Audio);
		Launch(popup);
		Assert.True(popup.activeSelf);

		// The first explicit ask of a run shows the popup, with no rationale for location.
		popup.SetActive(false);
		helper.askForPermissionExplicit();
		Assert.True(popup.activeSelf);
		Assert.True(GameConstants.askLocationPermission);
		Assert.False(GameConstants.isShowingLocationPermission);
		Assert.True(RALVENIXBackButtonHelper.ispopupOn);

		// A second explicit ask in the same run leaves the popup hidden.
		popup.SetActive(false);
		helper.askForPermissionExplicit();
		Assert.False(popup.activeSelf);
	}
}
