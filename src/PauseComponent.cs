/*
 * Unique GameInfo component that keeps a time scale as OldTimeScale.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[GameInfo]
[Unique]
public class PauseComponent : IComponent
{
    public float OldTimeScale;
}
