/*
 * Event carrying a TutorialInfo for a tutorial step. The info is stored privately and exposed only
 * through the read-only Info property.
 */
using GameFramework.Event;
using UnityEngine;

public class TutorialCreateEventArgs : GameEventArgs
{
    private TutorialInfo _Info;
    
    public TutorialCreateEventArgs(TutorialInfo Info)
    {
        _Info = Info;
    }

    public TutorialInfo Info
    {
        get{
            return _Info;
        }
    }
    
    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId;}
    } 
    
    public static readonly int EventId = typeof(TutorialCreateEventArgs).GetHashCode();
}
