/*
 * Game component with total and elapsed explode time plus a DoomDartStatus.
 */
using Entitas;

[Game]
public class DartDoomComponent : IComponent
{
    public float ExplodeTime;
    public float ElapsedExplodeTime;
    public DoomDartStatus Status;
}
