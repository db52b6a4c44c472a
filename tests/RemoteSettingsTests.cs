/*
 * Feeds the remote-settings fetcher JSON replies from a temporary file and checks which values it
 * applies, how it rewrites the saved story order, and the one-time grant of starting coins and
 * moves. Serve writes the reply, points the fetch link at the file, creates the fetcher and runs
 * one simulated second so the download and its handling finish. Fetch wraps the given fields in a
 * result object with three identical promo banners. Tests call Reset between cases because the
 * fetcher writes shared static constants.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RemoteSettingsTests : SceneTest
{
	/// <summary>
	/// The banner image is a local thumbnail file, so loading the texture needs no network.
	/// </summary>
	static readonly string Promo = "{\"image_url\":\"file://" + Path.Combine(AppContext.BaseDirectory, "Resources", "Story1Thumb.png") + "\",\"click_url\":\"http://promo.example/1\",\"campaign\":\"c1\"}";
	/// <summary>
	/// Mixed values exercise parsing: coinpack_1 is not a number, coinpack_2 is a padded string and
	/// story 4's price is fractional. The expected results are 250 kept, 700 read and 25 kept.
	/// Story 5 in story_order is expected to be dropped.
	/// </summary>
	const string Extras = "\"extras\":{\"story_order\":[3,5,1,2],\"coinpack_free\":30,\"coinpack_1\":\"abc\",\"coinpack_2\":\" 700 \",\"coinpack_3\":1600,"
		+ "\"movepack_free\":6,\"movepack_1\":16,\"movepack_2\":36,\"movepack_3\":76,\"rewarded_moves\":7,\"rewarded_coins\":27,\"first_time_hint_price\":10,"
		+ "\"hint_already_used_price\":11,\"level_end_coins_awarded\":6,\"coins_awarded_at_start\":120,\"moves_awarded_at_start\":30,\"coins_required_for_dialogue\":41,"
		+ "\"coins_required_for_left_dress\":51,\"coins_required_for_right_dress\":101,\"coins_required_for_accessory\":42,\"coins_for_unlocking_story1\":0,"
		+ "\"moves_given_for_unlocking_story1\":5,\"coins_for_unlocking_story2\":20,\"moves_given_for_unlocking_story2\":5,\"coins_for_unlocking_story3\":60,"
		+ "\"moves_given_for_unlocking_story3\":5,\"coins_for_unlocking_story4\":4.5,\"moves_given_for_unlocking_story4\":5,\"free_moves_timer\":8,"
		+ "\"timer_moves_awarded\":9,\"timer_text\":\"More moves!\"},";

	static void Fetch(string result)
	{
		Serve("{\"result\":{" + result + "\"more_games\":{\"one\":" + Promo + ",\"two\":" + Promo + ",\"three\":" + Promo + "}}}");
	}

	static void Serve(string reply)
	{
		string file = Path.Combine(Path.GetTempPath(), "dynamic_data_test.json");
		File.WriteAllText(file, reply);
		GameConstants.dynamicDataLink = "file://" + file;
		Make<RALVENIXDynamic>("Dynamic");
		EngineLoop.Run(1);
	}

	[Fact]
	public void FetchedSettingsAreAppliedAndStartingCoinsGranted()
	{
		// The padded string " 45 " is expected to parse to the timer value 45.
		Fetch("\"interstitial_timer\":\" 45 \"," + Extras);

		Assert.Equal(45, GameConstants.InterstitialTimer);
		Assert.Equal(new[] { 3, 1, 2 }, PlayerPrefsX.GetIntArray("story_order"));
		Assert.True(GameConstants.isStoryOrderFetched);
		Assert.Equal(250, StoreConstants.CoinPack_1);
		Assert.Equal(700, StoreConstants.CoinPack_2);
		Assert.Equal(27, StoreConstants.Rewarded_Coins);
		Assert.Equal(51, DynamicConstants.CoinsRequiredForLeftDress);
		Assert.Equal(0, DynamicConstants.CoinsForUnlockingStory(1));
		Assert.Equal(60, DynamicConstants.CoinsForUnlockingStory(3));
		Assert.Equal(25, DynamicConstants.CoinsForUnlockingStory(4));
		Assert.Equal("More moves!", DynamicConstants.timerText);
		Assert.True(DynamicConstants.OnlineValuesFetched);
		Assert.True(RALVENIXDynamic.bUrlLoad);
		Assert.Equal("http://promo.example/1", RALVENIXDynamic.clickURL3);
		Assert.Equal(1, RALVENIXDynamic.promoTex3.width);
		// On a first run the starting grant from coins_awarded_at_start (120) and
		// moves_awarded_at_start (30) lands in the totals.
		Assert.Equal(120, StoreConstants.totalCoins);
		Assert.Equal(30, StoreConstants.totalMoves);
	}

	[Fact]
	public void OfflineFailedAndPartialFetchesKeepDefaults()
	{
		// Offline, the saved order [4,3] is expected to be replaced by the default 2, 1, 4, 3.
		// Coins already set to 7 stay at 7, while moves receive 15.
		Application.internetReachability = NetworkReachability.NotReachable;
		DynamicConstants.OnlineValuesFetched = true;
		PlayerPrefsX.SetIntArray("story_order", new[] { 4, 3 });
		StoreConstants.totalCoins = 7;
		Make<RALVENIXDynamic>("Dynamic");
		EngineLoop.Run(1);
		Assert.Equal(new[] { 2, 1, 4, 3 }, PlayerPrefsX.GetIntArray("story_order"));
		Assert.Equal(7, StoreConstants.totalCoins);
		Assert.Equal(15, StoreConstants.totalMoves);

		// The grant is made once only.
		StoreConstants.totalMoves = 0;
		// Only the loop is cleared here, not the saved prefs that Reset would delete, and the
		// second fetcher grants no moves.
		EngineLoop.Clear();
		Make<RALVENIXDynamic>("Dynamic");
		EngineLoop.Run(1);
		Assert.Equal(0, StoreConstants.totalMoves);

		Reset();
		// A missing file makes the fetch fail: the online flag stays false, story 1 keeps its
		// default price of 25, and the default 50 coins are still granted.
		GameConstants.dynamicDataLink = "file:///no/such/settings.json";
		Make<RALVENIXDynamic>("Dynamic");
		EngineLoop.Run(1);
		Assert.False(DynamicConstants.OnlineValuesFetched);
		Assert.Equal(25, DynamicConstants.CoinsForUnlockingStory(1));
		Assert.Equal(50, StoreConstants.totalCoins);

		Reset();
		// A reply carrying only the timer applies it but leaves the order marked unfetched and the
		// default order saved.
		Fetch("\"interstitial_timer\":30,");
		Assert.Equal(30, GameConstants.InterstitialTimer);
		Assert.False(GameConstants.isStoryOrderFetched);
		Assert.True(DynamicConstants.OnlineValuesFetched);
		Assert.Equal(new[] { 2, 1, 4, 3 }, PlayerPrefsX.GetIntArray("story_order"));

		// A reply without banners applies what it has; one that is not JSON keeps the defaults.
		// Both still make the starting grant.
		Reset();
		Serve("{\"result\":{\"interstitial_timer\":20}}");
		Assert.Equal(20, GameConstants.InterstitialTimer);
		Assert.True(DynamicConstants.OnlineValuesFetched);
		Assert.Equal(50, StoreConstants.totalCoins);

		Reset();
		Serve("not json");
		Assert.False(DynamicConstants.OnlineValuesFetched);
		Assert.Equal(50, StoreConstants.totalCoins);
	}
}
