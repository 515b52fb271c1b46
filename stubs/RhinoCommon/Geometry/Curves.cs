// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public enum CurveOrientation
    {
        Undefined = 0,
        Clockwise = -1,
        CounterClockwise = 1
    }

    // A curve keeps a list of points and evaluates along the polyline through them; its domain
    // is spread evenly over the segments.
    [Serializable]
    public abstract class Curve : GeometryBase
    {
        internal List<Point3d> m_points = new List<Point3d>();
        internal Interval m_domain = new Interval(0, 1);

        protected Curve()
        {
        }

        internal void SetPoints(IEnumerable<Point3d> points, Interval domain)
        {
            m_points = new List<Point3d>(points);
            m_domain = domain;
        }

        public Interval Domain
        {
            get { return m_domain; }
            set { m_domain = value; }
        }

        public virtual int Degree => 1;

        public override bool IsValid => m_points.Count >= 2 && m_domain.IsIncreasing && m_points[0].IsValid;

        public bool IsClosed => m_points.Count >= 3 && m_points[0].DistanceTo(m_points[m_points.Count - 1]) <= RhinoMath.ZeroTolerance;

        public Point3d PointAtStart => PointAt(m_domain.T0);
        public Point3d PointAtEnd => PointAt(m_domain.T1);

        private int Segment(double t, out double s)
        {
            int n = m_points.Count - 1;
            if (n <= 0)
            {
                s = 0;
                return 0;
            }
            double u = m_domain.NormalizedParameterAt(t) * n;
            int i = (int)Math.Floor(u);
            if (i < 0) i = 0;
            if (i > n - 1) i = n - 1;
            s = u - i;
            return i;
        }

        private double ParameterOf(int segment, double s)
        {
            int n = Math.Max(1, m_points.Count - 1);
            return m_domain.ParameterAt((segment + s) / n);
        }

        /// <summary>
        /// Interpolates in straight lines between the stored points for every kind of curve; in
        /// RhinoCommon a NurbsCurve of degree 2 or more is smooth and in general passes through
        /// only its end control points, not the inner ones.
        /// </summary>
        public Point3d PointAt(double t)
        {
            if (m_points.Count == 0)
                return Point3d.Unset;
            if (m_points.Count == 1)
                return m_points[0];
            double s;
            int i = Segment(t, out s);
            return m_points[i] + (m_points[i + 1] - m_points[i]) * s;
        }

        public Vector3d TangentAt(double t)
        {
            if (m_points.Count < 2)
                return Vector3d.Zero;
            double s;
            int i = Segment(t, out s);
            Vector3d v = m_points[i + 1] - m_points[i];
            if (s == 0 && i > 0 && t > m_domain.T0)
                v = m_points[i] - m_points[i - 1];
            v.Unitize();
            return v;
        }

        public bool PerpendicularFrameAt(double t, out Plane plane)
        {
            plane = new Plane(PointAt(t), TangentAt(t));
            return plane.IsValid;
        }

        // Frames normal to the curve; each next frame is the previous one turned by the change
        // of tangent, so the frames do not twist.
        public Plane[] GetPerpendicularFrames(IEnumerable<double> parameters)
        {
            var list = new List<double>(parameters);
            if (list.Count < 2)
                return null;
            var frames = new Plane[list.Count];
            Vector3d tangent = TangentAt(list[0]);
            frames[0] = new Plane(PointAt(list[0]), tangent);
            for (int i = 1; i < list.Count; i++)
            {
                Vector3d next = TangentAt(list[i]);
                var frame = frames[i - 1];
                frame.Transform(Geometry.Transform.Rotation(tangent, next, frame.Origin));
                frame.Origin = PointAt(list[i]);
                frames[i] = frame;
                tangent = next;
            }
            return frames;
        }

        public bool ClosestPoints(Curve otherCurve, out Point3d pointOnThisCurve, out Point3d pointOnOtherCurve)
        {
            pointOnThisCurve = Point3d.Unset;
            pointOnOtherCurve = Point3d.Unset;
            if (otherCurve == null || m_points.Count == 0 || otherCurve.m_points.Count == 0)
                return false;
            var a = m_points.Count == 1 ? new List<Point3d> { m_points[0], m_points[0] } : m_points;
            var b = otherCurve.m_points.Count == 1 ? new List<Point3d> { otherCurve.m_points[0], otherCurve.m_points[0] } : otherCurve.m_points;
            double best = double.MaxValue;
            for (int i = 0; i < a.Count - 1; i++)
            {
                for (int j = 0; j < b.Count - 1; j++)
                {
                    var la = new Line(a[i], a[i + 1]);
                    var lb = new Line(b[j], b[j + 1]);
                    double s, t;
                    Intersect.Intersection.SegmentSegment(la, lb, out s, out t);
                    double d = la.PointAt(s).DistanceTo(lb.PointAt(t));
                    if (d < best)
                    {
                        best = d;
                        pointOnThisCurve = la.PointAt(s);
                        pointOnOtherCurve = lb.PointAt(t);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// This is the length of the polyline through the stored points, so for a NurbsCurve of
        /// higher degree it is the length of its control polygon, which is at least RhinoCommon's
        /// length of the curve itself.
        /// </summary>
        public double GetLength()
        {
            double len = 0;
            for (int i = 1; i < m_points.Count; i++)
                len += m_points[i - 1].DistanceTo(m_points[i]);
            return len;
        }

        public bool LengthParameter(double segmentLength, out double t)
        {
            t = m_domain.T0;
            if (m_points.Count < 2)
                return false;
            double walked = 0;
            for (int i = 0; i < m_points.Count - 1; i++)
            {
                double len = m_points[i].DistanceTo(m_points[i + 1]);
                if (walked + len >= segmentLength || i == m_points.Count - 2)
                {
                    double s = len > 0 ? (segmentLength - walked) / len : 0;
                    s = Math.Max(0, Math.Min(1, s));
                    t = ParameterOf(i, s);
                    return segmentLength >= 0 && segmentLength <= GetLength() + RhinoMath.SqrtEpsilon;
                }
                walked += len;
            }
            return false;
        }

        public bool NormalizedLengthParameter(double s, out double t)
        {
            return LengthParameter(s * GetLength(), out t);
        }

        public Point3d PointAtNormalizedLength(double length)
        {
            double t;
            NormalizedLengthParameter(length, out t);
            return PointAt(t);
        }

        public double[] DivideByCount(int segmentCount, bool includeEnds)
        {
            if (segmentCount < 1 || m_points.Count < 2)
                return null;
            var result = new List<double>();
            double total = GetLength();
            int first = includeEnds ? 0 : 1, last = includeEnds ? segmentCount : segmentCount - 1;
            if (IsClosed && includeEnds)
                last = segmentCount - 1;
            for (int i = first; i <= last; i++)
            {
                double t;
                LengthParameter(total * i / segmentCount, out t);
                result.Add(t);
            }
            return result.ToArray();
        }

        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            double[] t = DivideByCount(segmentCount, includeEnds);
            points = null;
            if (t == null)
                return null;
            points = new Point3d[t.Length];
            for (int i = 0; i < t.Length; i++)
                points[i] = PointAt(t[i]);
            return t;
        }

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            t = m_domain.T0;
            if (m_points.Count == 0)
                return false;
            if (m_points.Count == 1)
                return true;
            double best = double.MaxValue;
            for (int i = 0; i < m_points.Count - 1; i++)
            {
                var seg = new Line(m_points[i], m_points[i + 1]);
                double s = Math.Max(0, Math.Min(1, seg.ClosestParameter(testPoint)));
                double d = seg.PointAt(s).DistanceTo(testPoint);
                if (d < best)
                {
                    best = d;
                    t = ParameterOf(i, s);
                }
            }
            return true;
        }

        public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance)
        {
            bool ok = ClosestPoint(testPoint, out t);
            return ok && (maximumDistance <= 0 || PointAt(t).DistanceTo(testPoint) <= maximumDistance);
        }

        public bool Reverse()
        {
            if (m_points.Count == 0)
                return false;
            m_points.Reverse();
            m_domain.Reverse();
            return true;
        }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < m_points.Count; i++)
                m_points[i] = xform * m_points[i];
            return true;
        }

        public override BoundingBox GetBoundingBox(bool accurate)
        {
            return new BoundingBox(m_points);
        }

        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            m_points = new List<Point3d>(((Curve)source).m_points);
        }

        public Curve DuplicateCurve()
        {
            return (Curve)Duplicate();
        }

        public virtual NurbsCurve ToNurbsCurve()
        {
            var nc = new NurbsCurve(m_points, 1);
            nc.m_domain = m_domain;
            return nc;
        }

        public bool IsLinear(double tolerance)
        {
            if (m_points.Count < 2)
                return false;
            var line = new Line(m_points[0], m_points[m_points.Count - 1]);
            if (!line.IsValid)
                return false;
            foreach (var p in m_points)
                if (line.DistanceTo(p, false) > tolerance)
                    return false;
            return true;
        }

        /// <summary>
        /// True for every curve whose degree is 1, ArcCurve included, since every curve here stores
        /// points and inherits degree 1; in RhinoCommon an arc has degree 2 and is not a polyline.
        /// </summary>
        public bool IsPolyline()
        {
            return Degree == 1;
        }

        public bool TryGetPolyline(out Polyline polyline)
        {
            polyline = new Polyline(m_points);
            return IsPolyline();
        }

        public bool IsPlanar()
        {
            return IsPlanar(RhinoMath.ZeroTolerance);
        }

        public bool IsPlanar(double tolerance)
        {
            Plane plane;
            return TryGetPlane(out plane, tolerance);
        }

        public bool TryGetPlane(out Plane plane)
        {
            return TryGetPlane(out plane, RhinoMath.ZeroTolerance);
        }

        public bool TryGetPlane(out Plane plane, double tolerance)
        {
            plane = Plane.Unset;
            if (m_points.Count < 2)
                return false;
            double deviation;
            var fitPoints = new List<Point3d>(m_points);
            if (fitPoints.Count > 3 && IsClosed)
                fitPoints.RemoveAt(fitPoints.Count - 1);
            var result = Plane.FitPlaneToPoints(fitPoints, out plane, out deviation);
            if (result == PlaneFitResult.Failure)
                return false;
            if (result == PlaneFitResult.Inconclusive || IsLinear(tolerance))
            {
                // A straight curve lies in the plane through its line whose Y axis is the closest
                // to world Z.
                Vector3d x = m_points[m_points.Count - 1] - m_points[0];
                Vector3d y = Vector3d.CrossProduct(Vector3d.ZAxis, x);
                if (y.IsTiny())
                    y = Vector3d.CrossProduct(Vector3d.XAxis, x);
                plane = new Plane(m_points[0], x, Vector3d.CrossProduct(y, x));
                return true;
            }
            // The plane's normal follows the curve's turning direction.
            Vector3d turn = Vector3d.Zero;
            for (int i = 0; i < m_points.Count; i++)
                turn += Vector3d.CrossProduct(new Vector3d(m_points[i] - plane.Origin), new Vector3d(m_points[(i + 1) % m_points.Count] - plane.Origin));
            if (turn * plane.ZAxis < 0)
                plane.Flip();
            return deviation <= tolerance;
        }

        public CurveOrientation ClosedCurveOrientation(Plane plane)
        {
            return ClosedCurveOrientation(plane.ZAxis);
        }

        public CurveOrientation ClosedCurveOrientation(Vector3d upDirection)
        {
            if (!IsClosed)
                return CurveOrientation.Undefined;
            Vector3d area = Vector3d.Zero;
            for (int i = 0; i < m_points.Count - 1; i++)
                area += Vector3d.CrossProduct(new Vector3d(m_points[i]), new Vector3d(m_points[i + 1]));
            double d = area * upDirection;
            if (d > 0)
                return CurveOrientation.CounterClockwise;
            if (d < 0)
                return CurveOrientation.Clockwise;
            return CurveOrientation.Undefined;
        }

        /// <summary>
        /// Always returns a PolylineCurve of degree 1, whatever kind of curve is trimmed;
        /// RhinoCommon keeps the curve's kind, so a trimmed NurbsCurve stays a NurbsCurve of its
        /// degree.
        /// </summary>
        public Curve Trim(Interval domain)
        {
            if (m_points.Count < 2 || domain.Length <= 0)
                return null;
            var pts = new List<Point3d> { PointAt(domain.T0) };
            double s0, s1;
            int i0 = Segment(domain.T0, out s0), i1 = Segment(domain.T1, out s1);
            for (int i = i0 + 1; i <= i1; i++)
                if (i > i0 && (i < i1 || s1 > 0))
                    pts.Add(m_points[i]);
            pts.Add(PointAt(domain.T1));
            var result = new PolylineCurve(pts);
            result.m_domain = domain;
            return result;
        }

        public Curve[] Split(IEnumerable<double> t)
        {
            var list = new List<double>(t);
            list.Sort();
            var result = new List<Curve>();
            double start = m_domain.T0;
            foreach (var p in list)
            {
                if (p <= start || p >= m_domain.T1)
                    continue;
                result.Add(Trim(new Interval(start, p)));
                start = p;
            }
            result.Add(Trim(new Interval(start, m_domain.T1)));
            return result.ToArray();
        }

        public bool ChangeClosedCurveSeam(double t)
        {
            if (!IsClosed)
                return false;
            var first = Trim(new Interval(t, m_domain.T1));
            var second = Trim(new Interval(m_domain.T0, t));
            if (first == null || second == null)
                return true;
            var pts = new List<Point3d>(first.m_points);
            for (int i = 1; i < second.m_points.Count; i++)
                pts.Add(second.m_points[i]);
            m_points = pts;
            return true;
        }

        /// <summary>
        /// preserveTangents is ignored, and the new control points are points on this curve at
        /// equal lengths; RhinoCommon instead fits a curve of the given degree that approximates
        /// this one.
        /// </summary>
        public NurbsCurve Rebuild(int pointCount, int degree, bool preserveTangents)
        {
            Point3d[] pts;
            if (DivideByCount(Math.Max(1, pointCount - 1), true, out pts) == null)
                return null;
            var list = new List<Point3d>(pts);
            if (IsClosed && list.Count > 0 && list[list.Count - 1] != list[0])
                list.Add(list[0]);
            return new NurbsCurve(list, degree);
        }

        public static Curve CreateControlPointCurve(IEnumerable<Point3d> points)
        {
            return CreateControlPointCurve(points, 3);
        }

        public static Curve CreateControlPointCurve(IEnumerable<Point3d> points, int degree)
        {
            var list = new List<Point3d>(points);
            if (list.Count < 2)
                return null;
            return new NurbsCurve(list, Math.Min(degree, list.Count - 1));
        }

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves)
        {
            return JoinCurves(inputCurves, 0.0);
        }

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance)
        {
            return JoinCurves(inputCurves, joinTolerance, false);
        }

        // Curves whose ends meet within the tolerance are chained into one polyline curve
        // through their points; a curve may be reversed to fit unless preserveDirection.
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance, bool preserveDirection)
        {
            double tol = Math.Max(joinTolerance, RhinoMath.ZeroTolerance);
            var left = new List<List<Point3d>>();
            foreach (var c in inputCurves)
                if (c != null && c.m_points.Count > 0)
                    left.Add(new List<Point3d>(c.m_points));
            var result = new List<Curve>();
            while (left.Count > 0)
            {
                var chain = left[0];
                left.RemoveAt(0);
                bool grown = true;
                while (grown && chain[0].DistanceTo(chain[chain.Count - 1]) > tol)
                {
                    grown = false;
                    for (int i = 0; i < left.Count; i++)
                    {
                        var pts = left[i];
                        Point3d start = chain[0], end = chain[chain.Count - 1];
                        if (pts[0].DistanceTo(end) <= tol)
                        {
                            chain.AddRange(pts.GetRange(1, pts.Count - 1));
                        }
                        else if (!preserveDirection && pts[pts.Count - 1].DistanceTo(end) <= tol)
                        {
                            pts.Reverse();
                            chain.AddRange(pts.GetRange(1, pts.Count - 1));
                        }
                        else if (pts[pts.Count - 1].DistanceTo(start) <= tol)
                        {
                            pts.RemoveAt(pts.Count - 1);
                            chain.InsertRange(0, pts);
                        }
                        else if (!preserveDirection && pts[0].DistanceTo(start) <= tol)
                        {
                            pts.Reverse();
                            pts.RemoveAt(pts.Count - 1);
                            chain.InsertRange(0, pts);
                        }
                        else
                        {
                            continue;
                        }
                        left.RemoveAt(i);
                        grown = true;
                        break;
                    }
                }
                // Each chain becomes a PolylineCurve through the joined points, so the joined
                // curves lose their degree; RhinoCommon returns the joined segments as a PolyCurve
                // that keeps each segment as it was.
                result.Add(new PolylineCurve(chain));
            }
            return result.ToArray();
        }
    }

    [Serializable]
    public class PolylineCurve : Curve
    {
        public PolylineCurve(IEnumerable<Point3d> points)
        {
            SetPoints(points, new Interval(0, 1));
            m_domain = new Interval(0, Math.Max(1, m_points.Count - 1));
        }
    }

    [Serializable]
    public class LineCurve : Curve
    {
        public LineCurve(Line line) : this(line, 0, line.Length)
        {
        }

        public LineCurve(Line line, double t0, double t1)
        {
            SetPoints(new[] { line.From, line.To }, new Interval(t0, t1 > t0 ? t1 : t0 + 1));
        }

        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to))
        {
        }

        public Line Line
        {
            get { return new Line(m_points[0], m_points[1]); }
            set
            {
                m_points[0] = value.From;
                m_points[1] = value.To;
            }
        }
    }

    [Serializable]
    public class ArcCurve : Curve
    {
        /// <summary>
        /// The arc becomes the polyline through the points of its NURBS form, with the arc's angle
        /// domain; RhinoCommon's ArcCurve lies exactly on the arc and has degree 2.
        /// </summary>
        public ArcCurve(Arc arc)
        {
            SetPoints(arc.ToNurbsCurve().m_points, arc.AngleDomain);
        }
    }

    [Serializable]
    public struct ControlPoint
    {
        private Point3d m_location;

        public ControlPoint(Point3d pt)
        {
            m_location = pt;
        }

        public Point3d Location { get { return m_location; } set { m_location = value; } }
    }

    [Serializable]
    public class NurbsCurve : Curve
    {
        private int m_degree;

        public NurbsCurve(NurbsCurve other)
        {
            m_degree = other.m_degree;
            SetPoints(other.m_points, other.m_domain);
        }

        /// <summary>
        /// Only the control points and the degree are stored, with no knots or weights; the degree
        /// sets Degree and the knot count, while evaluation stays that of the polyline through the
        /// points.
        /// </summary>
        internal NurbsCurve(IEnumerable<Point3d> controlPoints, int degree)
        {
            m_degree = Math.Max(1, degree);
            SetPoints(controlPoints, new Interval(0, 1));
        }

        public override int Degree => m_degree;
        public NurbsCurvePointList Points => new NurbsCurvePointList(this);
        public NurbsCurveKnotList Knots => new NurbsCurveKnotList(this);

        internal void SetDomain(Interval domain)
        {
            m_domain = domain;
        }

        public override NurbsCurve ToNurbsCurve()
        {
            return new NurbsCurve(this);
        }
    }

    // A clamped knot vector has as many knots as points plus degree, less one.
    [Serializable]
    public class NurbsCurveKnotList
    {
        private readonly NurbsCurve m_curve;

        internal NurbsCurveKnotList(NurbsCurve curve)
        {
            m_curve = curve;
        }

        public int Count => m_curve.m_points.Count + m_curve.Degree - 1;
    }

    [Serializable]
    public class NurbsCurvePointList : IEnumerable<ControlPoint>
    {
        private readonly NurbsCurve m_curve;

        internal NurbsCurvePointList(NurbsCurve curve)
        {
            m_curve = curve;
        }

        public int Count => m_curve.m_points.Count;

        public ControlPoint this[int index]
        {
            get { return new ControlPoint(m_curve.m_points[index]); }
            set { m_curve.m_points[index] = value.Location; }
        }

        public Polyline ControlPolygon()
        {
            return new Polyline(m_curve.m_points);
        }

        public IEnumerator<ControlPoint> GetEnumerator()
        {
            foreach (var p in m_curve.m_points)
                yield return new ControlPoint(p);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
