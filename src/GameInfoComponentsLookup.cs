/// <summary>
/// Gives each component of the GameInfo context a fixed integer index, and keeps two tables of
/// names and types that the context and matcher read by that index. Entry N of componentNames and
/// entry N of componentTypes must describe the constant whose value is N. For example, Pause is 6,
/// so componentNames[6] is "Pause" and componentTypes[6] is PauseComponent.
/// </summary>
public static class GameInfoComponentsLookup {

    public const int Asset = 0;
    public const int GameInfoTeardownListener = 1;
    public const int GameTips = 2;
    public const int GameTipsListener = 3;
    public const int ItemShield = 4;
    public const int ItemShieldListener = 5;
    public const int Pause = 6;
    public const int SliceInfo = 7;
    public const int SliceInfoListener = 8;
    public const int StateInfo = 9;
    public const int StateInfoListener = 10;
    public const int Teardown = 11;
    public const int Vibrate = 12;
    public const int VibrateListener = 13;

    /// <summary>
    /// Sizes each entity's component array and must equal the length of both tables. Adding a
    /// component therefore takes a new constant, a higher count, and an entry at the same position
    /// in each table.
    /// </summary>
    public const int TotalComponents = 14;

    public static readonly string[] componentNames = {
        "Asset",
        "GameInfoTeardownListener",
        "GameTips",
        "GameTipsListener",
        "ItemShield",
        "ItemShieldListener",
        "Pause",
        "SliceInfo",
        "SliceInfoListener",
        "StateInfo",
        "StateInfoListener",
        "Teardown",
        "Vibrate",
        "VibrateListener"
    };

    public static readonly System.Type[] componentTypes = {
        typeof(AssetComponent),
        typeof(GameInfoTeardownListenerComponent),
        typeof(GameTipsComponent),
        typeof(GameTipsListenerComponent),
        typeof(ItemShieldComponent),
        typeof(ItemShieldListenerComponent),
        typeof(PauseComponent),
        typeof(SliceInfoComponent),
        typeof(SliceInfoListenerComponent),
        typeof(StateInfoComponent),
        typeof(StateInfoListenerComponent),
        typeof(TeardownComponent),
        typeof(VibrateComponent),
        typeof(VibrateListenerComponent)
    };
}
