/// <summary>
/// Obstacle condition; Normal is the zero default and Hurt is the only other state.
/// </summary>
public enum ObstacleStatus
{
    Normal,
    Hurt
}
