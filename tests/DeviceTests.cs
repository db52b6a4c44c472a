/*
 * Checks DateMaster's day count from a date saved in PlayerPrefs, its saving of the current date
 * on quit and pause, and its single-instance rule. Also checks DeviceSize's aspect class from the
 * camera and its phone test from display metrics the host sets.
 */
using System;
using UnityEngine;
using Xunit;

public class DeviceTests : SceneTest
{
	[Fact]
	public void DaysSinceLastPlayCountFromTheSavedDate()
	{
		// The date is stored as DateTime.ToBinary text. A gap of 2.9 days is expected to count as
		// 3.
		PlayerPrefs.SetString("DateString", DateTime.Now.AddDays(-2.9).ToBinary().ToString());
		DateMaster master = Make<DateMaster>("DateMaster");
		EngineLoop.Frame();
		Assert.Equal(3, master.returnDays());

		EngineLoop.Quit();
		DateTime saved = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("DateString")));
		Assert.True((DateTime.Now - saved).TotalMinutes < 1);
	}

	[Fact]
	public void PauseSavesTheDateAndASecondMasterDestroysItself()
	{
		DateMaster first = Make<DateMaster>("DateMaster");
		PlayerPrefs.SetString("DateString", "0");
		EngineLoop.Pause(true);
		Assert.NotEqual("0", PlayerPrefs.GetString("DateString"));

		// A second DateMaster is expected to destroy itself, leaving the first as the instance.
		DateMaster second = Make<DateMaster>("DateMaster");
		Assert.True(second == null);
		Assert.Same(first, DateMaster.instance);
		EngineLoop.Frame();
		Assert.Equal(1, first.returnDays());
	}

	[Fact]
	public void AspectRatioAndPhoneSize()
	{
		Make<Camera>("Camera").aspect = 16f / 9f;
		Make<DeviceSize>("DeviceSize");
		Assert.Equal(DeviceSize.ScreenAspect.ASPECT_427_240, DeviceSize.m_curAspectRatio);

		Reset();
		Make<Camera>("Camera").aspect = 4f / 3f;
		Make<DeviceSize>("DeviceSize");
		Assert.Equal(DeviceSize.ScreenAspect.ASPECT_4_3, DeviceSize.m_curAspectRatio);

		// 1080x1920 pixels at 420 dpi gives a diagonal of about 2203/420 ≈ 5.2 inches, a phone. At
		// 200 dpi it is about 11 inches, not a phone.
		DisplayMetricsAndroid.WidthPixels = 1080;
		DisplayMetricsAndroid.HeightPixels = 1920;
		DisplayMetricsAndroid.XDPI = DisplayMetricsAndroid.YDPI = 420;
		Assert.True(DeviceSize.isPhone());
		DisplayMetricsAndroid.XDPI = DisplayMetricsAndroid.YDPI = 200;
		Assert.False(DeviceSize.isPhone());
	}
}
