/*
 * Holds FissionSpeed and MotherComponentID, with no context attribute.
 */
using Entitas;

public class DartFissionChildComponent : IComponent
{
    public float FissionSpeed;
    public int MotherComponentID;
}
