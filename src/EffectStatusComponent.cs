/*
 * Holds one boolean status; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Render]
[Event(EventTarget.Self)]
public class EffectStatusComponent : IComponent
{
    public bool Status;
}
