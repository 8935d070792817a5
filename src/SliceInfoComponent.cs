/*
 * Current and total area in GameInfo; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[GameInfo]
[Event(EventTarget.Self)]
public class SliceInfoComponent : IComponent
{
    public float CurrentArea;
    public float TotalArea;
}
