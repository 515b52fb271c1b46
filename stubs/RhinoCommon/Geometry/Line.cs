// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    /// <summary>
    /// Managed value types for intervals, lines, rays and axis-aligned boxes; every result is
    /// computed in C# here rather than by the native library that RhinoCommon calls.
    /// </summary>
    [Serializable]
    public struct Interval : IEquatable<Interval>, IComparable<Interval>
    {
        private double m_t0;
        private double m_t1;

        public Interval(double t0, double t1)
        {
            m_t0 = t0;
            m_t1 = t1;
        }

        public double T0 { get { return m_t0; } set { m_t0 = value; } }
        public double T1 { get { return m_t1; } set { m_t1 = value; } }

        public double Min => Math.Min(m_t0, m_t1);
        public double Max => Math.Max(m_t0, m_t1);
        public double Mid => 0.5 * (m_t0 + m_t1);
        public double Length => m_t1 - m_t0;
        public bool IsValid => RhinoMath.IsValidDouble(m_t0) && RhinoMath.IsValidDouble(m_t1);
        public bool IsIncreasing => IsValid && m_t0 < m_t1;

        public double ParameterAt(double normalizedParameter)
        {
            return m_t0 + normalizedParameter * (m_t1 - m_t0);
        }

        public double NormalizedParameterAt(double intervalParameter)
        {
            double len = m_t1 - m_t0;
            return len == 0 ? 0 : (intervalParameter - m_t0) / len;
        }

        public void Reverse()
        {
            double t = m_t0;
            m_t0 = -m_t1;
            m_t1 = -t;
        }

        public static bool operator ==(Interval a, Interval b) { return a.m_t0 == b.m_t0 && a.m_t1 == b.m_t1; }
        public static bool operator !=(Interval a, Interval b) { return !(a == b); }

        public int CompareTo(Interval other)
        {
            int c = m_t0.CompareTo(other.m_t0);
            return c != 0 ? c : m_t1.CompareTo(other.m_t1);
        }

        public bool Equals(Interval other) { return this == other; }
        public override bool Equals(object obj) { return obj is Interval i && this == i; }
        public override int GetHashCode() { return m_t0.GetHashCode() ^ (m_t1.GetHashCode() * 397); }
        public override string ToString() { return string.Format("{0},{1}", m_t0, m_t1); }
    }

    [Serializable]
    public struct Line : IEquatable<Line>
    {
        private Point3d m_from;
        private Point3d m_to;

        public Line(Point3d from, Point3d to)
        {
            m_from = from;
            m_to = to;
        }

        public Line(Point3d start, Vector3d span) : this(start, start + span) { }

        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);

        public Point3d From { get { return m_from; } set { m_from = value; } }
        public Point3d To { get { return m_to; } set { m_to = value; } }

        public bool IsValid => m_from.IsValid && m_to.IsValid && m_from != m_to;

        public double Length
        {
            get { return m_from.DistanceTo(m_to); }
            set
            {
                Vector3d d = UnitTangent;
                if (d.IsZero)
                    d = Vector3d.XAxis;
                m_to = m_from + d * value;
            }
        }

        public Vector3d Direction => m_to - m_from;

        public Vector3d UnitTangent
        {
            get
            {
                Vector3d d = m_to - m_from;
                d.Unitize();
                return d;
            }
        }

        public BoundingBox BoundingBox => new BoundingBox(new[] { m_from, m_to });

        public Point3d PointAt(double t)
        {
            return m_from + (m_to - m_from) * t;
        }

        public double ClosestParameter(Point3d testPoint)
        {
            Vector3d d = m_to - m_from;
            double len2 = d.SquareLength;
            if (len2 <= 0)
                return 0;
            return ((testPoint - m_from) * d) / len2;
        }

        public Point3d ClosestPoint(Point3d testPoint, bool limitToFiniteSegment)
        {
            double t = ClosestParameter(testPoint);
            if (limitToFiniteSegment)
                t = Math.Max(0, Math.Min(1, t));
            return PointAt(t);
        }

        public double DistanceTo(Point3d testPoint, bool limitToFiniteSegment)
        {
            return ClosestPoint(testPoint, limitToFiniteSegment).DistanceTo(testPoint);
        }

        public double MinimumDistanceTo(Line testLine)
        {
            double a, b;
            Intersect.Intersection.SegmentSegment(this, testLine, out a, out b);
            return PointAt(a).DistanceTo(testLine.PointAt(b));
        }

        public bool Transform(Transform xform)
        {
            m_from = xform * m_from;
            m_to = xform * m_to;
            return true;
        }

        public NurbsCurve ToNurbsCurve()
        {
            return new NurbsCurve(new[] { m_from, m_to }, 1);
        }

        public static bool operator ==(Line a, Line b) { return a.m_from == b.m_from && a.m_to == b.m_to; }
        public static bool operator !=(Line a, Line b) { return !(a == b); }
        public bool Equals(Line other) { return this == other; }
        public override bool Equals(object obj) { return obj is Line l && this == l; }
        public override int GetHashCode() { return m_from.GetHashCode() ^ (m_to.GetHashCode() * 397); }

        public override string ToString() { return string.Format("{0},{1}", m_from, m_to); }
    }

    [Serializable]
    public struct Ray3d : IEquatable<Ray3d>
    {
        private Point3d m_p;
        private Vector3d m_v;

        public Ray3d(Point3d position, Vector3d direction)
        {
            m_p = position;
            m_v = direction;
        }

        public Point3d Position => m_p;
        public Vector3d Direction => m_v;

        public Point3d PointAt(double t)
        {
            return m_p + m_v * t;
        }

        public static bool operator ==(Ray3d a, Ray3d b) { return a.m_p == b.m_p && a.m_v == b.m_v; }
        public static bool operator !=(Ray3d a, Ray3d b) { return !(a == b); }
        public bool Equals(Ray3d other) { return this == other; }
        public override bool Equals(object obj) { return obj is Ray3d r && this == r; }
        public override int GetHashCode() { return m_p.GetHashCode() ^ m_v.GetHashCode(); }
    }

    [Serializable]
    public struct BoundingBox
    {
        private Point3d m_min;
        private Point3d m_max;

        public BoundingBox(Point3d min, Point3d max)
        {
            m_min = min;
            m_max = max;
        }

        public BoundingBox(IEnumerable<Point3d> points)
        {
            this = Empty;
            if (points != null)
                foreach (var p in points)
                    Union(p);
        }

        public BoundingBox(IEnumerable<Point3d> points, Transform xform)
        {
            this = Empty;
            if (points != null)
                foreach (var p in points)
                    Union(xform * p);
        }

        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));

        public Point3d Min { get { return m_min; } set { m_min = value; } }
        public Point3d Max { get { return m_max; } set { m_max = value; } }
        public Point3d Center => 0.5 * (m_min + m_max);
        public Vector3d Diagonal => m_max - m_min;

        public bool IsValid => m_min.IsValid && m_max.IsValid && m_min.X <= m_max.X && m_min.Y <= m_max.Y && m_min.Z <= m_max.Z;

        public bool MakeValid()
        {
            var a = m_min;
            var b = m_max;
            m_min = new Point3d(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
            m_max = new Point3d(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
            return IsValid;
        }

        public void Union(Point3d point)
        {
            if (!point.IsValid)
                return;
            if (!IsValid)
            {
                m_min = point;
                m_max = point;
                return;
            }
            m_min = new Point3d(Math.Min(m_min.X, point.X), Math.Min(m_min.Y, point.Y), Math.Min(m_min.Z, point.Z));
            m_max = new Point3d(Math.Max(m_max.X, point.X), Math.Max(m_max.Y, point.Y), Math.Max(m_max.Z, point.Z));
        }

        public void Union(BoundingBox other)
        {
            if (!other.IsValid)
                return;
            if (!IsValid)
            {
                this = other;
                return;
            }
            Union(other.m_min);
            Union(other.m_max);
        }

        public bool Contains(Point3d point)
        {
            return Contains(point, false);
        }

        public bool Contains(Point3d point, bool strict)
        {
            if (!IsValid || !point.IsValid)
                return false;
            if (strict)
                return point.X > m_min.X && point.X < m_max.X && point.Y > m_min.Y && point.Y < m_max.Y && point.Z > m_min.Z && point.Z < m_max.Z;
            return point.X >= m_min.X && point.X <= m_max.X && point.Y >= m_min.Y && point.Y <= m_max.Y && point.Z >= m_min.Z && point.Z <= m_max.Z;
        }

        public Point3d[] GetCorners()
        {
            if (!IsValid)
                return null;
            return new[]
            {
                new Point3d(m_min.X, m_min.Y, m_min.Z),
                new Point3d(m_max.X, m_min.Y, m_min.Z),
                new Point3d(m_max.X, m_max.Y, m_min.Z),
                new Point3d(m_min.X, m_max.Y, m_min.Z),
                new Point3d(m_min.X, m_min.Y, m_max.Z),
                new Point3d(m_max.X, m_min.Y, m_max.Z),
                new Point3d(m_max.X, m_max.Y, m_max.Z),
                new Point3d(m_min.X, m_max.Y, m_max.Z)
            };
        }

        public void Inflate(double amount)
        {
            Inflate(amount, amount, amount);
        }

        public void Inflate(double xAmount, double yAmount, double zAmount)
        {
            if (!IsValid)
                return;
            m_min = new Point3d(m_min.X - xAmount, m_min.Y - yAmount, m_min.Z - zAmount);
            m_max = new Point3d(m_max.X + xAmount, m_max.Y + yAmount, m_max.Z + zAmount);
        }

        public bool Transform(Transform xform)
        {
            var corners = GetCorners();
            if (corners == null)
                return false;
            this = new BoundingBox(corners, xform);
            return IsValid;
        }

        public override string ToString() { return string.Format("{0} - {1}", m_min, m_max); }
    }
}
