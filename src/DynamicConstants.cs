/*
 * Exposes tunable game values as static properties backed by PlayerPrefs: hint prices, coin and
 * move rewards, story unlock costs, dress and accessory prices and timer settings. Each getter
 * returns the stored value, or a built-in default when the key is absent. Each setter writes its
 * key and calls PlayerPrefs.Save straight away instead of waiting for the application to quit.
 * Keys match the property names, which lets the two lookup methods build a key from a story number
 * at run time. OnlineValuesFetched is a persisted flag stored through PlayerPrefsX.
 */
using UnityEngine;

public class DynamicConstants {

	public static int firstTimeHintPrice{
		set{
			PlayerPrefs.SetInt("firstTimeHintPrice", value);
			PlayerPrefs.Save();
		}
		
		get{
			// The default of 20 applies only until a value is first saved; after that the stored
			// number is returned even if this default changes.
			return PlayerPrefs.GetInt("firstTimeHintPrice", 20);
		}
	}

	public static int hintAlreadyUsedPrice{
		set{
			PlayerPrefs.SetInt("hintAlreadyUsedPrice", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("hintAlreadyUsedPrice", 20);	
		}
	}

	public static int levelEndCoinsAwarded{
		set{
			PlayerPrefs.SetInt("levelEndCoinsAwarded", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("levelEndCoinsAwarded", 5);	
		}
	}

	public static int CoinsAwardedAtStart{
		set{
			PlayerPrefs.SetInt("CoinsAwardedAtStart", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinsAwardedAtStart", 50);	
		}
	}

	public static int MovesAwardedAtStart{
		set{
			PlayerPrefs.SetInt("MovesAwardedAtStart", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovesAwardedAtStart", 15);	
		}
	}

	public static int CoinsRequiredForDialgoue{
		set{
			PlayerPrefs.SetInt("CoinsRequiredForDialgoue", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinsRequiredForDialgoue", 40);	
		}
	}

	public static int CoinsForUnlockingStory1{
		set{
			PlayerPrefs.SetInt("CoinsForUnlockingStory1", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinsForUnlockingStory1", 25);	
		}
	}

	public static int MovesGivenForUnlockingStory1{
		set{
			PlayerPrefs.SetInt("MovesGivenForUnlockingStory1", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovesGivenForUnlockingStory1", 4);	
		}
	}

	public static int CoinsForUnlockingStory2{
		set{
			// Logs every value written, then stores and saves it as the other setters do.
			Debug.Log("tester:     --------????" + value);
			PlayerPrefs.SetInt("CoinsForUnlockingStory2", value);
			PlayerPrefs.Save();
		}
		
		get{
			// Unlike stories 1, 3 and 4, the default here is 0, so story 2 costs no coins until a
			// value is stored.
			return PlayerPrefs.GetInt("CoinsForUnlockingStory2", 0);	
		}
	}

	public static int MovesGivenForUnlockingStory2{
		set{
			PlayerPrefs.SetInt("MovesGivenForUnlockingStory2", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovesGivenForUnlockingStory2", 4);	
		}
	}

	public static int CoinsForUnlockingStory3{
		set{
			PlayerPrefs.SetInt("CoinsForUnlockingStory3", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinsForUnlockingStory3", 50);	
		}
	}

	public static int MovesGivenForUnlockingStory3{
		set{
			PlayerPrefs.SetInt("MovesGivenForUnlockingStory3", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovesGivenForUnlockingStory3", 4);	
		}
	}

	public static int CoinsForUnlockingStory4{
		set{
			PlayerPrefs.SetInt("CoinsForUnlockingStory4", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinsForUnlockingStory4", 25);	
		}
	}

	public static int MovesGivenForUnlockingStory4{
		set{
			PlayerPrefs.SetInt("MovesGivenForUnlockingStory4", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("MovesGivenForUnlockingStory4", 4);	
		}
	}

	public static int freeMovesTime{
		set{
			PlayerPrefs.SetInt("freeMovesTime", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("freeMovesTime", 4);	
		}
	}
	public static int timerMovesAward{
		set{
			PlayerPrefs.SetInt("timerMovesAward", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("timerMovesAward", 5);	
		}
	}
	/// <summary>
	/// The only string-valued setting here; it is read with GetString and falls back to the message
	/// shown.
	/// </summary>
	public static string timerText{
		set{
			PlayerPrefs.SetString("timerText", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetString("timerText", "Your free moves have been added!");
		}
	}


	/// <summary>
	/// Builds the key from the story number, so 2 reads "MovesGivenForUnlockingStory2", the same
	/// key as that property. No default is passed, so an unset key yields 0 here while the property
	/// would return 4.
	/// </summary>
	public static int MovesGivenForUnlockingStory(int storynumber){
		return PlayerPrefs.GetInt("MovesGivenForUnlockingStory"+storynumber);
	}

	/// <summary>
	/// Uses the same key scheme as above. An unset key returns 0, so story 1 reads 0 here until
	/// CoinsForUnlockingStory1 is assigned, although the property reports 25. A number with no
	/// matching property, such as 5, also gives 0.
	/// </summary>
	public static int CoinsForUnlockingStory(int storynumber){
		Debug.Log("Story number in unlocking"+storynumber);
		return PlayerPrefs.GetInt("CoinsForUnlockingStory"+storynumber);
	}
	
	public static int CoinsRequiredForAccessory{
		set{
			PlayerPrefs.SetInt("CoinsRequiredForAccessory", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinsRequiredForAccessory", 40);	
		}
	}

	public static int offlinePlaysAllowed{
		set{
			PlayerPrefs.SetInt("offlinePlaysAllowed", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("offlinePlaysAllowed", 4);	
		}
	}

	public static int CoinsRequiredForLeftDress{
		set{
			PlayerPrefs.SetInt("CoinsRequiredForLeftDress", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinsRequiredForLeftDress", 50);	
		}
	}

	public static int CoinsRequiredForRightDress{
		set{
			PlayerPrefs.SetInt("CoinsRequiredForRightDress", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefs.GetInt("CoinsRequiredForRightDress", 100);	
		}
	}

	public static bool OnlineValuesFetched{
		set{
			// Stored through PlayerPrefsX rather than PlayerPrefs, then flushed with
			// PlayerPrefs.Save like the rest.
			PlayerPrefsX.SetBool("OnlineValuesFetched", value);
			PlayerPrefs.Save();
		}
		
		get{
			return PlayerPrefsX.GetBool("OnlineValuesFetched");	
		}
	}
}
