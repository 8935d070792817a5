/*
 * Geometry helpers for the slicing code, plus two generic list helpers. The collision routines
 * share one pattern. NearestPoint drops a perpendicular onto the infinite line through an edge,
 * Between3f keeps only feet inside the edge's bounding box, and a squared-distance test against
 * the radius decides the hit, with endpoints tested separately. Polygon routines treat ShapePoint
 * arrays as closed loops and wrap the last point to the first with a modulo. Path routines walk
 * cumulative segment lengths to turn a percent into a position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace iSlash
{
	public static class SlashMath
	{
		public const float
			PI_X2 = Mathf.PI * 2;

		/// <summary>
		/// Signed angle in degrees from vector (x1,y1) to (x2,y2), wrapped into [-180, 180], where
		/// positive means counterclockwise; for example (1,0) to (0,1) gives 90 and the reverse
		/// gives -90.
		/// </summary>
		public static float Angle2D( float x1, float y1, float x2, float y2 )
		{
			float d = Mathf.Atan2( y1, x1 );
			float f = Mathf.Atan2( y2, x2 ) - d;
			
			while( f > Mathf.PI )
				f -= PI_X2;
			while( f < -Mathf.PI )
				f += PI_X2;
			
			return f * Mathf.Rad2Deg;
		}
		
		/// <summary>
		/// Angle at point2 between the arms to point1 and point3, over a full 0–360 turn: Acos
		/// gives 0–180, and when the cross product's z is zero or negative the reflex value 360
		/// minus that is returned. For example (1,0,0), origin, (0,1,0) gives 90, and swapping
		/// point1 and point3 gives 270.
		/// </summary>
		public static float AngleBetweenTwoLines(Vector3 point1, Vector3 point2, Vector3 point3 )
		{
			Vector3 first = point1 - point2;
			Vector3 second = point3 - point2;
			float dot = Vector3.Dot(first, second);
			float len = dot/(first.magnitude*second.magnitude);
			
			float angle = (Mathf.Acos (len))*Mathf.Rad2Deg;
			if (Vector3.Cross(first, second).z <= 0)
				angle = 360-angle;
			
			return angle;
		}

		public static bool Between3f(float f1, float f2, float f3)
		{
			return (f2<=f1 && f1<=f3) || (f3<=f1 && f1<=f2);
		}

		/// <summary>
		/// The circle hits when the perpendicular foot from its centre lies on the segment within
		/// the radius, or when either endpoint lies within the radius; squared distances avoid a
		/// square root.
		/// </summary>
		public static bool CircleCollidesSegment( Vector2 circlePoint, float circleRadius, Vector2 segmentPoint1, Vector2 segmentPoint2 )
		{
			Vector2 intersection = NearestPoint( segmentPoint1, segmentPoint2, circlePoint );
			
			float radiusSqr = circleRadius * circleRadius;
			
			return (Between3f(intersection.x, segmentPoint1.x, segmentPoint2.x ) && Between3f(intersection.y, segmentPoint1.y, segmentPoint2.y ) && DistanceSquared( intersection, circlePoint ) <= radiusSqr ) ||
				DistanceSquared(circlePoint, segmentPoint1)<=radiusSqr ||
				DistanceSquared(circlePoint, segmentPoint2)<=radiusSqr;
		}
		
		/// <summary>
		/// On a foot hit, intersection is that foot; otherwise it is the first endpoint found
		/// inside the circle. On a miss it keeps the foot on the infinite line.
		/// </summary>
		public static bool CircleCollidesSegment( Vector2 circlePoint, float circleRadius, Vector2 segmentPoint1, Vector2 segmentPoint2, out Vector2 intersection )
		{
			intersection = NearestPoint( segmentPoint1, segmentPoint2, circlePoint );
			
			float radiusSqr = circleRadius * circleRadius;
			
			if( Between3f(intersection.x, segmentPoint1.x, segmentPoint2.x ) && Between3f(intersection.y, segmentPoint1.y, segmentPoint2.y ) && DistanceSquared( intersection, circlePoint ) <= radiusSqr )
				return true;
			
			if( DistanceSquared(circlePoint, segmentPoint1)<=radiusSqr )
			{
				intersection = segmentPoint1;
				return true;
			}
			
			if( DistanceSquared(circlePoint, segmentPoint2)<=radiusSqr )
			{
				intersection = segmentPoint2;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Tests every edge of the closed loop, including the last point back to the first, and
		/// returns at the first hit.
		/// </summary>
		public static bool CircleCollidesSegments(ShapePoint[] points, Vector2 circlePoint, float circleRadius)
		{
			int pointsCount = points.Length;
			for (int i=0; i<pointsCount; i++)
			{
				ShapePoint point1 = points[i];
				ShapePoint point2 = points[(i+1)%pointsCount];
				
				Vector2 intersection = NearestPoint( point1, point2, circlePoint );
				float radiusSqr = circleRadius * circleRadius;
				
				if( Between3f(intersection.x, point1.x, point2.x ) && Between3f(intersection.y, point1.y, point2.y ) && DistanceSquared( intersection, circlePoint ) <= radiusSqr )
					return true;
				
				if( ShapePoint.DistanceSquared(point1, circlePoint)<=radiusSqr || ShapePoint.DistanceSquared(point2, circlePoint)<=radiusSqr )
					return true;
				
			}
			
			return false;
		}

		/// <summary>
		/// u is the projection parameter along linePoint1→linePoint2, clamped to [0,1] so the
		/// result stays on the segment. For example, segment (0,0)–(10,0) and toPoint (15,3) give u
		/// = 150/100 = 1.5, clamped to 1, which yields (10,0).
		/// </summary>
		public static Vector2 ClosestPointToPointOnLine(Vector2 toPoint, Vector2 linePoint1, Vector2 linePoint2)
		{
			float u = ((toPoint.x-linePoint1.x) * (linePoint2.x-linePoint1.x) + (toPoint.y-linePoint1.y) * (linePoint2.y-linePoint1.y))/((linePoint2.x-linePoint1.x) * (linePoint2.x-linePoint1.x) + (linePoint2.y-linePoint1.y) * (linePoint2.y-linePoint1.y));
			if (u<0)
				u = 0;
			else
				if (u>1)
					u = 1;
			return new Vector2(linePoint1.x + u*(linePoint2.x - linePoint1.x), linePoint1.y + u*(linePoint2.y - linePoint1.y));
		}

		public static float DistanceSquared(IntersectionPoint point1, ShapePoint point2)
		{
			float deltaX = point2.x - point1.x;
			float deltaY = point2.y - point1.y;
			return deltaX*deltaX + deltaY*deltaY;
		}

		public static float DistanceSquared(Vector2 point1, Vector2 point2)
		{
			float deltaX = point2.x - point1.x;
			float deltaY = point2.y - point1.y;
			return deltaX*deltaX + deltaY*deltaY;
		}
		
		/// <summary>
		/// An empty array returns a zero rect at the origin; otherwise x and y hold the minimum
		/// corner.
		/// </summary>
		public static Rect GetBound( ShapePoint[] points )
		{
			Rect bound = new Rect(0,0, 0,0);
			
			if (points.Length > 0)
			{
				ShapePoint pt = points[0];
				float minX = pt.x, maxX = pt.x;
				float minY = pt.y, maxY = pt.y;
				
				for (int i=1; i<points.Length; i++)
				{
					pt = points[i];
					minX = Mathf.Min(minX, pt.x);
					maxX = Mathf.Max(maxX, pt.x);
					minY = Mathf.Min(minY, pt.y);
					maxY = Mathf.Max(maxY, pt.y);
				}
				
				bound.x = minX;
				bound.y = minY;
				bound.width = maxX-minX;
				bound.height = maxY-minY;
			}
			return bound;
		}
		
		/// <summary>
		/// Picks a triangle with equal chance per triangle, where triangles holds three vertex
		/// indices each. It then blends the triangle's corners with random weights normalised to
		/// sum to 1, a convex combination inside that triangle.
		/// </summary>
		public static Vector3 GetRandomPointInPolygon(int[] triangles, Vector3[] vertices)
		{
			int randomTriangle = Random.Range(0, triangles.Length/3);
			
			int vertexIndex0 = triangles[randomTriangle*3];
			int vertexIndex1 = triangles[randomTriangle*3+1];
			int vertexIndex2 = triangles[randomTriangle*3+2];
			
			Vector3 v0 = vertices[vertexIndex0];
			Vector3 v1 = vertices[vertexIndex1];
			Vector3 v2 = vertices[vertexIndex2];
			
			float k0 = Random.Range(0f, 1f);
			float k1 = Random.Range(0f, 1f);
			float k2 = Random.Range(0f, 1f);
			
			float d = k0 + k1 + k2;
			k0 /= d;
			k1 /= d;
			k2 /= d;
			
			return new Vector3( 
			     v0.x*k0 + v1.x*k1 + v2.x*k2,
			     v0.y*k0 + v1.y*k1 + v2.y*k2,
			     v0.z*k0 + v1.z*k1 + v2.z*k2
			     );
		}
		
		/// <summary>
		/// Plain average of the vertices, not the area centroid. An empty array divides 0 by 0,
		/// which gives NaN.
		/// </summary>
		public static Vector2 GetShapeCenter(ShapePoint[] points)
		{
			Vector2 center = Vector2.zero;	
			
			foreach (ShapePoint pt in points)
			{
				center.x += pt.x;
				center.y += pt.y;
			}
			
			center.x /= points.Length;
			center.y /= points.Length;
			
			return center;
		}
		
		/// <summary>
		/// Sums consecutive distances along the open polyline, and fewer than two points give 0;
		/// the Vector3 overload below does the same in 3D.
		/// </summary>
		public static float LineLength(Vector2[] points)
		{
			if (points.Length < 2)
				return 0;
			
			float length = 0;
			
			for (int i=1; i<points.Length; i++)
				length += Vector2.Distance(points[i-1], points[i]);
			
			return length;
		}
		
		public static float LineLength(Vector3[] points)
		{
			if (points.Length < 2)
				return 0;
			
			float length = 0;
			
			for (int i=1; i<points.Length; i++)
				length += Vector3.Distance(points[i-1], points[i]);
			
			return length;
		}

		/// <summary>
		/// Both stroke ends sit at depth distance and the point above their midpoint sits at
		/// 1.5·distance. With distance 10, the ends lie at z 10 and the middle at z 15, so the
		/// plane contains both the stroke direction and the z axis and cuts straight through depth
		/// along the stroke. A zero distance makes the three points collinear.
		/// </summary>
		public static Plane MakeSlicePlane( Vector2 point1, Vector2 point2, float distance )
		{
			Vector3 v1 = new Vector3( point1.x, point1.y, distance );
			Vector3 v2 = new Vector3( point2.x, point2.y, distance );
			Vector3 v3 = (v1 + v2) / 2;
			v3.z = (v1.z + v2.z) * 0.75f;
			
			return new Plane( v1, v3, v2  );
		}
		
		/// <summary>
		/// Foot of the perpendicular on the infinite line, not clamped to the segment. The line is
		/// y = a(x − x1) + y1 and the perpendicular has slope −1/a; equating them gives x. For
		/// example, line (0,0)–(2,2) with otherPoint (2,0) gives a = 1, x = 1, and the result
		/// (1,1).
		/// </summary>
		public static Vector2 NearestPoint(ShapePoint point1, ShapePoint point2, Vector2 otherPoint )
		{
			float dx = point2.x-point1.x;
			float dy = point2.y-point1.y;
			
			// Near-vertical and near-horizontal lines are answered directly, because a or 1/a
			// would blow up.
			if (Mathf.Abs(dx)<1e-5)
				return new Vector2( point1.x, otherPoint.y );
			
			if (Mathf.Abs(dy)<1e-5)
				return new Vector2( otherPoint.x, point1.y );
			
			float a = dy/dx;
			
			float x = (-point1.y + a*point1.x + otherPoint.y + otherPoint.x/a) / (a + 1/a);
			
			return new Vector2( x, a*x + point1.y - a*point1.x );
		}

		public static Vector2 NearestPoint(Vector2 point1, Vector2 point2, Vector2 otherPoint )
		{
			float dx = point2.x-point1.x;
			float dy = point2.y-point1.y;
			
			if (Mathf.Abs(dx)<1e-5)
				return new Vector2( point1.x, otherPoint.y );
			
			if (Mathf.Abs(dy)<1e-5)
				return new Vector2( otherPoint.x, point1.y );
			
			float a = dy/dx;
			
			float x = (-point1.y + a*point1.x + otherPoint.y + otherPoint.x/a) / (a + 1/a);
			
			return new Vector2( x, a*x + point1.y - a*point1.x );
		}

		/// <summary>
		/// Smallest power of two that is at least x: the shifts copy the top set bit into every
		/// lower bit. For example, 5 → 4 → 7 → 8, while 8 → 7 → 8, so a power of two returns
		/// itself.
		/// </summary>
		public static int NextPOT(int x)
		{
			x--;
			x |= x >> 1;
			x |= x >> 2;
			x |= x >> 4;
			x |= x >> 8;
			x |= x >> 16;
			return x+1;
		}

		/// <summary>
		/// Winding test that sums each edge's Angle2D as seen from the point. Outside the loop the
		/// signed angles cancel to about 0; inside they total about ±360 degrees, far above the PI
		/// threshold.
		/// </summary>
		public static bool PointInPolygon( Vector2 point, ShapePoint[] points )
		{
			float angle = 0;
			Vector2 point1 = Vector2.zero, point2 = Vector2.zero;
			
			int pointsCount = points.Length;
			for (int i=0; i<pointsCount; i++)
			{
				ShapePoint pt1 = points[i];
				ShapePoint pt2 = points[(i+1)%pointsCount];
				
				point1.x = pt1.x - point.x;
				point1.y = pt1.y - point.y;
				point2.x = pt2.x - point.x;
				point2.y = pt2.y - point.y;

				angle += Angle2D( point1.x, point1.y, point2.x, point2.y);
			}

			return Mathf.Abs(angle) >= Mathf.PI; 
		}

		/// <summary>
		/// Walks the segments until the accumulated length reaches totalLength·percent, then
		/// interpolates by k, the fraction into that segment. For example, segments 4 and 6 with
		/// percent 0.5 give a target of 5, reached on the second segment with k = (6 − 5)/6. If the
		/// target is never reached, the zero vector is returned.
		/// </summary>
		public static Vector3 PointOnLine( Vector3[] path, float totalLength, float percent )
		{
			Vector3 pt = Vector3.zero;
			
			Vector3 p1 = path[0];
			float len = 0;
			float lenSum = 0;
			float neededLength = (totalLength * percent);
			for (int i = 1; i<path.Length; i++)
			{
				Vector3 p2 = path[i];
				len = Vector3.Distance(p1, p2);
				lenSum += len;
				if (lenSum >= neededLength)
				{
					float k = (len - (lenSum-neededLength))/len;
					pt.x = p1.x + ((p2.x-p1.x)*k);
					pt.y = p1.y + ((p2.y-p1.y)*k);
					pt.z = p1.z + ((p2.z-p1.z)*k);
					return pt;
				}
				
				p1 = p2;
			}

			return pt;
		}

		/// <summary>
		/// lenghts[i] is the distance from path[i] to path[i+1], so path needs one more element
		/// than lenghts.
		/// </summary>
		public static Vector3 PointOnLine(Vector3[] path, float[] lenghts, float totalLength, float percent)
		{
			Vector3 pt = Vector3.zero;
			
			float len = 0f;
			float lenSum = 0f;
			float neededLength = totalLength * percent;
			for (int i=0; i<lenghts.Length; i++)
			{
				len = lenghts[i];
				lenSum += len;
				if (lenSum >= neededLength)
				{
					float k = (len - (lenSum-neededLength))/len;
					Vector3 p1 = path[i];
					Vector3 p2 = path[i+1];
					pt.x = p1.x + ((p2.x-p1.x)*k);
					pt.y = p1.y + ((p2.y-p1.y)*k);
					pt.z = p1.z + ((p2.z-p1.z)*k);
					return pt;
				}
			}
			
			return pt;
		}
		
		/// <summary>
		/// Reflects main across the line through the origin along other as 2f − main, where f is
		/// main's foot on that line. For example, main (1,0) and other (1,1) give f = (0.5,0.5) and
		/// the result (0,1).
		/// </summary>
		public static Vector2 ReflectVector(Vector2 main, Vector2 other)
		{
			Vector2 intersectionPoint = NearestPoint(Vector2.zero, other, main);
			
			return new Vector2(2 * intersectionPoint.x - main.x, 2 * intersectionPoint.y - main.y); 
		}

		/// <summary>
		/// The negated theta and this sign layout work out to a counterclockwise rotation, so (1,0)
		/// rotated by 90 gives (0,1). The Vector3 overload does the same and keeps z.
		/// </summary>
		public static Vector2 RotateVector(Vector2 vector, float angle)
		{
			float theta = -angle * Mathf.Deg2Rad;
			float cs = Mathf.Cos(theta);
			float sn = Mathf.Sin(theta);
			return new Vector2(vector.x * cs + vector.y * sn,
			                         -vector.x * sn + vector.y * cs);
		}

		public static Vector3 RotateVector(Vector3 vector, float angle)
		{
			float theta = -angle * Mathf.Deg2Rad;
			float cs = Mathf.Cos(theta);
			float sn = Mathf.Sin(theta);
			return new Vector3(vector.x * cs + vector.y * sn,
			                         -vector.x * sn + vector.y * cs, vector.z);
		}

		/// <summary>
		/// After the transform, C and D must lie on opposite sides of y = 0, and ABpos, the x where
		/// CD crosses it, must fall within [0, |AB|]. The hit is then mapped back to world space.
		/// Segments that share an endpoint never report a hit. For example, A (0,0), B (4,0), C
		/// (2,−1), D (2,1) give ABpos 2 and the result (2,0).
		/// </summary>
		public static bool SegmentsIntersection( Vector2 point1, Vector2 point2, Vector2 point3, Vector2 point4, out Vector2 intersectionPoint )
		{
			float distAB;
			float theCos;
			float theSin;
			float newX;
			float ABpos;
			intersectionPoint = Vector2.zero;
			
			//  Fail if either line is undefined.
			if ((point1.x==point2.x && point1.y==point2.y) || (point3.x==point4.x && point3.y==point4.y))
				return false;
			
			//  (1) Translate the system so that point A is on the origin.
			if ((point1.x==point3.x && point1.y==point3.y) ||
			    (point2.x==point3.x && point2.y==point3.y) ||
			    (point1.x==point4.x && point1.y==point4.y) ||
			    (point2.x==point4.x && point2.y==point4.y))
				return false;
			
			point2.x -= point1.x;
			point2.y -= point1.y;
			point3.x -= point1.x;
			point3.y -= point1.y;
			point4.x -= point1.x;
			point4.y -= point1.y;
			
			//  Discover the length of segment A-B.
			distAB=Mathf.Sqrt(point2.x*point2.x+point2.y*point2.y);
			
			//  (2) Rotate the system so that point B is on the positive X axis.
			theCos=point2.x/distAB;
			theSin=point2.y/distAB;
			newX=point3.x*theCos+point3.y*theSin;
			point3.y  =point3.y*theCos-point3.x*theSin; 
			point3.x =newX;
			newX=point4.x*theCos+point4.y*theSin;
			point4.y  =point4.y*theCos-point4.x*theSin;
			point4.x =newX;
			
			//  Fail if the lines are parallel.
			if ((point3.y<0 && point4.y<0) || (point3.y>=0 && point4.y>=0))
				return false;
			
			//  (3) Discover the position of the intersection point along line A-B.
			ABpos=point4.x+(point3.x-point4.x)*point4.y/(point4.y-point3.y);
			
			//  Fail if segment C-D doesn't cross line A-B.
			if (ABpos<0 || ABpos>distAB)
				return  false;
			
			intersectionPoint.x = point1.x + ABpos*theCos;
			intersectionPoint.y = point1.y + ABpos*theSin;
			
			return true;
		}

		public static float SignOf(float x)
		{
			if (x>0)
				return 1;
			else
				if (x<0)
					return -1;
			return 0;
		}

		/// <summary>
		/// Advances a spline parameter by deltaLength of arc length, treating lenghts as count
		/// equal steps of the 0–1 range. Going forward, it starts at index count·percent and adds a
		/// step per segment until the summed length reaches deltaLength. For example, {1,1,1,1}
		/// with percent 0.25 and deltaLength 1.5 returns 0.75 and outDeltaLength 2. A zero
		/// deltaLength, or a target never reached, returns percent with outDeltaLength 0.
		/// </summary>
		public static float SplinePercentWithConstantSpeed(float[] lenghts, float percent, float deltaLength, out float outDeltaLength)
		{
			outDeltaLength = 0f;
			if( deltaLength != 0f)
			{
				int count = lenghts.Length;
				int i = (int)(count*percent);
				float d = 0f;
				float per = percent;
				float step = 1.0f/count;
				
				if(deltaLength>0)
				{
					for( ; i<count;i++)
					{
						per += step;
						if(per > 1f)
							per = 1f;
						d+=lenghts[i];
						if(d>= deltaLength)
						{
							outDeltaLength = d;
							return per;
						}
					}
					
					return percent;
				}else{
					
					// Going backward, it sums from the segment behind percent downward, lowers
					// percent with a floor at 0, and reports the sum negated.
					i = Mathf.CeilToInt(count*percent) - 1;
					
					for( ; i>=0;i--)
					{
						per -= step;
						if(per < 0f)
							per = 0f;
						d+=lenghts[i];
						if(d>= -deltaLength)
						{
							outDeltaLength = -d;
							return per;
						}
					}
					
					return percent;
				}
				
			}
			
			return percent;
		}
		
		/// <summary>
		/// Each point becomes a vertex at depth z, and the index pairs (0,1), (1,2) … (n−1,0) give
		/// the closed outline to Triangulator with normal (0,0,−1). Only the triangles from Fill
		/// are kept, and its point and edge maps are dropped.
		/// </summary>
		public static void Triangulate(ShapePoint[] shapePoints, out Vector3[] vertices, out int[] triangles, float z = 0)
		{
			int pointsCount = shapePoints.Length;
			List<Vector3> points = new List<Vector3>(pointsCount);
			
			for(int i = 0; i<pointsCount;i++)
			{
				ShapePoint pt = shapePoints[i];
				points.Add( new Vector3(pt.x, pt.y, z));
			}
			
			List<int> shapeIndices = new List<int>(pointsCount);
			for(int i = 0; i<pointsCount;i++)
			{
				shapeIndices.Add(i);
				if(i+1==pointsCount)
					shapeIndices.Add(0);
				else
					shapeIndices.Add(i+1);
			}
			
			Triangulator triangulator = new Triangulator( points, shapeIndices, new Vector3(0,0,-1) );
			int[] pointsMap;
			int[] edgesMap;
			
			triangulator.Fill(out pointsMap, out triangles, out edgesMap);
			
			vertices = points.ToArray();
		}

		/// <summary>
		/// Shoelace formula; taking the absolute value ignores winding direction. For example, the
		/// unit square sums to 2, which gives area 1.
		/// </summary>
		public static float PolyArea( ShapePoint[] points )
		{
			float sum = 0;
			int pointsCount = points.Length;
			for(int i = 0; i<pointsCount;i++)
			{
				ShapePoint p1 = points[i];
				ShapePoint p2 = points[(i+1)%pointsCount];
				sum += p1.x * p2.y - p2.x*p1.y;
			}
			return Mathf.Abs(sum)/2;
		}

		/// <summary>
		/// Uses the same rotated-frame test as the Vector2 overload, and also records in ox, oy and
		/// index the start point of the edge that was cut.
		/// </summary>
		public static bool SegmentsIntersection(Vector2 point1, Vector2 point2, ShapePoint shapePoint1, ShapePoint shapePoint2, out IntersectionPoint intersection, float minDistance = 0.1f )
		{
			float distAB, theCos, theSin, newX, ABpos;
			intersection = IntersectionPoint.zero;

			Vector2 point3 = new Vector2(shapePoint1.x, shapePoint1.y);
			Vector2 point4 = new Vector2(shapePoint2.x, shapePoint2.y);
			
			//  Fail if either line is undefined.
			if ((point1.x==point2.x && point1.y==point2.y) || (point3.x==point4.x && point3.y==point4.y))
				return false;
			
			//  (1) Translate the system so that point A is on the origin.
			if ((point1.x==point3.x && point1.y==point3.y) ||
			    (point2.x==point3.x && point2.y==point3.y) ||
			    (point1.x==point4.x && point1.y==point4.y) ||
			    (point2.x==point4.x && point2.y==point4.y))
				return false;
			
			point2.x -= point1.x;
			point2.y -= point1.y;
			point3.x -= point1.x;
			point3.y -= point1.y;
			point4.x -= point1.x;
			point4.y -= point1.y;

			//  Discover the length of segment A-B.
			distAB=Mathf.Sqrt(point2.x*point2.x+point2.y*point2.y);
			
			//  (2) Rotate the system so that point B is on the positive X axis.
			theCos=point2.x/distAB;
			theSin=point2.y/distAB;
			newX=point3.x*theCos+point3.y*theSin;
			point3.y  =point3.y*theCos-point3.x*theSin; 
			point3.x =newX;
			newX=point4.x*theCos+point4.y*theSin;
			point4.y  =point4.y*theCos-point4.x*theSin;
			point4.x =newX;
			
			//  Fail if the lines are parallel.
			if ((point3.y<0 && point4.y<0) || (point3.y>=0 && point4.y>=0))
				return false;
			
			//  (3) Discover the position of the intersection point along line A-B.
			ABpos=point4.x+(point3.x-point4.x)*point4.y/(point4.y-point3.y);
			
			//  Fail if segment C-D doesn't cross line A-B.
			if (ABpos<0 || ABpos>distAB)
				return  false;

			intersection.x = point1.x + ABpos*theCos;
			intersection.y = point1.y + ABpos*theSin;

			intersection.ox = shapePoint1.x;
			intersection.oy = shapePoint1.y;
			intersection.index = shapePoint1.index;

			// A hit nearer than minDistance to an edge end is moved to exactly minDistance along
			// the edge from that end, or to the far end if the edge is shorter. For example, a hit
			// 0.05 from shapePoint1 with minDistance 0.1 moves to 0.1 from it.
			float minDistance2 = minDistance*minDistance;
			if (DistanceSquared(intersection.x, intersection.y, shapePoint1.x, shapePoint1.y)<minDistance2)
			{
				Vector2 newPoint = Vector2.MoveTowards( shapePoint1.ToVector2(), shapePoint2.ToVector2(), minDistance );
				intersection.x = newPoint.x;
				intersection.y = newPoint.y;
			}else
				if (DistanceSquared(intersection.x, intersection.y, shapePoint2.x, shapePoint2.y)<minDistance2)
				{
					Vector2 newPoint = Vector2.MoveTowards( shapePoint2.ToVector2(), shapePoint1.ToVector2(), minDistance );
					intersection.x = newPoint.x;
					intersection.y = newPoint.y;
				}

			return true;
		}
		
		public static Vector2 GetVectorPerpendicular( Vector2 vector )
		{
			return new Vector2(-vector.y, vector.x);
		}

		public static float DistanceSquared(float x, float y, float x1, float y1)
		{
			float dy = y1-y;
			float dx = x1-x;
			return dx*dx + dy*dy;
		}
		
		/// <summary>
		/// Records the deepest overlap between the circle and polygon edges, or edge start vertices
		/// when the foot misses the edge, together with the vector that removes it. A result
		/// replaces the stored one when its squared distance is below distanceSqr or the vector is
		/// still zero. Both values are passed by ref, so the caller seeds them and results build up
		/// across calls. The return value tells whether this call changed them.
		/// </summary>
		public static bool CircleSegmentIntersectionVector(ShapePoint[] points, bool concav, Vector2 center, float radius, ref float distanceSqr, ref Vector2 intersectionVector)
		{
			float radiusSqr = radius*radius;
			int pointsCount = points.Length;
			bool intersected = false;
			
			for (int i=0; i<pointsCount; i++)
			{
				float d;
				float nx, ny;
				
				ShapePoint pt1 = points[i];
				ShapePoint pt2 = points[(i+1)%pointsCount];
				Vector2 pointNearest = SlashMath.NearestPoint( pt1, pt2, center );

				if (Between3f(pointNearest.x, pt1.x, pt2.x) && Between3f(pointNearest.y, pt1.y, pt2.y))
				{
					d = SlashMath.DistanceSquared(center.x, center.y, pointNearest.x, pointNearest.y);
					
					if( d<radiusSqr )
						if ((d < distanceSqr)  || (intersectionVector.x == 0 && intersectionVector.y == 0))
						{
							// (ny, −nx)/v is the edge's unit normal, flipped when concav; the
							// vector runs from the foot to the circle point that lies one radius
							// along it.
							nx = pt2.x - pt1.x;
							ny = pt2.y - pt1.y;
							if (concav)
							{
								nx = -nx;
								ny = -ny;
							}
							
							distanceSqr = d;
							
							float v = ShapePoint.Distance( pt1, pt2 );
							
							intersectionVector.x = center.x + radius*ny/v - pointNearest.x;
							intersectionVector.y = center.y - radius*nx/v - pointNearest.y;
							intersected = true;
						}
				} else
				{
					d = ShapePoint.DistanceSquared(pt1, center);
					
					if( d<radiusSqr )
						if ((d < distanceSqr)  || (intersectionVector.x == 0 && intersectionVector.y == 0))
						{
							// The vector runs from the vertex to the circle point that lies one
							// radius from the centre in the vertex's direction.
							nx = pt1.x - center.x;
							ny = pt1.y - center.y;
							
							distanceSqr = d;
							
							float v = Mathf.Sqrt(distanceSqr);
							
							intersectionVector.x = center.x + radius*nx/v - pt1.x;
							intersectionVector.y = center.y + radius*ny/v - pt1.y;
							intersected = true;
						}
				}
				
			}
			
			return intersected;
		}
		
		/// <summary>
		/// Tolerance is checked per axis, a box test, so (0,0) and (1,1) count as near with
		/// tolerance 1.
		/// </summary>
		public static bool IsTwoPointNearest( Vector2 point1, Vector2 point2, float tolerance )
		{
			return Mathf.Abs( point1.x-point2.x )<=tolerance && Mathf.Abs( point1.y-point2.y )<=tolerance;
		}
	}

	public static class SlashUtils
	{
		/// <summary>
		/// Fisher–Yates shuffle in place. Integer Random.Range excludes its maximum, so n + 1 lets
		/// index n stay put, keeping all permutations equally likely.
		/// </summary>
		public static void Shuffle<T>(this List<T> list)
		{
			int n = list.Count;
			while (n > 1) 
			{
				n--;
				var k = Random.Range(0, n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}

		public static void Swap<T>(ref T a, ref T b)
		{
			T c=a;
			a=b;
			b=c;
		}
	}
}
