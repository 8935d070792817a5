/*
 * Game component for one cut: two ShapePoint arrays, the segment endpoints, two flags and an
 * interval. Changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using iSlash;
using UnityEngine;

[Game]
[Event(EventTarget.Self)]
public class CutInfoComponent : IComponent
{
    public ShapePoint[] shapePoints1;
    public ShapePoint[] shapePoints2;
    public Vector2 point1;
    public Vector2 point2;
    public bool usingFirstShape;
    public bool firstShapeIsToTheRightOfCut;
    public float cutInterval;
}
