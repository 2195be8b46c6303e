public static class Constants
{
    // Index into LocalisedString.valueStr.
    public static int CurrentLanguageIndex = 0;

    // Sessions that still show the tutorial.
    public const int GameSessionCountConst = 2;

    // Set while a restart is loading the scene.
    public static bool GameIsStarting;
}
