/*
 * Unique GameInfo data with an Add flag and a Count; changes raise an event for any-entity
 * listeners.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[GameInfo]
[Unique]
[Event(EventTarget.Any)]
public class ItemShieldComponent : IComponent
{
    public bool Add;
    public int Count;
}
