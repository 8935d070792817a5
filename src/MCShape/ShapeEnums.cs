/*
 * Cut direction options and the four shape layers, declared in order from SubLayer to SupperLayer.
 */
namespace MCShape
{
    public enum CutType
    {
        None,
        Clockwise,
        CounterClockwise,
        Both
    }

    public enum ShapeLayer
    {
        SubLayer,
        BaseLayer,
        UpperLayer,
        SupperLayer
    }
}
