/*
 * Static 2D intersection tests between segments, circles and boxes. Each test returns an
 * IntersectResult that starts as IntersectResult.noExist and gets a position only on a hit; the
 * box-box test sets isExist alone. The segment-segment and segment-box tests share GetK, which
 * parameterizes the first segment so that 1 is its start and 0 its end. The circle-segment and
 * circle-box tests rely on each Segment's GetDistanceK and GetPoint.
 */
using UnityEngine;

namespace TorreNor
{
    public class CollisionClass
    {
        /// <summary>
        /// Solves t*(start1 - end1) + s*(end2 - start2) = end2 - end1 by Cramer's rule, so t*start1
        /// + (1 - t)*end1 is the crossing on the first segment's line. It returns t only when s
        /// lies in 0..1, meaning the crossing is on the second segment. Otherwise, and for parallel
        /// segments (det 0), it returns -1. The range of t itself is left to the caller.
        /// </summary>
        static float GetK(Segment segment1, Segment segment2)
        {	
			float result = -1;

			Vector2 u = segment1.start - segment1.end;
			Vector2 v = segment2.end - segment2.start;
			Vector2 w = segment2.end - segment1.end;
			
			float det = u.x*v.y - u.y*v.x;
			if(det != 0)
			{
				Vector2 result2 = new Vector2(v.y*w.x - v.x*w.y, -u.y*w.x + u.x*w.y) / det;
				if(result2.y >= 0f && result2.y <= 1f)
					result = result2.x;
			}
			
			return result;
				
        }
		
		public static IntersectResult GetIntersect(Segment segment1, Segment segment2)
		{
			IntersectResult intersectResult = IntersectResult.noExist;
			float t1 = GetK(segment1, segment2);
			
			if(t1>=0f && t1<=1f) intersectResult.position = t1*segment1.start + (1-t1)*segment1.end;
			
			return intersectResult;
		}
		
		public static IntersectResult GetIntersect(Segment segment, Circle circle)
		{
			IntersectResult intersectResult = IntersectResult.noExist;
			
			Vector2 vu = segment.start - segment.end;
			Vector2 vw0 = segment.end - circle.center;
			
			// Points on the segment are end + t*vu, so |point - center|^2 = r^2 becomes a*t^2 +
			// b*t + c = 0. A zero-length segment gives b = 0 and det 0, so the division below is
			// never reached.
			float a = vu.sqrMagnitude;
			float b = 2*Vector2.Dot(vu, vw0);
			float c = vw0.sqrMagnitude - circle.sqrRadius;
			
			float det = b*b - 4*a*c;
			// A tangent touch (det 0) is not a hit. Only the larger root, the crossing nearer
			// start, is tried. Example: start (2,0), end (-2,0) and a unit circle at the origin
			// give a 16, b -16, c 3, det 64, t 0.75 and point (1,0). If that root falls outside
			// 0..1, nothing is set even when the smaller root is inside.
			if(det > 0)
			{
				float t1 = (-b + Mathf.Sqrt(det))/(2*a);
				if(t1>=0f && t1<=1f) intersectResult.position = t1*segment.start + (1-t1)*segment.end;
			}			
			
			return intersectResult;
		}

        public static IntersectResult GetIntersect(Circle circle, Segment segment)
        {
            IntersectResult intersectResult = IntersectResult.noExist;

			// Component 0 is used as a distance and component 1 as a parameter along the segment.
			// Below 0 tests start, 0..1 tests the point at that parameter, and above 1 tests end,
			// each against the radius.
			Vector2 v = segment.GetDistanceK(circle.center);
			float h = v[0], t1 = v[1];
			
			if(t1 < 0)
			{
				if((circle.center - segment.start).sqrMagnitude <= circle.sqrRadius) intersectResult.position = segment.start;
			}
			else if(t1 <= 1)
			{
				if(h*h <= circle.sqrRadius)	intersectResult.position = segment.GetPoint(t1);
			}
			else
			{
				if((circle.center - segment.end).sqrMagnitude <= circle.sqrRadius) intersectResult.position = segment.end;
			}

            return intersectResult;
        }

        public static IntersectResult GetIntersect(Circle circle1, Circle circle2)
        {
            IntersectResult intersectResult = IntersectResult.noExist;

            Vector2 cCenters = circle1.center - circle2.center;

            // The comparison is strict, so circles that only touch do not count. The position lies
            // on circle2's rim toward circle1: centers (3,0) and (0,0) with radii 2 and 2 give 9 <
            // 16 and position (2,0).
            if (cCenters.sqrMagnitude < (circle1.radius + circle2.radius) * (circle1.radius + circle2.radius))
            {
                intersectResult.position = circle2.center + circle2.radius * cCenters.normalized;
            }

            return intersectResult;
        }

        public static IntersectResult GetIntersect(Segment segment, Box box)
        {
            IntersectResult intersectResult = IntersectResult.noExist;

            if (box.IsIn(segment.start))
            {
                intersectResult.position = segment.start;
                return intersectResult;
            }

            Vector2 segmentDirection = segment.end - segment.start;

            float pointK = -1;
            float K;

            // Only the vertical side facing the motion along x is tested (left when moving right),
            // and none when x does not change; the y branch below does the same for the horizontal
            // sides.
            if (segmentDirection.x > 0)
            {
                K = GetK(segment, box.left);
            }
            else if (segmentDirection.x < 0)
            {
                K = GetK(segment, box.right);
            }
            else
            {
                K = -1;
            }

            if (K >= 0f && K <= 1f)
            {
                pointK = K;
            }

            if (segmentDirection.y > 0)
            {
                K = GetK(segment, box.bottom);
            }
            else if (segmentDirection.y < 0)
            {
                K = GetK(segment, box.top);
            }
            else
            {
                K = -1;
            }

            if (K >= 0f && K <= 1f)
            {
                // When both sides give a valid K, the smaller one is kept; under GetK's
                // convention, that is the crossing nearer the segment's end.
                if (pointK >= 0f && pointK <= 1f)
                {
                    pointK = Mathf.Min(pointK, K);
                }
                else pointK = K;
            }

            if (pointK >= 0f && pointK <= 1f)
            {
                intersectResult.position = pointK * segment.start + (1 - pointK) * segment.end;
            }

            return intersectResult;
        }

		public static IntersectResult GetIntersect(Box box1, Box box2)
        {
			IntersectResult intersectResult = IntersectResult.noExist;
			
			float w1 = box1.end.x - box1.start.x;
            float h1 = box1.end.y - box1.start.y;
            float w2 = box2.end.x - box2.start.x;
            float h2 = box2.end.y - box2.start.y;
			
			Vector2 vectorFromThisToOther = box2.center - box1.center;

            // Overlap holds when the center offsets on both axes are within half the summed sizes.
            // Equality counts, so boxes sharing an edge intersect.
            intersectResult.isExist = Mathf.Abs( vectorFromThisToOther.x ) <= 0.5f*(w1 + w2) &&
                                      Mathf.Abs( vectorFromThisToOther.y ) <= 0.5f*(h1 + h2);
			
			return intersectResult;
        }
		
		public static IntersectResult GetIntersect(Circle circle, Box box)
        {
			IntersectResult intersectResult = IntersectResult.noExist;
			
			Vector2 topDist = box.top.GetDistanceK(circle.center);
			Vector2 rightDist = box.right.GetDistanceK(circle.center);
			Vector2 bottomDist = box.bottom.GetDistanceK(circle.center);
			Vector2 leftDist = box.left.GetDistanceK(circle.center);
			
			// Component 0 of each side's GetDistanceK is treated as a signed value. All four must
			// be at most the radius, and the non-negative ones select which branch below runs.
			if(topDist[0] <= circle.radius && rightDist[0] <= circle.radius && bottomDist[0] <= circle.radius && leftDist[0] <= circle.radius)
			{
				// Two adjacent non-negative sides select their shared corner, which is tested
				// against the radius. If that corner is too far, the result stays unset and the
				// single-side branches are not tried.
				if(topDist[0] >= 0 && rightDist[0] >= 0)
				{
					if((circle.center - box.topRight).sqrMagnitude <= circle.sqrRadius) intersectResult.position = box.topRight;
				}
				else if(rightDist[0] >= 0 && bottomDist[0] >= 0)
				{
					if((circle.center - box.bottomRight).sqrMagnitude <= circle.sqrRadius) intersectResult.position = box.bottomRight;
				}
				else if(bottomDist[0] >= 0 && leftDist[0] >= 0)
				{
					if((circle.center - box.bottomLeft).sqrMagnitude <= circle.sqrRadius) intersectResult.position = box.bottomLeft;
				}
				else if(leftDist[0] >= 0 && topDist[0] >= 0)
				{
					if((circle.center - box.topLeft).sqrMagnitude <= circle.sqrRadius) intersectResult.position = box.topLeft;
				}
				else if(topDist[0] >= 0) intersectResult.position = box.top.GetPoint(topDist[1]);
				else if(rightDist[0] >= 0) intersectResult.position = box.right.GetPoint(rightDist[1]);
				else if(bottomDist[0] >= 0) intersectResult.position = box.bottom.GetPoint(bottomDist[1]);
				else if(leftDist[0] >= 0) intersectResult.position = box.left.GetPoint(leftDist[1]);
				else
				{
					// When all four are negative, the side with the largest value is used; ties go
					// to the earlier of top, right, bottom, left because the comparisons are
					// strict.
					float maxDist = topDist[0];
					byte maxDistSide = 0; //0 - top, 1 - right, 2 - bottom, 3 - left
					
					if(rightDist[0] > maxDist)
					{
						maxDist = rightDist[0];
						maxDistSide = 1;
					}
					
					if(bottomDist[0] > maxDist)
					{
						maxDist = bottomDist[0];
						maxDistSide = 2;
					}
					
					if(leftDist[0] > maxDist)
					{
						maxDist = leftDist[0];
						maxDistSide = 3;
					}
					
					switch(maxDistSide)
					{
					case 0:
						intersectResult.position = box.top.GetPoint(topDist[1]);
						break;
					case 1:
						intersectResult.position = box.right.GetPoint(rightDist[1]);
						break;
					case 2:
						intersectResult.position = box.bottom.GetPoint(bottomDist[1]);
						break;
					case 3:
						intersectResult.position = box.left.GetPoint(leftDist[1]);
						break;
					}
				}					
			}
			
			return intersectResult;
		}
    }
}
