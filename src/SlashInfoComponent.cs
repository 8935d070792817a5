/*
 * Unique Game component with a SlashStatus and the first intersection time.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class SlashInfoComponent : IComponent
{
    public SlashStatus Status;
    public float FirstIntersectionTime;
}
