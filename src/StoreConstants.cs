/*
 * Holds the player's wallet and the store pack sizes as static properties. Total, earned and
 * bought coins and total moves go through Prime31's P31Prefs, while hints, pack sizes and rewards
 * use PlayerPrefs. Setting coins, moves or hints broadcasts VALUE_UPDATE with a tag ("coins",
 * "passes" or "hints") and the new number, so display code can refresh without polling.
 */
using UnityEngine;
using Prime31;

public class StoreConstants {

	public static int totalCoins{
		set{
			P31Prefs.setInt("totalCoins", value);
			// The threshold is the current first-time hint price, 20 by default. Setting 15 logs
			// "Coins Exhausted" with the current story and chapter; setting 20 does not.
			if(value<DynamicConstants.firstTimeHintPrice){
				G2WGAHelper.LogEvent("Coins Exhausted",GameConstants.getStoryName(), "HO "+GameConstants.currentChapterNumber, 1);
			}
			// The broadcast comes after the write, so a listener that reads totalCoins already
			// sees the new value.
			Messenger.Broadcast<string, int>(MessengerConstants.VALUE_UPDATE, "coins", value);
			PlayerPrefs.Save();
		}
		
		get{
			return P31Prefs.getInt("totalCoins", 0);
		}
	}

	public static int earnedCoins{
		set{
			P31Prefs.setInt("earnedCoins", value);
			PlayerPrefs.Save();
		}
		
		get{
			return P31Prefs.getInt("earnedCoins", 0);
		}
	}

	public static int boughtCoins{
		set{
			P31Prefs.setInt("boughtCoins", value);
			PlayerPrefs.Save();
		}
		
		get{
			return P31Prefs.getInt("boughtCoins", 0);
		}
	}

	public static int totalMoves{
		set{
			P31Prefs.setInt("totalMoves", value);
			// Unlike the coin check, this threshold is fixed: 0 or any negative value logs "Moves
			// Exhausted".
			if(value<=0){
				G2WGAHelper.LogEvent("Moves Exhausted",GameConstants.getStoryName(), "Chapter "+GameConstants.currentChapterNumber, 1);
			}
			Messenger.Broadcast<string, int>(MessengerConstants.VALUE_UPDATE, "passes", value);
			Debug.Log("......settotalMoves "+value);
			PlayerPrefs.Save();
		}
		
		get{
			return P31Prefs.getInt("totalMoves", 0);	
		}
	}

	public static int totalAvailableHints{
		set{
			PlayerPrefs.SetInt("totalAvailableHints", value);
			// Reads the key back instead of using value, so the number broadcast is whatever
			// PlayerPrefs now holds.
			Messenger.Broadcast<string,int>(MessengerConstants.VALUE_UPDATE, "hints", PlayerPrefs.GetInt("totalAvailableHints"));
			PlayerPrefs.Save();
		}
		
		get{
			// A player with no saved entry starts with 5 hints.
			return PlayerPrefs.GetInt("totalAvailableHints", 5);	
		}
	}

	public static int CoinPack_Free{
		set{
			PlayerPrefs.SetInt("CoinPack_Free", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinPack_Free", 25);	
		}
	}

	public static int CoinPack_1{
		set{
			PlayerPrefs.SetInt("CoinPack_1", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinPack_1", 250);	
		}
	}

	public static int CoinPack_2{
		set{
			PlayerPrefs.SetInt("CoinPack_2", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinPack_2", 600);	
		}
	}

	public static int CoinPack_3{
		set{
			PlayerPrefs.SetInt("CoinPack_3", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinPack_3", 1500);	
		}
	}
	
	public static int MovePack_Free{
		set{
			
			PlayerPrefs.SetInt("MovePack_Free", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovePack_Free", 5);	
		}
	}

	public static int MovePack_1{
		set{
			
			PlayerPrefs.SetInt("MovePack_1", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovePack_1", 15);	
		}
	}

	public static int MovePack_2{
		set{
			PlayerPrefs.SetInt("MovePack_2", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovePack_2", 35);	
		}
	}

	public static int MovePack_3{
		set{
			PlayerPrefs.SetInt("MovePack_3", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovePack_3", 75);	
		}
	}

	public static int Rewarded_Moves{
		set{
			PlayerPrefs.SetInt("Rewarded_Moves", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("Rewarded_Moves", 5);	
		}
	}

	public static int Rewarded_Coins{
		set{
			PlayerPrefs.SetInt("Rewarded_Coins", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("Rewarded_Coins", 25);	
		}
	}

	/// <summary>
	/// A plain static field that is not persisted, so it is true again each time the application
	/// starts.
	/// </summary>
	public static bool showCoinScreen= true;
}
