/*
 * Holds a frame number in the Game and Render contexts.
 */
using Entitas;

[Game]
[Render]
public class DestroyFrameComponent : IComponent
{
    public int Frame;
}
