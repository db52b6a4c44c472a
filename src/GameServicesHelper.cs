using Prime31;

/// <summary>
/// Achievements through the game services.
/// </summary>
public class GameServicesHelper {

	public static void UnlockAchievements(string achievementId){
		PlayGameServices.unlockAchievement(achievementId);
	}
}
