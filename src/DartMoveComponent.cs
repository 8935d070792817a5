/*
 * Field-less Game flag that marks an entity by presence only.
 */
using Entitas;

[Game]
public class DartMoveComponent : IComponent
{
}
