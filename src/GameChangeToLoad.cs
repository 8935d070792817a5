/*
 * Event requesting a switch to loading for one DRLevels row, which is stored once and exposed
 * read-only through Level.
 */
using GameFramework.Event;
using BralaVik;
using UnityGameFramework.Runtime;

public class GameChangeToLoad : GameEventArgs
{
    public GameChangeToLoad(DRLevels level)
    {
        Level = level;
    }

    public DRLevels Level { get; private set; }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }

    public static readonly int EventId = typeof(GameChangeToLoad).GetHashCode();
}
