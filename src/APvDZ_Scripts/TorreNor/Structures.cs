/*
 * Value types for flat 2D geometry. Circle keeps its squared radius ready for distance tests.
 * Segment keeps its midpoint and can turn a point into coordinates relative to the segment. Box
 * sorts two opposite corners into min and max, then builds its four corners and its four edge
 * Segments from them. IntersectResult carries an optional hit point. The constructors set every
 * field once, and the getters only read them afterwards.
 */
using UnityEngine;

namespace TorreNor
{
    public struct Circle
    {
        private Vector2 _center;
        private float   _radius;
        /// <summary>
        /// Stored as radius * radius so callers can compare it with squared distances and skip a
        /// square root; a radius of 3 stores 9.
        /// </summary>
        private float   _sqrRadius;


        public Circle(Vector2 center, float radius)
        {
            _center = center;
            _radius = radius;
            _sqrRadius = radius * radius;
        }

        // -------------------------------------------------

        public Vector2 center { get { return _center; } }
        public float radius { get { return _radius; } }
        public float sqrRadius { get { return _sqrRadius; } }
    }

    // -----------------------------------------------------

    public struct Segment
    {
        private Vector2      _start;
        private Vector2      _end;
        /// <summary>
        /// Midpoint, computed once in the constructor: start (0,0) and end (4,2) give (2,1).
        /// </summary>
        private Vector2      _center;


        public Segment(Vector2 start, Vector2 end)
        {
            _start = start;
            _end = end;
            _center = 0.5f * (_start + _end);
        }

        // -------------------------------------------------

        public Vector2 start { get { return _start; } }
        public Vector2 end { get { return _end; } }
        public Vector2 center { get { return _center; } }

        // -------------------------------------------------

        public Vector2 GetDistanceK( Vector2 point )
        {
            // Returns two values. The x part is the signed perpendicular distance of point from
            // the line through the segment: the cross product divided by the length, positive on
            // the left when looking from start to end. The y part is k, where the point projects
            // along the segment, with 0 at start and 1 at end. Example: start (0,0), end (2,0) and
            // point (1,3) give point-start (1,3), x = (2*3 - 0*1)/2 = 3 and y = (2*1 + 0*3)/4 =
            // 0.5.
            Vector2 direct = end - start;

            // k1 * (_end - _start) + _start = P
            // N * (P - point)

            float sqrDistance = direct.sqrMagnitude;
            float distance = Mathf.Sqrt(sqrDistance);

            // Vector2 is a struct, so the parameter is a copy and shifting it here leaves the
            // caller's vector unchanged.
            point -= start;
            return new Vector2( (direct.x*point.y - direct.y*point.x)/distance,
                                (direct.x*point.x + direct.y*point.y)/sqrDistance );
        }

        /// <summary>
        /// Undoes the y part of GetDistanceK: k 0 gives start, 1 gives end and 0.5 the midpoint,
        /// while values outside 0..1 reach past the ends along the same line.
        /// </summary>
        public Vector2 GetPoint( float k )
        {
            return (1 - k)*start + k*end;
        }
    }

    // -----------------------------------------------------

    public struct Box
    {
        private Vector2 _start;  // corners[0];
        private Vector2 _end;    // corners[3];

        private Vector2 _center;

        /// <summary>
        /// Arrays are references, so copies of a Box share them, and a default Box not built
        /// through this constructor has both arrays null.
        /// </summary>
        private Vector2[] _corners;
        private Segment[] _segments;

        /// <summary>
        /// Opposite corners may arrive in any order. Min and Max per axis make _start the
        /// lower-left and _end the upper-right, so (3,1) and (1,4) give _start (1,1) and _end
        /// (3,4).
        /// </summary>
        public Box(Vector2 start, Vector2 end)
        {
            _start = new Vector2(Mathf.Min(start.x, end.x), Mathf.Min(start.y, end.y));
            _end   = new Vector2(Mathf.Max(start.x, end.x), Mathf.Max(start.y, end.y));
            _center = 0.5f * (_start + _end);

            _corners = new Vector2[4];
            Vector2 topLeft = new Vector2(_start.x, _end.y);
            Vector2 topRight = new Vector2(_end.x, _end.y);
            Vector2 bottomLeft = new Vector2(_start.x, _start.y);
            Vector2 bottomRight = new Vector2(_end.x, _start.y);

            // Corners are stored as topLeft, topRight, bottomLeft, bottomRight, with y growing
            // upward; the named corner getters below depend on this order.
            _corners[0] = topLeft;
            _corners[1] = topRight;
            _corners[2] = bottomLeft;
            _corners[3] = bottomRight;
            
            _segments = new Segment[4];
            // Edges run clockwise from the top and each one ends where the next begins, so
            // segments[i].end equals segments[(i+1)%4].start.
            _segments[0] = new Segment(topLeft, topRight);
            _segments[1] = new Segment(topRight, bottomRight);
            _segments[2] = new Segment(bottomRight, bottomLeft);
            _segments[3] = new Segment(bottomLeft, topLeft);
        }

        // -------------------------------------------------

        public static readonly Box zero = new Box(Vector2.zero, Vector2.zero);
        public Vector2 start { get { return _start; } }
        public Vector2 end { get { return _end; } }
        public Vector2 center { get { return _center; } }
        
        public Vector2[] corners { get { return _corners; } }
        public Vector2 topLeft { get { return _corners[0]; } }
        public Vector2 topRight { get { return _corners[1]; } }
        public Vector2 bottomLeft { get { return _corners[2]; } }
        public Vector2 bottomRight { get { return _corners[3]; } }

        public Segment[] segments { get { return _segments; } }
        public Segment top { get { return _segments[0]; } }
        public Segment right { get { return _segments[1]; } }
        public Segment bottom { get { return _segments[2]; } }
        public Segment left { get { return _segments[3]; } }

        // -------------------------------------------------

        public bool IsIn(Vector2 point)
        {
            // Bounds are inclusive on every side, so a point on an edge or corner counts as
            // inside, and a zero-size box contains only its single point.
            return  point.x >= _start.x &&
                    point.x <= _end.x   &&
                    point.y >= _start.y &&
                    point.y <= _end.y;
        }

    }

    // -----------------------------------------------------
    public struct IntersectResult
    {
        /// <summary>
        /// Shared value for no intersection: its position is zero and isExist is false.
        /// </summary>
        public static readonly IntersectResult noExist = new IntersectResult(false, Vector2.zero);

        public  bool isExist;
        
        public Vector2 _position;

        /// <summary>
        /// Assigning through this setter also sets isExist, so filling in a position marks the
        /// result as found.
        /// </summary>
        public Vector2 position
        {
            get { return _position; }
            set
            {
                isExist = true;
                _position = value;
            }
        }

        public IntersectResult(bool isExist, Vector2 position)
        {
            this.isExist = isExist;
            _position = position;
        }

        /// <summary>
        /// Unlike the setter, this constructor leaves isExist false, so the position is stored but
        /// the result still reads as not found.
        /// </summary>
        public IntersectResult(Vector2 position) : this(false, position) { }

        // -------------------------------------------------

        public override string ToString()
        {
            if (isExist)
            {
                return "IntersectResult: (" + position.x + ", " + position.y + ").";
            }
            else
            {
                return "IntersectResult: no exist.";
            }
        }
    }
}
