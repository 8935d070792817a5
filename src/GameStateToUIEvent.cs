/*
 * Event pushing a BattleState value to the UI. The state is held in a readonly field and read
 * through State.
 */
using GameFramework.Event;

public class GameStateToUIEvent : GameEventArgs
{
    private readonly BattleState _battleState;

    public GameStateToUIEvent(BattleState state)
    {
        _battleState = state;
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }

    public BattleState State
    {
        get { return _battleState; }
    }

    public static readonly int EventId = typeof(GameStateToUIEvent).GetHashCode();
}
