/*
 * Loads remotely tuned game values into static state from a persistent singleton. The
 * LoadDynamicData coroutine first seeds offline defaults and waits for the cache system. If a
 * network route exists, it downloads JSON from GameConstants.dynamicDataLink, copies numeric
 * overrides from result.extras into GameConstants, StoreConstants and DynamicConstants, and writes
 * the story order to PlayerPrefsX. It then downloads three promotional banners into the static
 * fields below. Unless an exception stops it earlier, it ends by granting starting coins and moves
 * on the first launch.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RALVENIXDynamic : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake. Any later copy destroys its own GameObject, so only the
	/// first survives scene loads.
	/// </summary>
	private static RALVENIXDynamic instance;
	public static WWW wwwUrl;

	public static bool bUrlLoad;
	/// <summary>
	/// Download handles for the three banners. promoTex1-3 get their textures, and clickURL1-3 and
	/// promoCampaign1-3 their values, from the same reply entries.
	/// </summary>
	public static WWW promoURL1;
	public static WWW promoURL2;
	public static WWW promoURL3;

	public static string promoU1;
	public static string promoU2;
	public static string promoU3;
	public static string clickURL1;
	public static string clickURL2;
	public static string clickURL3;
	public static string promoCampaign1;
	public static string promoCampaign2;
	public static string promoCampaign3;
	public static Texture promoTex1;
	public static Texture promoTex2;
	public static Texture promoTex3;

	void Awake()
	{
		if (instance == null)
		{
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
		else
		{
			if (instance != this)
			{
				Destroy (gameObject);	
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (LoadDynamicData());
	}

	/// <summary>
	/// Writes fixed defaults for the four story unlock costs and moves, and overwrites the saved
	/// story_order with 2,1,4,3. It runs at the start of LoadDynamicData when OnlineValuesFetched
	/// is false. It also runs whenever the device has no network route, whatever that flag holds,
	/// so an offline start puts these defaults back.
	/// </summary>
	void LoadOfflineValues ()
	{		
		DynamicConstants.CoinsForUnlockingStory2 = 0;
		DynamicConstants.CoinsForUnlockingStory3 = 50;
		DynamicConstants.CoinsForUnlockingStory4 = 25;
		DynamicConstants.CoinsForUnlockingStory1 = 25;

		DynamicConstants.MovesGivenForUnlockingStory2 = 4;
		DynamicConstants.MovesGivenForUnlockingStory3 = 4;
		DynamicConstants.MovesGivenForUnlockingStory4 = 4;
		DynamicConstants.MovesGivenForUnlockingStory1 = 4;	
		int[] newOrder = {2 , 1 , 4 , 3};
		PlayerPrefsX.SetIntArray ("story_order" , newOrder);
	}

	/// <summary>
	/// Started from Start. Every network step yields, so values change over several frames and
	/// readers may first see the offline defaults.
	/// </summary>
	IEnumerator LoadDynamicData ()
	{
		if (DynamicConstants.OnlineValuesFetched == false)
		{
			LoadOfflineValues ();
		}
		// Yields one frame at a time until Unity's Caching system reports ready; nothing below
		// runs before that.
		while(!Caching.ready){
			yield return null;
		}
		// NotReachable only means there is no route. A reachable device can still fail the
		// request, which req.error reports below.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			WWW req = new WWW (GameConstants.dynamicDataLink);
			yield return req;
			if(req.error == null) {
				Debug.Log ("interstitial frequncy fetched");	
				// Each as cast gives null unless the value is a Hashtable, Hashtable returns null
				// for a missing key, and ?. carries that null down. So absent levels leave result,
				// promos or one-three null rather than throwing.
				Hashtable reqData =	 MiniJSON.jsonDecode(req.text) as Hashtable;
				Hashtable result = reqData?["result"] as Hashtable;
				Hashtable promos = result?["more_games"] as Hashtable;	
				Hashtable one = promos?["one"] as Hashtable;
				Hashtable two = promos?["two"] as Hashtable;
				Hashtable three = promos?["three"] as Hashtable;

				// With no result object nothing is applied, OnlineValuesFetched keeps its value
				// and PlayerPrefs.Save is skipped. Only the first-time grant below still runs.
				if (result != null)
				{
					
					// The locals serve only as TryParse targets. A constant is assigned only when
					// parsing succeeds, so a malformed or missing entry keeps the previous value.
					int newFreq  = GameConstants.InterstitialTimer;
					int newCoinPack_Free = StoreConstants.CoinPack_Free;
					int newCoinPack_1 = StoreConstants.CoinPack_1;
					int newCoinPack_2 = StoreConstants.CoinPack_2;
					int newCoinPack_3 = StoreConstants.CoinPack_3;

					int newMovePack_Free = StoreConstants.MovePack_Free;
					int newMovePack_1 = StoreConstants.MovePack_1;
					int newMovePack_2 = StoreConstants.MovePack_2;
					int newMovePack_3 = StoreConstants.MovePack_3;
					int newRewardedMoves = StoreConstants.Rewarded_Moves;
					int newRewardedCoins = StoreConstants.Rewarded_Coins;
					int newfirstTimeHintPrice = DynamicConstants.firstTimeHintPrice;
					int newhintAlreadyUsedPrice = DynamicConstants.hintAlreadyUsedPrice;
					int newlevelEndCoinsAwarded = DynamicConstants.levelEndCoinsAwarded;
					int newcoinsAwardedAtStart = DynamicConstants.CoinsAwardedAtStart;
					int newmovesAwardedAtStart = DynamicConstants.MovesAwardedAtStart;
					int newcoinsrequiredfordialogue = DynamicConstants.CoinsRequiredForDialgoue;
					int newcoinsrequiredforleftdress = DynamicConstants.CoinsRequiredForLeftDress;
					int newcoinsrequiredforrightdress = DynamicConstants.CoinsRequiredForRightDress;
					int newcoinsrequiredforaccessory = DynamicConstants.CoinsRequiredForAccessory;
					int newcoinsforunlockingstory1 = DynamicConstants.CoinsForUnlockingStory1;
					int newmovesgivenforunlockingstory1= DynamicConstants.MovesGivenForUnlockingStory1;
					int newcoinsforunlockingstory2 = DynamicConstants.CoinsForUnlockingStory2;
					int newmovesgivenforunlockingstory2 = DynamicConstants.MovesGivenForUnlockingStory2;

					int newcoinsforunlockingstory3 = DynamicConstants.CoinsForUnlockingStory3;
					int newmovesgivenforunlockingstory3 = DynamicConstants.MovesGivenForUnlockingStory3;

					int newcoinsforunlockingstory4 = DynamicConstants.CoinsForUnlockingStory4;
					int newmovesgivenforunlockingstory4 = DynamicConstants.MovesGivenForUnlockingStory4;

					int newfreemovestimer = DynamicConstants.freeMovesTime;
					int newtimermovesaward = DynamicConstants.timerMovesAward;

					if (result ["interstitial_timer"] != null)
					{
						// The value's text is trimmed and parsed, so " 45 " gives 45, while "45.5"
						// or "soon" fail and keep the current timer.
						bool frequencyParsed = int.TryParse (result ["interstitial_timer"].ToString ().Trim (), out newFreq);
						if (frequencyParsed)
						{
							GameConstants.InterstitialTimer = newFreq;
						}
					}
					// Without extras only the interstitial timer changes, yet OnlineValuesFetched
					// is still set true further down.
					Hashtable extras = result ["extras"] as Hashtable;

					if(extras != null)
					{
						Debug.Log ("EXTRASS ARRAY"+extras["story_order"]);
						// story_order must decode as an ArrayList; any other shape is treated as
						// absent.
						ArrayList sorders = extras["story_order"] as ArrayList;
						// Without story_order the saved order is kept.
						if (sorders != null)
						{
							if (sorders.Count > 1)
							{
								Debug.Log ("EXTRAS ARRRRR"+Convert.ToInt32(sorders[1]));
							}
							List<int> fetchedArray = new List<int>();
							for (int i =0 ; i < sorders.Count ; i++)
							{
								// Entries above totalNumberOfStories are dropped, but nothing
								// checks for zero, negatives or repeats: with 4 stories, [3,7,1,1]
								// saves [3,1,1]. Convert.ToInt32 throws on a non-numeric string,
								// which ends the coroutine.
								if(Convert.ToInt32(sorders[i]) <= GameConstants.totalNumberOfStories)
								{
									fetchedArray.Add(Convert.ToInt32(sorders[i]));	
								}
							}
							PlayerPrefsX.SetIntArray ("story_order",fetchedArray.ToArray ());
							// Set even if every entry was filtered out and an empty order was
							// saved.
							GameConstants.isStoryOrderFetched = true;
						}

						// Every extras key below follows one pattern. A missing key gives null
						// through ?., int.TryParse(null) returns false, and the constant is left
						// untouched.
						bool coinpackFree = int.TryParse (extras ["coinpack_free"]?.ToString ().Trim (), out newCoinPack_Free);
						if (coinpackFree)
						{
							StoreConstants.CoinPack_Free = newCoinPack_Free;
						}	
						bool coinpack1 = int.TryParse (extras ["coinpack_1"]?.ToString ().Trim (), out newCoinPack_1);
						if (coinpack1)
						{
							StoreConstants.CoinPack_1 = newCoinPack_1;
						}	
						bool coinpack2 = int.TryParse (extras ["coinpack_2"]?.ToString ().Trim (), out newCoinPack_2);
						if (coinpack2)
						{
							StoreConstants.CoinPack_2 = newCoinPack_2;
						}	
						bool coinpack3 = int.TryParse (extras ["coinpack_3"]?.ToString ().Trim (), out newCoinPack_3);
						if (coinpack3)
						{
							StoreConstants.CoinPack_3 = newCoinPack_3;
						}	
						bool movepackFree = int.TryParse (extras ["movepack_free"]?.ToString ().Trim (), out newMovePack_Free);
						if (movepackFree)
						{
							StoreConstants.MovePack_Free = newMovePack_Free;
						}	
						bool movepack1 = int.TryParse (extras ["movepack_1"]?.ToString ().Trim (), out newMovePack_1);
						if (movepack1)
						{
							StoreConstants.MovePack_1 = newMovePack_1;
						}	
						bool movepack2 = int.TryParse (extras ["movepack_2"]?.ToString ().Trim (), out newMovePack_2);
						if (movepack2)
						{
							StoreConstants.MovePack_2 = newMovePack_2;
						}	
						bool movepack3 = int.TryParse (extras ["movepack_3"]?.ToString ().Trim (), out newMovePack_3);
						if (movepack3)
						{
							StoreConstants.MovePack_3 = newMovePack_3;
						}	
						bool rewardedMoves = int.TryParse (extras ["rewarded_moves"]?.ToString ().Trim (), out newRewardedMoves);
						if (rewardedMoves)
						{
							StoreConstants.Rewarded_Moves = newRewardedMoves;
						}	
						bool rewardedCoins = int.TryParse (extras ["rewarded_coins"]?.ToString ().Trim (), out newRewardedCoins);
						if (rewardedCoins)
						{
							StoreConstants.Rewarded_Coins = newRewardedCoins;
						}
						bool firstTimeHintPrice = int.TryParse (extras ["first_time_hint_price"]?.ToString ().Trim (), out newfirstTimeHintPrice);
						if (firstTimeHintPrice)
						{
							DynamicConstants.firstTimeHintPrice = newfirstTimeHintPrice;
						}
						bool hintAlreadyUsedPrice = int.TryParse (extras ["hint_already_used_price"]?.ToString ().Trim (), out newhintAlreadyUsedPrice);
						if (hintAlreadyUsedPrice)
						{
							DynamicConstants.hintAlreadyUsedPrice = newhintAlreadyUsedPrice;
						}
						bool levelEndCoinsAwarded = int.TryParse (extras ["level_end_coins_awarded"]?.ToString ().Trim (), out newlevelEndCoinsAwarded);
						if (levelEndCoinsAwarded)
						{
							DynamicConstants.levelEndCoinsAwarded = newlevelEndCoinsAwarded;
						}
						bool coinsAwardedAtStart = int.TryParse (extras ["coins_awarded_at_start"]?.ToString ().Trim (), out newcoinsAwardedAtStart);
						if (coinsAwardedAtStart)
						{
							DynamicConstants.CoinsAwardedAtStart = newcoinsAwardedAtStart;
						}
						bool movesAwardedAtStart = int.TryParse (extras ["moves_awarded_at_start"]?.ToString ().Trim (), out newmovesAwardedAtStart);
						if (movesAwardedAtStart)
						{
							DynamicConstants.MovesAwardedAtStart = newmovesAwardedAtStart;
						}
						bool coinsrequired = int.TryParse (extras ["coins_required_for_dialogue"]?.ToString ().Trim (), out newcoinsrequiredfordialogue);
						if (coinsrequired)
						{
							DynamicConstants.CoinsRequiredForDialgoue = newcoinsrequiredfordialogue;
						}
						bool coinsrequiredleftdress = int.TryParse (extras ["coins_required_for_left_dress"]?.ToString ().Trim (), out newcoinsrequiredforleftdress);
						if (coinsrequiredleftdress)
						{
							DynamicConstants.CoinsRequiredForLeftDress = newcoinsrequiredforleftdress;
						}
						bool coinsrequiredrightdress = int.TryParse (extras ["coins_required_for_right_dress"]?.ToString ().Trim (), out newcoinsrequiredforrightdress);
						if (coinsrequiredrightdress)
						{
							DynamicConstants.CoinsRequiredForRightDress = newcoinsrequiredforrightdress;
						}
						bool coinsrequiredaccessory = int.TryParse (extras ["coins_required_for_accessory"]?.ToString ().Trim (), out newcoinsrequiredforaccessory);
						if (coinsrequiredaccessory)
						{
							DynamicConstants.CoinsRequiredForAccessory = newcoinsrequiredforaccessory;
						}
						// These story values replace the defaults from LoadOfflineValues only when
						// present in extras.
						bool coinsUnlockingStory1 = int.TryParse (extras ["coins_for_unlocking_story1"]?.ToString ().Trim (), out newcoinsforunlockingstory1);
						if (coinsUnlockingStory1)
						{
							DynamicConstants.CoinsForUnlockingStory1 = newcoinsforunlockingstory1;
						}
						bool movesGivenStory1 = int.TryParse (extras ["moves_given_for_unlocking_story1"]?.ToString ().Trim (), out newmovesgivenforunlockingstory1);
						if (movesGivenStory1)
						{
							DynamicConstants.MovesGivenForUnlockingStory1 = newmovesgivenforunlockingstory1;
						}
						bool coinsUnlockingStory2 = int.TryParse (extras ["coins_for_unlocking_story2"]?.ToString ().Trim (), out newcoinsforunlockingstory2);
						if (coinsUnlockingStory2)
						{
							DynamicConstants.CoinsForUnlockingStory2 = newcoinsforunlockingstory2;
						}
						bool movesGivenStory2 = int.TryParse (extras ["moves_given_for_unlocking_story2"]?.ToString ().Trim (), out newmovesgivenforunlockingstory2);
						if (movesGivenStory2)
						{
							DynamicConstants.MovesGivenForUnlockingStory2 = newmovesgivenforunlockingstory2;
						}
						bool coinsUnlockingStory3 = int.TryParse (extras ["coins_for_unlocking_story3"]?.ToString ().Trim (), out newcoinsforunlockingstory3);
						if (coinsUnlockingStory3)
						{
							DynamicConstants.CoinsForUnlockingStory3 = newcoinsforunlockingstory3;
						}
						bool movesGivenStory3 = int.TryParse (extras ["moves_given_for_unlocking_story3"]?.ToString ().Trim (), out newmovesgivenforunlockingstory3);
						if (movesGivenStory3)
						{
							DynamicConstants.MovesGivenForUnlockingStory3 = newmovesgivenforunlockingstory3;
						}
						bool coinsUnlockingStory4 = int.TryParse (extras ["coins_for_unlocking_story4"]?.ToString ().Trim (), out newcoinsforunlockingstory4);
						if (coinsUnlockingStory4)
						{
							DynamicConstants.CoinsForUnlockingStory4 = newcoinsforunlockingstory4;
						}
						bool movesGivenStory4 = int.TryParse (extras ["moves_given_for_unlocking_story4"]?.ToString ().Trim (), out newmovesgivenforunlockingstory4);
						if (movesGivenStory4)
						{
							DynamicConstants.MovesGivenForUnlockingStory4 = newmovesgivenforunlockingstory4;
						}
						// Key names differ from the fields here: free_moves_timer sets
						// freeMovesTime and timer_moves_awarded sets timerMovesAward.
						bool freeMovesTime = int.TryParse (extras ["free_moves_timer"]?.ToString ().Trim (), out newfreemovestimer);
						if (freeMovesTime)
						{
							DynamicConstants.freeMovesTime = newfreemovestimer;
						}	
						bool timerMovesAward = int.TryParse (extras ["timer_moves_awarded"]?.ToString ().Trim (), out newtimermovesaward);
						if (timerMovesAward)
						{
							DynamicConstants.timerMovesAward = newtimermovesaward;
						}

						// timer_text, when sent, is stored as-is, with no parsing.
						if (extras ["timer_text"] != null)
						{
							DynamicConstants.timerText = extras ["timer_text"].ToString ();
						}
					}
					// Marks the online values as applied, so a later LoadDynamicData call skips
					// the offline defaults at its start.
					DynamicConstants.OnlineValuesFetched = true;

					// Banners download one after another when the reply has all three. bUrlLoad
					// turns true only when all three downloads succeed, so readers should check it
					// before using promoTex1-3 or the click URLs.
					if (one != null && two != null && three != null)
					{
						// The banner entries are read with plain indexers. A missing image_url,
						// click_url or campaign throws NullReferenceException and ends the
						// coroutine before PlayerPrefs.Save and the first-time grant.
						promoURL1 = new WWW(one["image_url"].ToString());
						// The click URL and campaign are set before the yield, so they are
						// readable before promoTex1 is assigned.
						clickURL1 = one["click_url"].ToString();
						promoCampaign1 = one["campaign"].ToString();

						yield return promoURL1;
						promoTex1 = promoURL1.texture;

						promoURL2 = new WWW(two["image_url"].ToString());
						clickURL2 = two["click_url"].ToString();
						promoCampaign2 = two["campaign"].ToString();

						yield return promoURL2;
						promoTex2 = promoURL2.texture;

						promoURL3 = new WWW(three["image_url"].ToString());
						clickURL3 = three["click_url"].ToString();
						promoCampaign3 = three["campaign"].ToString();

						yield return promoURL3;
						promoTex3 = promoURL3.texture;

						bUrlLoad = promoURL1.error == null && promoURL2.error == null && promoURL3.error == null;
					}
					// Flushes PlayerPrefs to disk; it is reached only when the reply had a result
					// object.
					PlayerPrefs.Save ();
				}
			}
			else {
				// On failure only the error is logged, and all values stay as the defaults or
				// earlier runs left them.
				Debug.Log (req.error);			
			}
		}
		else
		{			
			LoadOfflineValues ();
		}		

		// isFirstTimeCoins guards a one-time grant. It runs after the fetch, so
		// CoinsAwardedAtStart may already be the online value. Only totals that are exactly zero
		// are filled: with totalCoins 0, totalMoves 5 and an award of 100 coins, coins become 100
		// and moves stay 5.
		int isFirstTime = PlayerPrefs.GetInt ("isFirstTimeCoins", 0);
		if (isFirstTime ==0)
		{
			Debug.Log ("UPDATE COINS"+StoreConstants.totalCoins);
			// The flag is set before the grant, and nothing here calls PlayerPrefs.Save after it.
			PlayerPrefs.SetInt ("isFirstTimeCoins", 1);
			if (StoreConstants.totalCoins == 0)
			{
				StoreConstants.totalCoins = DynamicConstants.CoinsAwardedAtStart; 
			}
			if (StoreConstants.totalMoves == 0)
			{
				StoreConstants.totalMoves = DynamicConstants.MovesAwardedAtStart ; 
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
