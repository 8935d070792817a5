/*
 * Render-context component holding one float, Value.
 */
using Entitas;

[Render]
public class HeadingComponent : IComponent
{
    public float Value;
}
