/*
 * Payload-free event for a finished tutorial, identified only by its type-hash EventId.
 */
using GameFramework.Event;

public class TutorialDoneEventArgs : GameEventArgs
{
    public TutorialDoneEventArgs()
    {}
    public override void Clear()
    {}
    
    public override int Id
    {
        get { return EventId;}
    }

    public static readonly int EventId = typeof(TutorialDoneEventArgs).GetHashCode();
}
