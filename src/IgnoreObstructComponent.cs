/*
 * Field-less Game flag, meaningful by its presence alone.
 */
using Entitas;

[Game]
public class IgnoreObstructComponent : IComponent
{
}
