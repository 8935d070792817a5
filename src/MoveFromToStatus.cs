/// <summary>
/// Two-way flag for which end of a from-to movement applies.
/// </summary>
public enum MoveFromToStatus
{
    From,
    To
}
