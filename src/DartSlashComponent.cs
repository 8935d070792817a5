/*
 * Game component holding a single boolean, CanSlash, per entity.
 */
using Entitas;

[Game]
public class DartSlashComponent : IComponent
{
	public bool CanSlash;
}
