/// <summary>
/// Slash state with two members; Normal is the zero default and Slashing is the other.
/// </summary>
public enum SlashStatus
{
    Normal,
    Slashing
}
