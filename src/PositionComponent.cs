/*
 * Holds a Vector2 position in Game and Render; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
[Render]
[Event(EventTarget.Self)]
public class PositionComponent : IComponent
{
    public Vector2 Position;
}
