using iSlash;
using UnityEngine;
using Xunit;

public class SlicingMathTests
{
    // An L shape: the 4 x 4 square with its top-right 2 x 2 corner taken out, area 12.
    private static readonly ShapePoint[] LShape =
    {
        new ShapePoint(0, 0, ShapePointType.Normal), new ShapePoint(4, 0, ShapePointType.Normal),
        new ShapePoint(4, 2, ShapePointType.Normal), new ShapePoint(2, 2, ShapePointType.Normal),
        new ShapePoint(2, 4, ShapePointType.Normal), new ShapePoint(0, 4, ShapePointType.Normal),
    };

    [Fact]
    public void AreaOfAConcaveShapeIgnoresWinding()
    {
        Assert.Equal(12f, SlashMath.PolyArea(LShape), 4);
        ShapePoint[] reversed = (ShapePoint[]) LShape.Clone();
        System.Array.Reverse(reversed);
        Assert.Equal(12f, SlashMath.PolyArea(reversed), 4);
    }

    [Fact]
    public void PointInPolygonTellsTheCutOutCornerFromTheShape()
    {
        Assert.True(SlashMath.PointInPolygon(new Vector2(1, 3), LShape));
        Assert.True(SlashMath.PointInPolygon(new Vector2(3, 1), LShape));
        Assert.False(SlashMath.PointInPolygon(new Vector2(3, 3), LShape));
        Assert.False(SlashMath.PointInPolygon(new Vector2(-1, 1), LShape));
    }

    [Fact]
    public void CrossingSegmentsMeetWhereWorkedOutByHand()
    {
        // y = x from (0,0) to (4,4) and the horizontal y = 1 from (-1,1) to (5,1) meet at (1,1).
        Assert.True(SlashMath.SegmentsIntersection(new Vector2(0, 0), new Vector2(4, 4), new Vector2(-1, 1), new Vector2(5, 1), out Vector2 point));
        Assert.Equal(1f, point.x, 4);
        Assert.Equal(1f, point.y, 4);
        Assert.False(SlashMath.SegmentsIntersection(new Vector2(0, 0), new Vector2(4, 4), new Vector2(2, 0), new Vector2(5, 0), out _));
    }

    [Fact]
    public void WalkingASplineBackwardSumsTheSegmentsBehind()
    {
        // Four segments of lengths 1, 2, 3 and 4, a quarter of the range each. Back from 0.75 by
        // 3: the segment behind (0.5..0.75) is 3 long, so one quarter back is enough.
        float percent = SlashMath.SplinePercentWithConstantSpeed(new float[] { 1, 2, 3, 4 }, 0.75f, -3, out float travelled);
        Assert.Equal(0.5f, percent, 4);
        Assert.Equal(-3f, travelled, 4);
    }
}
