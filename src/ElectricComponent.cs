/*
 * Game component holding two integers, PodComponentID1 and PodComponentID2.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class ElectricComponent : IComponent
{
    public int PodComponentID1;
    public int PodComponentID2;
}
