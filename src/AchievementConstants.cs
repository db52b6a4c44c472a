/// <summary>
/// Holds string identifiers for achievements, one public static field per achievement, each value
/// being the field name prefixed with "ACHIEVEMENT_ID_". Callers pass these strings wherever an
/// achievement must be named, so the identifier text, not the field name, is what any lookup sees.
/// The fields are static but neither readonly nor const, so any code can reassign one at run time
/// and every later reader gets the new value.
/// </summary>
public class AchievementConstants {

    /// <summary>
    /// As static fields rather than const, these values are read at run time and are not copied
    /// into calling code when it compiles.
    /// </summary>
    public static string ENTHUSIASTIC_READER = "ACHIEVEMENT_ID_ENTHUSIASTIC_READER";
    public static string THE_HAWK_EYE= "ACHIEVEMENT_ID_THE_HAWK_EYE";
    public static string SENSATIONAL_STYLE= "ACHIEVEMENT_ID_SENSATIONAL_STYLE";
    public static string BOLLYWOOD_FREAK= "ACHIEVEMENT_ID_BOLLYWOOD_FREAK";
    public static string A_TRUE_FANATIC= "ACHIEVEMENT_ID_A_TRUE_FANATIC";
    public static string EAGER_FAN= "ACHIEVEMENT_ID_EAGER_FAN";
    public static string INQUISITIVE_READER= "ACHIEVEMENT_ID_INQUISITIVE_READER";
    public static string BLIND_ROMANCE= "ACHIEVEMENT_ID_BLIND_ROMANCE";
    public static string SURPRISE_EXPERT= "ACHIEVEMENT_ID_SURPRISE_EXPERT";
    public static string DESTINED_LOVE= "ACHIEVEMENT_ID_DESTINED_LOVE";
    public static string SNEAKY_FRIENDS= "ACHIEVEMENT_ID_SNEAKY_FRIENDS";
    public static string SUCCESSFUL_STARTUP= "ACHIEVEMENT_ID_SUCCESSFUL_STARTUP";
    public static string FORTUNATE_GRADUATE= "ACHIEVEMENT_ID_FORTUNATE_GRADUATE";
    public static string CAFE_LOVE= "ACHIEVEMENT_ID_CAFE_LOVE";
    public static string BEST_FRIEND= "ACHIEVEMENT_ID_BEST_FRIEND";
    public static string DESI_GIRL= "ACHIEVEMENT_ID_DESI_GIRL";
    public static string THE_EXPLORER= "ACHIEVEMENT_ID_THE_EXPLORER";
    public static string INQUISITIVE_CHARMER= "ACHIEVEMENT_ID_INQUISITIVE_CHARMER";
    public static string FLIRT_DRESSER= "ACHIEVEMENT_ID_FLIRT_DRESSER";
    public static string CHIEF_INVESTIGATOR= "ACHIEVEMENT_ID_CHIEF_INVESTIGATOR";
    public static string TRUTH_UNVEILED= "ACHIEVEMENT_ID_TRUTH_UNVEILED";
}
