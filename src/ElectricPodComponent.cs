/*
 * Game component holding one float, radius.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ElectricPodComponent : IComponent
{
    public float radius;
}
