/*
 * Cuts a 2D polygon of ShapePoints along a line segment into two point lists and picks which one
 * stays. Slice drops consecutive duplicate points and renumbers the rest. It then finds where the
 * segment crosses the outline and keeps two crossings. GetSlices builds both sub-polygons around
 * new cut points and asks AreAddedEdgesTangled whether the edges at those points cross the
 * outline. Every method shares the static scratch lists, so one Slice call must finish before the
 * next begins.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using iSlash;

public class MeshCreatorHelper
{
	public static void Init()
	{
	}

	/// <summary>
	/// Tests three edges, previous→index1, index1→index2 and index2→next, against each outline edge
	/// that shares no endpoint with them, and returns true on the first crossing. A missing cut
	/// point (-1) counts as tangled. The swap puts index1 first but leaves a wrapping pair alone.
	/// Example: with 5 points, index1 4 and index2 0 give edges 3→4, 4→0 and 0→1.
	/// </summary>
	private static bool AreAddedEdgesTangled(List<ShapePoint> shapePoints, int index1, int index2)
	{ 
		if(index1 == index2) { Debug.LogError(string.Format("AreAddedEdgesTangled - index1 == index2 == {0}", index1)); }
		
		if(index1 == -1 || index2 == -1) { return true; }
		if(index1 > index2 && index2 != 0) { SlashUtils.Swap(ref index1, ref index2); }

        int point0 = index1 == 0 ? shapePoints.Count - 1 : index1 - 1;
        int point3 = index2 == shapePoints.Count - 1 ? 0 : index2 + 1; 
	 
		Vector2 vert0 = shapePoints[point0].ToVector2();
		Vector2 vert1 = shapePoints[index1].ToVector2();
		Vector2 vert2 = shapePoints[index2].ToVector2();
		Vector2 vert3 = shapePoints[point3].ToVector2();

		int count = shapePoints.Count;
		bool isEdgeTangled = false;

		// Each i stands for the outline edge i→i+1, and the last edge closes back to point 0.
		for(int i = 0; i < count; ++i)
		{
			ShapePoint p1 = shapePoints[i];
			ShapePoint p2 = shapePoints[(i + 1) % count];
			IntersectionPoint p;
			
			if(ShouldCheckWhetherEdgeTangled(count, point0, i) &&
				SlashMath.SegmentsIntersection(vert0, vert1, p1, p2, out p)) 
			{ 
				isEdgeTangled =  true;
				break;
			}

			if(ShouldCheckWhetherEdgeTangled(count, index1, i) &&
				SlashMath.SegmentsIntersection(vert1, vert2, p1, p2, out p)) 
			{ 
				isEdgeTangled =  true;
				break;
			}

			if(ShouldCheckWhetherEdgeTangled(count, index2, i) &&
				SlashMath.SegmentsIntersection(vert2, vert3, p1, p2, out p)) 
			{ 
				Debug.Log(string.Format("{0}, {1} == {2}, {3}", vert2, vert3, p1 , p2));
				isEdgeTangled =  true;
				break;
			}
		} 

		return isEdgeTangled;
	}

	private static void CleanUpAfterSliceFalse()
	{
		tmpIntersections.Clear();
		distanceOrderedIntersections.Clear();
	}

	/// <summary>
	/// Compacts runs of consecutive equal points in place and keeps the first point of each run.
	/// The last and first points are not compared. Each kept point after the first gets its new
	/// position as index. Example: A,A,B,C,C becomes A,B,C, and B and C get indices 1 and 2.
	/// </summary>
	private static void ClearDublicatePoints(ref List<ShapePoint> array)
	{
		if(array.Count > 1)
		{
			int i = 0;
			for (int mainIndex = 1; mainIndex < array.Count; mainIndex++)
			{
                var point = array[mainIndex];

				if (array[i].x != point.x ||
					array[i].y != point.y)
				{
					if (i != mainIndex)
					{
						point.index = i + 1;
						array[i + 1] = point;
					}
					i++;
				}
			}

			// i is the last kept slot, so i+1 is the kept count and the tail after it is removed.
			i++;
			if (i < array.Count)
				array.RemoveRange(i, array.Count - i);
		}
	}

	/// <summary>
	/// Returns the first shape point whose coordinates exactly equal either the intersection's (ox,
	/// oy) or its (x, y). Returns -1 when none match, which makes GetSlices fail.
	/// </summary>
	private static int GetRealPointIndex(IntersectionPoint intersectionPoint, ShapePoint[] shapePoints)
	{
		for (int i = 0; i < shapePoints.Length; i++)
		{
			ShapePoint point = shapePoints[i];

			if (point.x == intersectionPoint.ox &&
			    point.y == intersectionPoint.oy)
				return i;
			else if (point.x == intersectionPoint.x &&
			         point.y == intersectionPoint.y)
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Fills intersections in outline edge order and distanceOrderedIntersections by squared
	/// distance from point1, both holding the same points. A crossing equal in x and y to one
	/// already found, such as a hit on a vertex shared by two edges, is kept only once.
	/// </summary>
	private static void GetSegmentIntersectionPoints(
		Vector2 point1, 
		Vector2 point2, 
		ShapePoint[] shapePoints, 
		List<IntersectionPoint> intersections, 
		List<IntersectionPoint> distanceOrderedIntersections, 
		MCShape.ShapeLayer shapeLayer)
	{
		intersections.Clear();
		tmpIntersections.Clear();
		distanceOrderedIntersections.Clear();

		int length = shapePoints.Length;
		float distance = 0;
		int i = 0;

		bool containsPoint = false;
		for (int index = 0; index < length; index++)
		{
			IntersectionPoint intersection;
			var p1 = shapePoints[index];
			var p2 = shapePoints[(index + 1) % length];

			if (SlashMath.SegmentsIntersection(point1, point2, p1, p2, out intersection, 0f))
			{
				containsPoint = false;

				foreach (var intersectionItem in intersections)
				{
					if (intersectionItem.x == intersection.x &&
					    intersectionItem.y == intersection.y)
					{
						containsPoint = true;
						break;
					}
				}

				if (!containsPoint)
				{
					distance = SlashMath.DistanceSquared(point1, intersection.ToVector2());
					
					i = 0;
					// Insertion sort that finds the first stored distance not smaller than the new
					// one and inserts at that slot in both parallel lists. Example: stored 1 and 9
					// with a new 4 gives slot 1.
					for (; i < tmpDistances.Count && distance > tmpDistances[i]; i++) { }
					tmpDistances.Insert(i, distance);
					distanceOrderedIntersections.Insert(i, intersection);

					intersections.Add(intersection);
				}
			}
		}

		tmpDistances.Clear();
	}

	/// <summary>
	/// Orders the two intersections so iPoint1 has the lower shape index. slice1 runs from point 0
	/// to iPoint1's point, adds cut points at both intersections, then goes on after iPoint2's
	/// point. slice2 is a cut point at iPoint1, the points after it up to iPoint2's point, then a
	/// cut point at iPoint2. Example with 6 points and indices 1 and 4: slice1 is p0,p1,c1,c2,p5
	/// and slice2 is c1,p2,p3,p4,c2.
	/// </summary>
	private static GetSlicesResult GetSlices(
		IntersectionPoint point1, 
		IntersectionPoint point2, 
		ShapePoint[] shapePoints,
		out ShapePoint[] slices1, out ShapePoint[] slices2, 
		out bool firstShapeIsToTheRightOfCut)
	{
		slices1 = slices2 = null;
		var ret = new GetSlicesResult();
		
		point1.index = GetRealPointIndex(point1, shapePoints);
		point2.index = GetRealPointIndex(point2, shapePoints);
		firstShapeIsToTheRightOfCut = false;

		if (point1.index == -1 || point2.index == -1)
		{
			ret.success = false;
			return ret;
		}
		firstShapeIsToTheRightOfCut = true;

		int length = shapePoints.Length;
		IntersectionPoint iPoint1;
		IntersectionPoint iPoint2;

		if (point1.index < point2.index)
		{
			iPoint1 = point1;
			iPoint2 = point2;
		}
		else
		{
			iPoint1 = point2;
			iPoint2 = point1;
		}

		int iPoint1Cut = shapePoints[iPoint1.index].cut;
		int iPoint2Cut = shapePoints[iPoint2.index].cut;
		
		// A point already marked cut 1 or 2 makes the new point at its place cut 2; otherwise the
		// new points get 1 or -1 as below.
		bool isPoint1Cut = iPoint1Cut == 1 || iPoint1Cut == 2;
		bool isPoint2Cut = iPoint2Cut == 1 || iPoint2Cut == 2;
		
		ShapePoint point;
		int index = 0;

		ShapePoint r1p1 = ShapePoint.zero;
		ShapePoint r1p2 = ShapePoint.zero;
		ShapePoint cutPoint1 = default(ShapePoint);
		ShapePoint cutPoint2 = default(ShapePoint);
		// Coordinates and index of -1 mark a cut point not yet placed.
		cutPoint1.x = -1f;
		cutPoint1.y = -1f;
		cutPoint2.x = -1f;
		cutPoint2.y = -1f;
		r1p1.index = -1;
		r1p2.index = -1;
		cutPoint1.index = -1;
		cutPoint2.index = -1;

		for (int i = 0; i < length; i++)
		{
			point = shapePoints[i];
			// Slice renumbers the points first, so a mismatch here is only logged.
			if(point.index != i) { Debug.LogError(string.Format("{0}, {1}", point.index, i)); }

			point.index = index++;
			tmpSlicePoints1.Add(point);

			if (iPoint1.index == i)
			{
				r1p1 = new ShapePoint(iPoint1.x, iPoint1.y, ShapePointType.Normal, index++, isPoint1Cut ? 2 : 1);
				r1p2 = new ShapePoint(iPoint2.x, iPoint2.y, iPoint2.type, index++, isPoint2Cut ? 2 : -1);

				tmpSlicePoints1.Add(r1p1);
				tmpSlicePoints1.Add(r1p2);

				// Jumping to iPoint2's index makes the next pass start after it, so the points
				// between the two intersections are left out of slice1.
				i = iPoint2.index;

				cutPoint1 = r1p1;
				cutPoint2 = r1p2;
			}
		}

		int count = tmpSlicePoints1.Count;
		ClearDublicatePoints(ref tmpSlicePoints1);

		// Removing duplicates shifts positions, so the cut points are looked up again by
		// coordinates to get their new indices.
		if (tmpSlicePoints1.Count != count)
		{
			count = tmpSlicePoints1.Count;
			for (int i = 0; i < count; i++)
			{
				point = tmpSlicePoints1[i];

				if (cutPoint1.x == point.x &&
				    cutPoint1.y == point.y)
				{

					cutPoint1 = point;
				}
				if (cutPoint2.x == point.x &&
				    cutPoint2.y == point.y)
				{
					cutPoint2 = point;
				}
			}
		}
		ret.isSlice1Tangled = AreAddedEdgesTangled(tmpSlicePoints1, cutPoint1.index, cutPoint2.index);

		index = 0;	
		var r2p1 = new ShapePoint(iPoint1.x, iPoint1.y, iPoint1.type, index++, isPoint1Cut ? 2 : -1);
		tmpSlicePoints2.Add(r2p1);

		cutPoint1 = r2p1;
		for (int i = iPoint1.index + 1; i < length; i++)
		{
			point = shapePoints[i];
			point.index = index++;
			tmpSlicePoints2.Add(point);

			if (iPoint2.index == i)
			{
				r2p1 = new ShapePoint(iPoint2.x, iPoint2.y, ShapePointType.Normal, index++, isPoint2Cut ? 2 : 1);
				cutPoint2 = r2p1;
				tmpSlicePoints2.Add(r2p1);
				break;
			}
		}

		count = tmpSlicePoints2.Count;
		ClearDublicatePoints(ref tmpSlicePoints2);

		if (tmpSlicePoints2.Count != count)
		{
			count = tmpSlicePoints2.Count;
			for (int i = 0; i < count; i++)
			{
				point = tmpSlicePoints2[i];
				if (cutPoint1.x == point.x &&
				    cutPoint1.y == point.y)
				{
					cutPoint1 = point;
				}
				if (cutPoint2.x == point.x &&
				    cutPoint2.y == point.y)
				{
					cutPoint2 = point;
				}
			}
		}
		ret.isSlice2Tangled = AreAddedEdgesTangled(tmpSlicePoints2, cutPoint1.index, cutPoint2.index);

		ClearDublicatePoints(ref tmpSlicePoints1);
		ClearDublicatePoints(ref tmpSlicePoints2);

		slices1 = tmpSlicePoints1.ToArray();
		slices2 = tmpSlicePoints2.ToArray();

		// The scratch lists are emptied after copying so the next call starts empty.
		tmpSlicePoints1.Clear();
		tmpSlicePoints2.Clear();

		ret.success = true;
		return ret;
	}

	private static bool IsMidOfIntersectionPointsContained(IntersectionPoint p1, IntersectionPoint p2, ShapePoint[] points)
	{
		Vector2 mid = new Vector2((p1.x + p2.x) * .5f, (p1.y + p2.y) * .5f);
		return SlashMath.PointInPolygon(mid, points);
	}

	/// <summary>
	/// Checks neighbouring pairs in list order and returns true at the first pair whose midpoint
	/// SlashMath.PointInPolygon puts inside the polygon. Fewer than two points give false.
	/// </summary>
	private static bool IsThereValidIntersectionsForCut(List<IntersectionPoint> iPoints, ShapePoint[] shapePoints)
	{
		if (iPoints.Count >= 2)
		{
			for (int i = 0; i < iPoints.Count - 1; i++)
			{
				if (IsMidOfIntersectionPointsContained(iPoints[i], iPoints[i + 1], shapePoints))
				{
					return true;
				}	
			}

		}

		return false;
	}

	/// <summary>
	/// Outcome of GetSlices: whether both slices were built, and whether the edges at each slice's
	/// cut points cross that slice's outline.
	/// </summary>
	private struct GetSlicesResult
	{
		public bool success;
		public bool isSlice1Tangled;
		public bool isSlice2Tangled;
	}

	/// <summary>
	/// Scratch lists shared by all methods here; Slice clears every one of them on entry.
	/// </summary>
	private static List<IntersectionPoint> tmpIntersections = new List<IntersectionPoint>(5);
	private static List<IntersectionPoint> distanceOrderedIntersections = new List<IntersectionPoint>(5); 
	private static List<float> tmpDistances = new List<float> (100);
	private static List<ShapePoint> tmpSlicePoints1 = new List<ShapePoint> (100);
	private static List<ShapePoint> tmpSlicePoints2 = new List<ShapePoint> (100);
	
	

	/// <summary>
	/// Returns false when outline edge i is the edge starting at edgeToCheckStartIndex or one of
	/// its two neighbours, wrapping at both ends. Example with 5 points and start 4: i of 4, 3 and
	/// 0 are skipped.
	/// </summary>
	private static bool ShouldCheckWhetherEdgeTangled(int length, int edgeToCheckStartIndex, int i)
	{
		 // sharing the same point
		if(edgeToCheckStartIndex == i) { return false; }
		else if(edgeToCheckStartIndex == 0) 
		{ 
			// check if checking the first and last edges
			if(i == length - 1) { return false; }
		}
		else if(i == edgeToCheckStartIndex - 1) { return false; } // checking the previous edge

		if(edgeToCheckStartIndex == length - 1) 
		{ 
			// check if checking the first and last edges
			if(i == 0) { return false; }
		}
		else if(edgeToCheckStartIndex + 1 == i) { return false; } // checking the next edge

		return true;
	}

	public struct SliceResult
	{
		public bool success;
		public bool mainShapeTangled;
		
		public SliceResult(bool _success, bool _mainShapeTangled)
		{
			success = _success;
			mainShapeTangled = _mainShapeTangled;
		}
	}

	/// <summary>
	/// Cuts shapePoints along the segment between the x and y of the two 3D points. Except when the
	/// removed slice is too small, a failed cut sets the outs to null and IntersectionPoint.zero.
	/// mainShapeTangled is set only when the kept slice fails the tangle test.
	/// </summary>
	public static SliceResult Slice(
		Vector3 point1_3d, Vector3 point2_3d, 
		bool usingFirstShape, 
		bool firstShapeIsToTheRightOfCut,
		ShapePoint[] shapePoints, 
		ShapePoint[] removedBoundaryShapePoints_unused,
		out ShapePoint[] remaingShapePoints, 
		out ShapePoint[] removedShapePoints,
		out IntersectionPoint intersection1,  
		out IntersectionPoint intersection2,
		MCShape.ShapeLayer shapeLayer, 
		MeshCreator mc,
		float extraInset)
	{
		tmpSlicePoints1.Clear();
		tmpSlicePoints2.Clear();
		tmpDistances.Clear();
		tmpIntersections.Clear();
		distanceOrderedIntersections.Clear();

		// double check to delete the dublicate points
		List<ShapePoint> pts = new List<ShapePoint> (shapePoints);
		// GetSlices expects each point's index to equal its position, so indices are reset after
		// the copy loses its duplicates.
		ClearDublicatePoints(ref pts);
		shapePoints = pts.ToArray();
		for (int i = 0; i < shapePoints.Length; i++)
		{
			shapePoints[i].index = i;
		}


		Vector2 point1 = new Vector2(point1_3d.x, point1_3d.y);
		Vector2 unscaledPoint1 = point1;
		
		Vector2 point2 = new Vector2(point2_3d.x, point2_3d.y);
		Vector2 unscaledPoint2 = point2;

		// MeshCreator.AddLengthToLineSegment changes only the segment used to find crossings; the
		// unscaled ends still choose among crossings below.
		if(extraInset > 0f) { MeshCreator.AddLengthToLineSegment(ref point1, ref point2, extraInset); }

		
		GetSegmentIntersectionPoints(point1, point2, shapePoints, tmpIntersections, distanceOrderedIntersections, shapeLayer);


		// With more than two crossings, keeps the one nearest each unscaled end, in outline edge
		// order. A crossing 1000 units or more from an end is never chosen for it, and the first
		// crossing is kept instead.
		if(tmpIntersections.Count > 2)
		{
			IntersectionPoint p1 = tmpIntersections[0];
			IntersectionPoint p2 = tmpIntersections[1];

			float dist1 = 1000000;
			float dist2 = 1000000;

			int p1index = -1;
			int p2index = -1;

			for(int index = 0; index < tmpIntersections.Count; index++)
			{
				IntersectionPoint inPoint = tmpIntersections[index];

				float inDist1 = Vector2.SqrMagnitude(unscaledPoint1 - new Vector2(inPoint.x, inPoint.y));
				float inDist2 = Vector2.SqrMagnitude(unscaledPoint2 - new Vector2(inPoint.x, inPoint.y));

				if(inDist1 < dist1) { dist1 = inDist1; p1 = inPoint; p1index = index; }
				if(inDist2 < dist2) { dist2 = inDist2; p2 = inPoint; p2index = index; }
			}

			tmpIntersections.Clear();
			if(p1index < p2index) { tmpIntersections.Add(p1); tmpIntersections.Add(p2); }
			else { tmpIntersections.Add(p2); tmpIntersections.Add(p1); }
		}
		
		if (tmpIntersections.Count > 1)
		{
			IntersectionPoint pointFirst = tmpIntersections[0];
			IntersectionPoint pointLast = tmpIntersections[1];

			// GetSlices gets copies of these structs, so indices are also set here to order
			// intersection1 and intersection2 below.
			pointFirst.index = GetRealPointIndex(pointFirst, shapePoints);
			pointLast.index = GetRealPointIndex(pointLast, shapePoints);
			bool firstShapeIsToTheRightOfCut2 = false;

			ShapePoint[] slices1 = null;
			ShapePoint[] slices2 = null;

			GetSlicesResult result = GetSlices(
				pointFirst, pointLast, shapePoints, out slices1, out slices2, out firstShapeIsToTheRightOfCut2);

			if (!result.success) 
			{
				CleanUpAfterSliceFalse(); 

				remaingShapePoints = null;
				removedShapePoints = null;
				intersection1 = IntersectionPoint.zero;
				intersection2 = IntersectionPoint.zero;
				return new SliceResult(false, false); 
			}

			int idDistanceOn1 = -1;
			for (int i = 0; i < distanceOrderedIntersections.Count; i++)
			{
				var distanceOrderedIntersection = distanceOrderedIntersections[i];
				if (pointFirst.x == distanceOrderedIntersection.x && 
				    pointFirst.y == distanceOrderedIntersection.y)
				{
					idDistanceOn1 = i;
				}
			}

			int idDistanceOn2 = -1;
			for (int i = 0; i < distanceOrderedIntersections.Count; i++)
			{
				var distanceOrderedIntersection = distanceOrderedIntersections[i];
				if (pointLast.x == distanceOrderedIntersection.x && 
				    pointLast.y == distanceOrderedIntersection.y)
				{
					idDistanceOn2 = i;
				}
			}

			// GetSlices reports true on success, so the flag turns false when pointLast is not
			// farther from point1 than pointFirst. If it then differs from the caller's flag,
			// usingFirstShape is inverted.
			if (idDistanceOn2 <= idDistanceOn1)
			{
				firstShapeIsToTheRightOfCut2 = !firstShapeIsToTheRightOfCut2;
			}

			bool returnValue;
			if (firstShapeIsToTheRightOfCut != firstShapeIsToTheRightOfCut2)
			{
				returnValue = !usingFirstShape;
			}
			else
			{
				returnValue = usingFirstShape;
			}

			if (returnValue)
			{	
				remaingShapePoints = slices1;
				removedShapePoints = slices2;

				if(result.isSlice1Tangled) 
				{ 	
					CleanUpAfterSliceFalse(); 
					remaingShapePoints = null;
					removedShapePoints = null;

					intersection1 = IntersectionPoint.zero;
					intersection2 = IntersectionPoint.zero;
					return new SliceResult(false, true); 
				}

				if(pointFirst.index < pointLast.index) 
				{ 
					intersection1 = pointFirst;
					intersection2 = pointLast;
				} 
				else 
				{ 
					intersection1 = pointLast;
					intersection2 = pointFirst;
				}
			}
			else
			{
				remaingShapePoints = slices2;
				removedShapePoints = slices1;
				
				if(result.isSlice2Tangled) 
				{ 	
					CleanUpAfterSliceFalse(); 
					remaingShapePoints = null;
					removedShapePoints = null;
					
					intersection1 = IntersectionPoint.zero;
					intersection2 = IntersectionPoint.zero;
					return new SliceResult(false, true); 
				}		

				if(pointFirst.index < pointLast.index) 
				{ 
					intersection1 = pointLast;
					intersection2 = pointFirst;
				} 
				else 
				{ 
					intersection1 = pointFirst;
					intersection2 = pointLast;
				}
			}

			// A removed part of two or fewer points counts as a failed cut, but the outputs keep
			// their values.
			if (removedShapePoints == null || removedShapePoints.Length <= 2)
			{
				return new SliceResult(false, false);
			}
			else
			{
				tmpIntersections.Clear();
				distanceOrderedIntersections.Clear();

				return new SliceResult(true, false);
			}
		}

		CleanUpAfterSliceFalse();

		remaingShapePoints = null;
		removedShapePoints = null;
		intersection1 = IntersectionPoint.zero;
		intersection2 = IntersectionPoint.zero;

		return new SliceResult(false, false);
	}
}
