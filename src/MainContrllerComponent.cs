/*
 * Unique Game component holding a BaseController reference.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class MainContrllerComponent : IComponent
{
    public BaseController Controller;
}
