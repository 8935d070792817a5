/*
 * Holds one float rotation value; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Event(EventTarget.Self)]
public class RotateComponent : IComponent
{
    public float Value;
}
