/*
 * Field-less Game flag; only its presence on an entity matters.
 */
using Entitas;

[Game]
public class DartIgnoreObstacleComponent : IComponent
{
}
