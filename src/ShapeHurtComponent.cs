/*
 * Game component with a start time, duration, interval and an ObstacleStatus.
 */
using Entitas;

[Game]
public class ShapeHurtComponent : IComponent
{
    public float StartTime;
    public float Duration;
    public float IntervalTime;
    public ObstacleStatus Status;
}
