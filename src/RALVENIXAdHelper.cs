using UnityEngine;

/// <summary>
/// Interstitial and rewarded video calls to the ad network.
/// </summary>
public class RALVENIXAdHelper {

	static float lastInterstitialTime;

	/// <summary>
	/// True once GameConstants.InterstitialTimer seconds have passed since the last interstitial,
	/// or since the start.
	/// </summary>
	public static bool shouldShowInterstitial(){
		return Time.time - lastInterstitialTime >= GameConstants.InterstitialTimer;
	}

	public static void CheckForInterstitial(){
		if(GameConstants.isInterstitialLoaded){
			AdNetwork.ShowInterstitial();
			lastInterstitialTime = Time.time;
			GameConstants.isInterstitialLoaded = false;
		}
	}

	public static void ShowRewardedVideo(string placement){
		AdNetwork.ShowRewardedVideo(placement, onRewardedVideoWatched);
	}

	/// <summary>
	/// The network reports the video watched to the end; the reward is the remote setting.
	/// </summary>
	static void onRewardedVideoWatched(){
		StoreConstants.totalCoins += StoreConstants.Rewarded_Coins;
	}
}
