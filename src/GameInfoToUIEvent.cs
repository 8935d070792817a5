/*
 * Event sending the current and total area to the UI; both sit in readonly fields, so an instance
 * never changes after construction.
 */
using GameFramework.Event;
using UnityEngine;

public class GameInfoToUIEvent : GameEventArgs
{
    private readonly float _totalArea;
    private readonly float _curArea;
    
    /// <summary>
    /// The arguments come current first, then total, which is the reverse of the field
    /// declarations.
    /// </summary>
    public GameInfoToUIEvent(float curArea, float totalArea)
    {
        _curArea=curArea;
        _totalArea=totalArea;
    }

    public override void Clear()
    {
       
    }

    public override int Id
    {
        get { return EventId; }
    }

    public float CurArea
    {
        get { return _curArea; }
    }

    public float TotalArea
    {
        get{ return _totalArea; }
    }

    public static readonly int EventId = typeof(GameInfoToUIEvent).GetHashCode();
}
