/*
 * Game component with a speed, a rotate value and a RotateType.
 */
using Entitas;

[Game]
public class PathInfoComponent : IComponent
{
    public float Speed;
    public float RotateValue;
    public RotateType Type;
}
