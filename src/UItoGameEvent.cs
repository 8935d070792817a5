/*
 * Event carrying a BridgeState, held in a readonly field and exposed through State, so it cannot
 * change after construction.
 */
using GameFramework.Event;
using UnityEngine;

public class UItoGameEvent : GameEventArgs
{
    private readonly BridgeState _bridgeState;

    public UItoGameEvent(BridgeState bridgeState)
    {
        _bridgeState = bridgeState;
    }

    public override void Clear()
    {

    }
    public override int Id
    {
        get { return EventId; }
    }

    /// <summary>
    /// Game的状态
    /// </summary>
    public BridgeState State
    {
        get { return _bridgeState; }
    }

    /// <summary>
    /// Taken once from the type's hash and returned by Id.
    /// </summary>
    public static readonly int EventId = typeof(UItoGameEvent).GetHashCode();
}
