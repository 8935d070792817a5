/// <summary>
/// Keys for counted game info values, with DartCount as the zero default.
/// </summary>
public enum GameInfoType 
{
    DartCount,
    ObstacleCount,
    HitObstacleCount,
    BambooDartCount
}
