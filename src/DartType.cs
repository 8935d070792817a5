/// <summary>
/// Kinds of dart, with None as the default; the three Child members mirror Doom, Dragon and
/// Fession.
/// </summary>
public enum DartType
{
    None,
    Standard,
    Doom,
    Dragon,
    Path,
    Fession,
    DoomChild,
    DragonChild,
    FessionChild
}
