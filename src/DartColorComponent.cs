/*
 * Holds a Color and an interval time; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
[Event(EventTarget.Self)]
public class DartColorComponent : IComponent
{
    public Color Color;
    public float IntervalTime;
}
