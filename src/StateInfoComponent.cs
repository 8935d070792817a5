/*
 * Unique GameInfo BattleState; changes raise an event on its entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[GameInfo]
[Event(EventTarget.Self)]
[Unique]
public class StateInfoComponent : IComponent
{
    public BattleState State;
}
