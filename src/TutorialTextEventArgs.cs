/*
 * Event that shows or hides tutorial text for a TutorialInfo. IsShow is a method rather than a
 * property, and it returns the flag set in the constructor.
 */
using GameFramework.Event;
using UnityEngine;

public class TutorialTextEventArgs : GameEventArgs
{
    private bool isShow;
    private TutorialInfo _Info;
    
    public TutorialTextEventArgs(bool isShow, TutorialInfo Info)
    {
        _Info = Info;
        this.isShow = isShow;
    }
    
    public  TutorialInfo Info
    {
        get { return _Info; }
    }

    public bool IsShow()
    {
        return isShow;
    }

    public override void Clear()
    {
    }
    
    public override int Id
    {
        get { return EventId;}
    }

    public static readonly int EventId = typeof(TutorialTextEventArgs).GetHashCode();
}
