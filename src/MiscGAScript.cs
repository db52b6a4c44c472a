/// <summary>
/// Spending coins, with its analytics event.
/// </summary>
public class MiscGAScript {

	/// <summary>
	/// priceName is the DynamicConstants property that holds the price, for example
	/// "CoinsRequiredForLeftDress"; its default counts as for every other caller.
	/// </summary>
	public static void SpendCoinsFunction(string priceName, string itemType){
		int price = (int)typeof(DynamicConstants).GetProperty(priceName).GetValue(null, null);
		StoreConstants.totalCoins -= price;
		G2WGAHelper.LogEvent("Coins Spent", GameConstants.getStoryName()+" - Chapter "+GameConstants.currentChapterNumber, itemType, price);
	}
}
