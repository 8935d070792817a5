/*
 * Static geometry helpers for slicing polygons stored as ShapePoint arrays. They find where a cut
 * segment crosses the polygon's edges, split the vertex list in two at a pair of crossing points,
 * ask a linked view's mesh creator whether a cut is allowed, and reject shapes with no area. Edges
 * run from each vertex to the next, and the last vertex joins back to the first. The static
 * scratch lists are shared by every call and reused from one call to the next.
 */
using System.Collections.Generic;
using iSlash;
using UnityEngine;
using UnityEngine.UI;

public class ShapeUtils
{
	/// <summary>
	/// Squared distances kept parallel to the caller's intersection list during GetIntersections
	/// and cleared when it finishes.
	/// </summary>
	protected static List<float> _tmpDistances = new List<float>(50);
    protected static List<ShapePoint> tempSliceList = new List<ShapePoint>(50);
	protected static List<ShapePoint> tempSliceList2 = new List<ShapePoint>(50);

    public static void Init() {
    }
    
	
	public static void GetIntersections(ShapePoint[] shapes, Vector2 startPoint, Vector2 endPoint, ref List<IntersectionPoint> intersectionList)
	{
		var vertexCount = shapes.Length;
		IntersectionPoint intersectionPoint;
		var distance = 0f;
		var pos = 0;
		//线段与物体的交点判定
		for (var i = 0; i < vertexCount; i++)
		{
			var shapePointOne = shapes[i];
			var shapePointTwo = shapes[(i + 1) % vertexCount];

			// SegmentsIntersection is called with a tolerance argument of 0.1, the same value
			// IsIntersected uses.
			bool isIntersected = SlashMath.SegmentsIntersection(startPoint, endPoint, shapePointOne, shapePointTwo, out intersectionPoint, 0.1f);
			//线段存在交点
			if (isIntersected)
			{
				distance = SlashMath.DistanceSquared(startPoint.x, startPoint.y, intersectionPoint.x, intersectionPoint.y);
				//进行距离排序
				pos = 0;
				// Insertion sort by squared distance from startPoint: the scan stops at the first
				// stored distance not smaller than the new one, so hits at distances 4 then 1 end
				// up ordered 1, 4. The scan bounds _tmpDistances by intersectionList.Count, so the
				// two lists stay aligned only when intersectionList is empty on entry.
				for (; pos < intersectionList.Count && distance > _tmpDistances[pos]; ++pos)
				{
					// nothing
				}

				// add to appropriate position
				_tmpDistances.Insert(pos, distance);
				intersectionList.Insert(pos, intersectionPoint);
			}
		}

		if (_tmpDistances.Count > 0)
			_tmpDistances.Clear();
	}

	/// <summary> 切割线和物体是否相交
	/// 
	/// </summary>
	/// <param name="shapes"></param>
	/// <param name="startPoint"></param>
	/// <param name="endPoint"></param>
	/// <returns></returns>
	public static bool IsIntersected(ShapePoint[] shapes, Vector2 startPoint, Vector2 endPoint)
	{
		IntersectionPoint intersectionPoint;
		int vertexCount = shapes.Length;
		for (int i = 0; i < vertexCount; i++)
		{
			ShapePoint shapePointOne = shapes[i];
			ShapePoint shapePointTwo = shapes[(i + 1) % vertexCount];
			if (SlashMath.SegmentsIntersection(startPoint, endPoint, shapePointOne, shapePointTwo, out intersectionPoint, 0.1f))
			{
				return true;
			}
		}
		return false;
	}

    private static int GetvertexIndex(ShapePoint[] shapes, IntersectionPoint intersectionPoint)
    {
        for (int i = 0; i < shapes.Length; i++)
        {
            ShapePoint point = shapes[i];

			// Matches by exact float equality against either the intersection's ox, oy or its x,
			// y. It returns the first matching vertex, or -1 if none matches.
			if(point.x == intersectionPoint.ox && point.y == intersectionPoint.oy)
			{
				//原本交点在线上
				return i;
			}
			
			if (point.x == intersectionPoint.x && point.y == intersectionPoint.y)
			{
				//目前交点在线上
				return i;
			}
        }

        return -1;
    }

	/// <summary>
	/// 是否可以对形状进行多边形切割，会影响切割后的形状列表
	/// </summary>
	/// <param name="startPoint"></param>
	/// <param name="endPoint"></param>
	/// <param name="shapes"></param>
	/// <param name="anticlockFlag"></param>
	/// <returns></returns>
	public static bool CanPolySlice(IntersectionPoint startPoint, IntersectionPoint endPoint, ShapePoint[] shapes
        ,out ShapePoint[] remainShapes, out ShapePoint[] removeShapes, out bool anticlockFlag)
	{
        removeShapes = null;
        remainShapes = null;

	    anticlockFlag = false;
        int vertexCount = shapes.Length;

        startPoint.index = GetvertexIndex(shapes, startPoint);
	    endPoint.index = GetvertexIndex(shapes, endPoint);

	    // Both intersections must coincide with existing vertices; otherwise nothing is split and
	    // both out arrays stay null.
	    if (startPoint.index == -1 || endPoint.index == -1)
	    {
	        return false;
	    }

	    tempSliceList.Clear();
	    tempSliceList2.Clear();

	    // The point with the lower vertex index becomes start, and anticlockFlag records whether
	    // that point was startPoint.
	    anticlockFlag = (startPoint.index < endPoint.index);
	    IntersectionPoint start, end;
	    if (anticlockFlag)
	    {
	        start = startPoint;
	        end = endPoint;
	    }
	    else
	    {
	        start = endPoint;
	        end = startPoint;
	    }

        int i = 0;
		int f_cut = shapes[start.index].cut;
		int s_cut = shapes[end.index].cut;
			
		// The cut marks given to the new points depend on whether the vertices at start and end
		// already carry cut 1 or 2.
		bool left = f_cut == 1 || f_cut == 2;
		bool right = s_cut == 1 || s_cut == 2;

	    ShapePoint shapePoint;
	    int index = 0;
        // The remaining shape takes the vertices up to start.index, then the two new points, then
        // jumps past end.index. With 6 vertices, start 1 and end 3, this gives v0, v1, S, E, v4,
        // v5, renumbered 0 to 5.
        for (; i < vertexCount; i++)
	    {
	        shapePoint = shapes[i];
	        shapePoint.index = index++;
	        tempSliceList.Add(shapePoint);
	        if (start.index == i)
	        {
	            tempSliceList.Add(new ShapePoint(start.x, start.y, ShapePointType.Normal, index++, (left ? 2 : 1)));
	            tempSliceList.Add(new ShapePoint(end.x, end.y, ShapePointType.Normal, index++, (right ? 2 : -1)));
	            i = end.index;
	        }
	    }

        index = 0;
        // The removed shape takes the start point, the vertices after start.index through
        // end.index, then the end point; the same example gives S, v2, v3, E.
        tempSliceList2.Add(new ShapePoint(start.x, start.y, ShapePointType.Normal, index++, (left ? 2 : -1)));
        for (i = start.index + 1;i<vertexCount;i++) {
	        shapePoint = shapes[i];
	        shapePoint.index = index++;
	        tempSliceList2.Add(shapePoint);
	        if (end.index == i)
	        {
	            tempSliceList2.Add(new ShapePoint(end.x, end.y, ShapePointType.Normal, index++, (right ? 2 : 1)));
	            break;
            }
        }
        // ToArray copies the scratch lists, so the returned arrays survive the next call's Clear.
        remainShapes = tempSliceList.ToArray();
        removeShapes = tempSliceList2.ToArray();
        return true;
	}


	public static bool DoesAllowCut(GameEntity main, Vector3 cutPointOne, Vector3 cutPointTwo, bool usingFirstShape, bool firstShapeIsToTheRightOfCut)
	{
	    // The view is taken from the first destroyed listener registered on the entity; a null
	    // view allows the cut.
	    var mainView = (GameEntityView) main.gameDestroyedListener.value[0];
	    
	    if (mainView== null)
	    {
	        return true;
	    }
		
	    return mainView.ShapeComponent.MeshCreator.DoesAllowCut(cutPointOne, cutPointTwo, usingFirstShape, firstShapeIsToTheRightOfCut);
	}

    //障碍物是否允许被切割
    public static bool DoesObstacleAllowCut(GameEntity obstacle, Vector3 cutPointOne, Vector3 cutPointTwo, bool usingFirstShape, bool firstShapeIsToTheRightOfCut) {
        // Because of the as cast, a listener that is not an ObstacleEntityView, or one without a
        // ShapeComponent, also allows the cut.
        var obsView = obstacle.gameDestroyedListener.value[0] as ObstacleEntityView;

        if (obsView == null || obsView.ShapeComponent == null) {
            return true;
        }

        return obsView.ShapeComponent.MeshCreator.DoesAllowCut(cutPointOne, cutPointTwo, usingFirstShape, firstShapeIsToTheRightOfCut);
    }


    /// <summary>
	/// 判断形状是否可以被切割
	/// </summary>
	/// <param name="shapePoint">形状</param>
	/// <returns></returns>
    public static bool IsValidPolygon(ShapePoint[] shapePoint)
	{
		var bounds = SlashMath.GetBound(shapePoint);

		// Both bound extents must be positive, so a polygon whose points all lie on one horizontal
		// or vertical line is rejected.
		if (bounds.width > 0f && bounds.height > 0f)
		{
			return true;
		}
	    return false;
	}
}
