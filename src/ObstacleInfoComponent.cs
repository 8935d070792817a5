/*
 * Game component wrapping one ObstacleInfo value.
 */
using Entitas;

[Game]
public class ObstacleInfoComponent : IComponent
{
    public ObstacleInfo Info;
}
