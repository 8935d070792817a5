/*
 * Integer ID with a primary index, so each ID maps to exactly one entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class IDComponent : IComponent
{
    [PrimaryEntityIndex]
    public int ID;
}
