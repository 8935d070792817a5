/*
 * Field-less unique Game flag, so at most one entity carries it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class ItemPowerBladeComponent : IComponent
{
}
