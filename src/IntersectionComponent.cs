/*
 * Single Input-context component holding the list of intersection points and the last point.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using iSlash;
using System.Collections.Generic;

[Input]
[Unique]
public class IntersectionComponent : IComponent
{
    public List<IntersectionPoint> IntList;
    public IntersectionPoint LastPoint;
}
