/// <summary>
/// What the back button has to close first: the tutorial, a popup or the pause state.
/// </summary>
public class RALVENIXBackButtonHelper {

	public static bool isTutorialOn;
	public static bool ispopupOn;
	public static bool isPauseOn;
}
