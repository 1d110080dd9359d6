/// <summary>
/// Game-wide state shared by the scripts: the prefs password, the menu and start flags, and the
/// current level's rules.
/// </summary>
public static class Global
{
    public static string PASSWORD = "levelPrefs";
    public static bool ismainMenu;
    public static bool isGameStart;
    public static bool useTimer;
    public static float playerHealth;
    public static float playerHealthDecRatio;
    public static int targetKill;
}
