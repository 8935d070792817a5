/*
 * Game component with a table id, speed, radius and Hierarchy integer.
 */
using Entitas;

[Game]
public class DartInfoComponent : IComponent
{
	public int TableID;
	public float Speed;
	public float Radius;
	public int Hierarchy;
}
