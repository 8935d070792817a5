/*
 * Stores MotherComponentID and a float Distance for a Game entity.
 */
using Entitas;

[Game]
public class DartDragonChildComponent : IComponent
{
    public int MotherComponentID;
    public float Distance;
}
