/*
 * Empty component with no fields and no context attribute.
 */
using Entitas;

public class MainInfoComponent : IComponent
{
}
