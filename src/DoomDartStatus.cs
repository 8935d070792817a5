/// <summary>
/// Status steps for a Doom dart, starting from the default Normal.
/// </summary>
public enum DoomDartStatus
{
    Normal,
    Beeping,
    WillExplode
}
