/*
 * Holds a Color in Game and Render; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
[Render]
[Event(EventTarget.Self)]
public class ColorComponent : IComponent
{
    public Color Color;
}
