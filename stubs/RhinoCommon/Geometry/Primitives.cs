// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    [Serializable]
    public struct Circle
    {
        private Plane m_plane;
        private double m_radius;

        public Circle(Plane plane, double radius)
        {
            m_plane = plane;
            m_radius = radius;
        }

        public Circle(Point3d point1, Point3d point2, Point3d point3)
        {
            // The centre lies in the plane of the three points, equally far from each.
            Vector3d a = point1 - point3, b = point2 - point3;
            Vector3d axb = Vector3d.CrossProduct(a, b);
            double d = 2 * axb.SquareLength;
            if (d <= 0)
            {
                this = Unset;
                return;
            }
            Vector3d c = Vector3d.CrossProduct(b * a.SquareLength - a * b.SquareLength, axb) / d;
            Point3d center = point3 + c;
            m_plane = new Plane(center, point1 - center, point2 - center);
            m_radius = c.Length;
        }

        public static Circle Unset => new Circle(Plane.Unset, RhinoMath.UnsetValue);

        public Plane Plane { get { return m_plane; } set { m_plane = value; } }
        public double Radius { get { return m_radius; } set { m_radius = value; } }
        public Point3d Center { get { return m_plane.Origin; } set { m_plane.Origin = value; } }

        public Point3d PointAt(double t)
        {
            return m_plane.PointAt(m_radius * Math.Cos(t), m_radius * Math.Sin(t));
        }

        public bool ClosestParameter(Point3d testPoint, out double t)
        {
            double u, v;
            m_plane.ClosestParameter(testPoint, out u, out v);
            if (u == 0 && v == 0)
            {
                t = 0;
                return true;
            }
            t = Math.Atan2(v, u);
            if (t < 0)
                t += 2 * Math.PI;
            return true;
        }

        public Point3d ClosestPoint(Point3d testPoint)
        {
            double t;
            ClosestParameter(testPoint, out t);
            return PointAt(t);
        }

        public bool Transform(Transform xform)
        {
            Point3d c = xform * m_plane.Origin;
            Point3d x = xform * (m_plane.Origin + m_plane.XAxis * m_radius);
            var plane = m_plane;
            if (!plane.Transform(xform))
                return false;
            m_plane = plane;
            m_radius = c.DistanceTo(x);
            return true;
        }

        public bool Rotate(double angle, Vector3d axis)
        {
            return Rotate(angle, axis, Center);
        }

        public bool Rotate(double angle, Vector3d axis, Point3d point)
        {
            return Transform(Geometry.Transform.Rotation(angle, axis, point));
        }

        public NurbsCurve ToNurbsCurve()
        {
            // The full circle goes through the arc conversion, so it too is a sampled polygon
            // rather than RhinoCommon's exact rational circle.
            return new Arc(this, new Interval(0, 2 * Math.PI)).ToNurbsCurve();
        }
    }

    [Serializable]
    public struct Arc
    {
        private Plane m_plane;
        private double m_radius;
        private Interval m_angle;

        public Arc(Circle circle, Interval angleIntervalRadians)
        {
            m_plane = circle.Plane;
            m_radius = circle.Radius;
            m_angle = angleIntervalRadians;
        }

        public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
        {
            var circle = new Circle(startPoint, pointOnInterior, endPoint);
            m_plane = circle.Plane;
            m_radius = circle.Radius;
            double t1, t2;
            circle.ClosestParameter(pointOnInterior, out t1);
            circle.ClosestParameter(endPoint, out t2);
            if (t1 > t2)
            {
                // The interior point lies past the end point going counter-clockwise: go the other way.
                m_plane = new Plane(circle.Center, startPoint - circle.Center, -m_plane.YAxis);
                var c = new Circle(m_plane, m_radius);
                c.ClosestParameter(endPoint, out t2);
            }
            m_angle = new Interval(0, t2);
        }

        public Interval AngleDomain { get { return m_angle; } set { m_angle = value; } }
        public double Angle { get { return m_angle.Length; } set { m_angle.T1 = m_angle.T0 + value; } }
        public bool IsCircle => Math.Abs(Math.Abs(Angle) - 2 * Math.PI) <= RhinoMath.ZeroTolerance;

        public Point3d PointAt(double t)
        {
            return new Circle(m_plane, m_radius).PointAt(t);
        }

        internal List<Point3d> Sample(int segments)
        {
            var pts = new List<Point3d>();
            for (int i = 0; i <= segments; i++)
                pts.Add(PointAt(m_angle.ParameterAt((double)i / segments)));
            return pts;
        }

        public NurbsCurve ToNurbsCurve()
        {
            // The circle or arc is approximated by sampled points on a degree-1 curve, unlike
            // RhinoCommon, which gives an exact rational degree-2 curve. For a full turn, |Angle|
            // / 2π × 64 gives 64 segments and so 65 points. An arc of π/2 gets 16 segments, and
            // any arc gets at least 4.
            int segments = Math.Max(4, (int)Math.Ceiling(Math.Abs(Angle) / (2 * Math.PI) * 64));
            var pts = Sample(segments);
            if (IsCircle)
                pts[pts.Count - 1] = pts[0];
            var curve = new NurbsCurve(pts, 1);
            curve.SetDomain(m_angle);
            return curve;
        }
    }

    [Serializable]
    public struct Sphere
    {
        private Plane m_plane;
        private double m_radius;

        public Sphere(Point3d center, double radius)
        {
            m_plane = Plane.WorldXY;
            m_plane.Origin = center;
            m_radius = radius;
        }

        public Sphere(Plane equatorialPlane, double radius)
        {
            m_plane = equatorialPlane;
            m_radius = radius;
        }

        public Plane EquatorialPlane { get { return m_plane; } set { m_plane = value; } }
        public Point3d Center { get { return m_plane.Origin; } set { m_plane.Origin = value; } }
        public double Radius { get { return m_radius; } set { m_radius = value; } }

        public Point3d PointAt(double longitudeRadians, double latitudeRadians)
        {
            double c = Math.Cos(latitudeRadians);
            return m_plane.PointAt(m_radius * c * Math.Cos(longitudeRadians), m_radius * c * Math.Sin(longitudeRadians), m_radius * Math.Sin(latitudeRadians));
        }

        public NurbsSurface ToNurbsSurface()
        {
            // The sphere surface is sampled, not exact as in RhinoCommon. Longitude has 32 spans
            // over 2π and latitude 16 spans from −π/2 to π/2, so the grid holds 33 × 17 points and
            // both poles repeat one point along a row.
            const int u = 32, v = 16;
            var grid = new Point3d[u + 1, v + 1];
            for (int i = 0; i <= u; i++)
                for (int j = 0; j <= v; j++)
                    grid[i, j] = PointAt(2 * Math.PI * i / u, -Math.PI / 2 + Math.PI * j / v);
            return new NurbsSurface(grid);
        }
    }

    [Serializable]
    public struct Box
    {
        private Plane m_plane;
        private Interval m_x, m_y, m_z;

        public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize)
        {
            m_plane = basePlane;
            m_x = xSize;
            m_y = ySize;
            m_z = zSize;
        }

        public BoundingBox BoundingBox => new BoundingBox(GetCorners());

        public Point3d[] GetCorners()
        {
            return new[]
            {
                m_plane.PointAt(m_x.T0, m_y.T0, m_z.T0),
                m_plane.PointAt(m_x.T1, m_y.T0, m_z.T0),
                m_plane.PointAt(m_x.T1, m_y.T1, m_z.T0),
                m_plane.PointAt(m_x.T0, m_y.T1, m_z.T0),
                m_plane.PointAt(m_x.T0, m_y.T0, m_z.T1),
                m_plane.PointAt(m_x.T1, m_y.T0, m_z.T1),
                m_plane.PointAt(m_x.T1, m_y.T1, m_z.T1),
                m_plane.PointAt(m_x.T0, m_y.T1, m_z.T1)
            };
        }
    }

    [Serializable]
    public struct Cylinder
    {
        private Circle m_base;
        private double m_h1, m_h2;

        public Cylinder(Circle baseCircle, double height)
        {
            m_base = baseCircle;
            m_h1 = 0;
            m_h2 = height;
        }

        public Circle CircleAt(double linearParameter)
        {
            var plane = m_base.Plane;
            plane.Origin += plane.ZAxis * linearParameter;
            return new Circle(plane, m_base.Radius);
        }

        public Brep ToBrep(bool capBottom, bool capTop)
        {
            return Brep.CreateFromRings(new[] { CircleAt(m_h1), CircleAt(m_h2) }, capBottom, capTop);
        }
    }

    [Serializable]
    public struct Cone
    {
        private Plane m_plane;
        private double m_height, m_radius;

        public Cone(Plane plane, double height, double radius)
        {
            m_plane = plane;
            m_height = height;
            m_radius = radius;
        }

        public Point3d BasePoint => m_plane.Origin + m_plane.ZAxis * m_height;

        private Circle[] Rings()
        {
            var basePlane = m_plane;
            basePlane.Origin = BasePoint;
            // The apex is a circle with a radius of 1e-12 times the base radius, placed at the
            // plane origin, instead of the single point RhinoCommon's cone surface closes to.
            var tip = new Circle(m_plane, 1e-12 * Math.Abs(m_radius));
            return new[] { new Circle(basePlane, m_radius), tip };
        }

        public Brep ToBrep(bool capBottom)
        {
            return Brep.CreateFromRings(Rings(), capBottom, false);
        }
    }

    [Serializable]
    public struct Torus
    {
        private Plane m_plane;
        private double m_major, m_minor;

        public Torus(Plane basePlane, double majorRadius, double minorRadius)
        {
            m_plane = basePlane;
            m_major = majorRadius;
            m_minor = minorRadius;
        }

        public Point3d PointAt(double u, double v)
        {
            double r = m_major + m_minor * Math.Cos(v);
            return m_plane.PointAt(r * Math.Cos(u), r * Math.Sin(u), m_minor * Math.Sin(v));
        }

        public NurbsSurface ToNurbsSurface()
        {
            // The torus is sampled on a 33 × 17 grid over 2π in both directions, so the first and
            // last rows and columns coincide. RhinoCommon gives an exact rational surface instead.
            const int u = 32, v = 16;
            var grid = new Point3d[u + 1, v + 1];
            for (int i = 0; i <= u; i++)
                for (int j = 0; j <= v; j++)
                    grid[i, j] = PointAt(2 * Math.PI * i / u, 2 * Math.PI * j / v);
            return new NurbsSurface(grid);
        }
    }

    [Serializable]
    public struct Rectangle3d
    {
        private Plane m_plane;
        private Interval m_x, m_y;

        public Rectangle3d(Plane plane, Interval width, Interval height)
        {
            m_plane = plane;
            m_x = width;
            m_y = height;
        }

        public Point3d Corner(int index)
        {
            switch (index)
            {
                case 0: return m_plane.PointAt(m_x.T0, m_y.T0);
                case 1: return m_plane.PointAt(m_x.T1, m_y.T0);
                case 2: return m_plane.PointAt(m_x.T1, m_y.T1);
                default: return m_plane.PointAt(m_x.T0, m_y.T1);
            }
        }

        public Polyline ToPolyline()
        {
            return new Polyline(new[] { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) });
        }

        public bool Transform(Transform xform)
        {
            var c0 = xform * Corner(0);
            var c1 = xform * Corner(1);
            var c3 = xform * Corner(3);
            m_plane = new Plane(c0, c1 - c0, c3 - c0);
            m_x = new Interval(0, c0.DistanceTo(c1));
            m_y = new Interval(0, c0.DistanceTo(c3));
            return true;
        }
    }

    [Serializable]
    public class Polyline : global::Rhino.Collections.Point3dList
    {
        public Polyline() { }
        public Polyline(IEnumerable<Point3d> collection) : base(collection) { }
        public int SegmentCount => Math.Max(0, Count - 1);

        public Line SegmentAt(int index)
        {
            if (index < 0 || index >= SegmentCount)
                return Line.Unset;
            return new Line(this[index], this[index + 1]);
        }

        public Line[] GetSegments()
        {
            if (SegmentCount == 0)
                return null;
            var result = new Line[SegmentCount];
            for (int i = 0; i < result.Length; i++)
                result[i] = SegmentAt(i);
            return result;
        }

        public NurbsCurve ToNurbsCurve()
        {
            return Count < 2 ? null : new NurbsCurve(this, 1);
        }
    }
}
