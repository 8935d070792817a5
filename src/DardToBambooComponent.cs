/*
 * Game-context component that carries a single integer, ToDartID.
 */
using Entitas;

[Game]
public class DardToBambooComponent : IComponent
{
    public int ToDartID;
}
