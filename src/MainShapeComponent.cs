/*
 * Game component storing a ShapePoint array, OriginVetices.
 */
using iSlash;
using Entitas;

[Game]
public class MainShapeComponent : IComponent
{
    public ShapePoint[] OriginVetices;
}
