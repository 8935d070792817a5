/*
 * Field-less Game flag; the component's presence is its only data.
 */
using Entitas;

[Game]
public class DartDragonComponent : IComponent
{
}
