/*
 * Game component holding a single integer field, ComponentID.
 */
using Entitas;

[Game]
public class DartFissionRecoveryComponent : IComponent
{
    public int ComponentID;
}
