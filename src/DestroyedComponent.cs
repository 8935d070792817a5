/*
 * Holds a DestroyType; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Render]
[Event(EventTarget.Self)]
public class DestroyedComponent : IComponent
{
    public DestroyType Type;
}
