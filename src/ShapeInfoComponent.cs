/*
 * Current and removed ShapePoint arrays plus the original and current area.
 */
using Entitas;
using iSlash;

[Game]
public class ShapeInfoComponent : IComponent
{
    public ShapePoint[] shapes;
    public ShapePoint[] removeShapes;
    public float originArea;
    public float currentArea;
}
