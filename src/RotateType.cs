/// <summary>
/// Rotation modes, with RotateNone as the default and RotateByTime as the last member.
/// </summary>
public enum RotateType
{
    RotateNone,
    RotateCCW,
    RotateCW,
    RotateByTime
};
