// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Intersect
{
    /// <summary>
    /// Managed, brute-force versions of a few RhinoCommon intersection routines: meshes are tested
    /// face by face with each quad split into two triangles, and curves only through their stored
    /// points.
    /// </summary>
    public enum LineSphereIntersection
    {
        None = 0,
        Single = 1,
        Multiple = 2
    }

    [Serializable]
    public class IntersectionEvent
    {
        internal IntersectionEvent(Point3d pointA, Point3d pointB, double parameterA, double parameterB)
        {
            PointA = pointA;
            PointB = pointB;
            ParameterA = parameterA;
            ParameterB = parameterB;
        }

        public Point3d PointA { get; }
        public Point3d PointB { get; }
        public double ParameterA { get; }
        public double ParameterB { get; }
    }

    [Serializable]
    public class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        private readonly List<IntersectionEvent> m_events;

        internal CurveIntersections(List<IntersectionEvent> events)
        {
            m_events = events;
        }

        public int Count => m_events.Count;

        public IEnumerator<IntersectionEvent> GetEnumerator()
        {
            return m_events.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class Intersection
    {
        public static bool LinePlane(Line line, Plane plane, out double lineParameter)
        {
            Vector3d d = line.Direction;
            double denom = d * plane.ZAxis;
            lineParameter = RhinoMath.UnsetValue;
            if (Math.Abs(denom) <= RhinoMath.ZeroTolerance * Math.Max(1, d.Length))
                return false;
            lineParameter = ((plane.Origin - line.From) * plane.ZAxis) / denom;
            return true;
        }

        public static bool LineLine(Line lineA, Line lineB, out double a, out double b)
        {
            // Parameters of the closest points of the two infinite lines.
            Vector3d u = lineA.Direction, v = lineB.Direction, w = lineA.From - lineB.From;
            double uu = u * u, uv = u * v, vv = v * v, uw = u * w, vw = v * w;
            double d = uu * vv - uv * uv;
            if (uu <= 0 || vv <= 0 || Math.Abs(d) <= RhinoMath.ZeroTolerance * uu * vv)
            {
                a = 0;
                b = vv > 0 ? vw / vv : 0;
                return false;
            }
            a = (uv * vw - vv * uw) / d;
            b = (uu * vw - uv * uw) / d;
            return true;
        }

        public static bool LineLine(Line lineA, Line lineB, out double a, out double b, double tolerance, bool finiteSegments)
        {
            bool ok;
            if (finiteSegments)
                ok = SegmentSegment(lineA, lineB, out a, out b);
            else
                ok = LineLine(lineA, lineB, out a, out b);
            if (!ok)
                return false;
            if (tolerance > 0)
                return lineA.PointAt(a).DistanceTo(lineB.PointAt(b)) <= tolerance;
            return true;
        }

        // Closest parameters of two finite segments, each within [0, 1].
        internal static bool SegmentSegment(Line lineA, Line lineB, out double a, out double b)
        {
            Vector3d d1 = lineA.Direction, d2 = lineB.Direction, r = lineA.From - lineB.From;
            double aa = d1 * d1, ee = d2 * d2, f = d2 * r;
            if (aa <= 0 && ee <= 0)
            {
                a = b = 0;
                return true;
            }
            if (aa <= 0)
            {
                a = 0;
                b = Clamp01(f / ee);
                return true;
            }
            double c = d1 * r;
            if (ee <= 0)
            {
                b = 0;
                a = Clamp01(-c / aa);
                return true;
            }
            double bb = d1 * d2, denom = aa * ee - bb * bb;
            a = denom > 0 ? Clamp01((bb * f - c * ee) / denom) : 0;
            b = (bb * a + f) / ee;
            if (b < 0)
            {
                b = 0;
                a = Clamp01(-c / aa);
            }
            else if (b > 1)
            {
                b = 1;
                a = Clamp01((bb - c) / aa);
            }
            return true;
        }

        private static double Clamp01(double x)
        {
            return x < 0 ? 0 : x > 1 ? 1 : x;
        }

        public static LineSphereIntersection LineSphere(Line line, Sphere sphere, out Point3d intersectionPoint1, out Point3d intersectionPoint2)
        {
            intersectionPoint1 = Point3d.Unset;
            intersectionPoint2 = Point3d.Unset;
            Vector3d d = line.Direction, m = line.From - sphere.Center;
            double a = d * d;
            if (a <= 0)
                return LineSphereIntersection.None;
            double b = 2 * (m * d), c = m * m - sphere.Radius * sphere.Radius;
            double disc = b * b - 4 * a * c;
            if (disc < -RhinoMath.ZeroTolerance * a)
                return LineSphereIntersection.None;
            if (disc <= RhinoMath.ZeroTolerance * a)
            {
                intersectionPoint1 = intersectionPoint2 = line.PointAt(-b / (2 * a));
                return LineSphereIntersection.Single;
            }
            double sq = Math.Sqrt(disc);
            intersectionPoint1 = line.PointAt((-b - sq) / (2 * a));
            intersectionPoint2 = line.PointAt((-b + sq) / (2 * a));
            return LineSphereIntersection.Multiple;
        }

        // Parameters along the ray (in units of its direction) where it meets the mesh's faces.
        private static List<KeyValuePair<double, int>> RayHits(Mesh mesh, Point3d origin, Vector3d direction)
        {
            var hits = new List<KeyValuePair<double, int>>();
            if (mesh == null)
                return hits;
            var v = mesh.m_vertices;
            for (int i = 0; i < mesh.m_faces.Count; i++)
            {
                var f = mesh.m_faces[i];
                var tris = f.IsTriangle ? new[] { new[] { f.A, f.B, f.C } } : new[] { new[] { f.A, f.B, f.C }, new[] { f.A, f.C, f.D } };
                foreach (var t in tris)
                {
                    double s;
                    if (RayTriangle(origin, direction, v[t[0]], v[t[1]], v[t[2]], out s))
                    {
                        hits.Add(new KeyValuePair<double, int>(s, i));
                        break;
                    }
                }
            }
            hits.Sort((x, y) => x.Key.CompareTo(y.Key));
            return hits;
        }

        private static bool RayTriangle(Point3d origin, Vector3d dir, Point3d a, Point3d b, Point3d c, out double t)
        {
            t = 0;
            Vector3d e1 = b - a, e2 = c - a;
            Vector3d p = Vector3d.CrossProduct(dir, e2);
            double det = e1 * p;
            if (Math.Abs(det) <= 1e-14 * Math.Max(1, e1.Length * e2.Length * dir.Length))
                return false;
            double inv = 1.0 / det;
            Vector3d s = origin - a;
            double u = (s * p) * inv;
            if (u < -1e-12 || u > 1 + 1e-12)
                return false;
            Vector3d q = Vector3d.CrossProduct(s, e1);
            double w = (dir * q) * inv;
            if (w < -1e-12 || u + w > 1 + 1e-12)
                return false;
            t = (e2 * q) * inv;
            return true;
        }

        public static double MeshRay(Mesh mesh, Ray3d ray)
        {
            int[] faces;
            return MeshRay(mesh, ray, out faces);
        }

        public static double MeshRay(Mesh mesh, Ray3d ray, out int[] meshFaceIndices)
        {
            meshFaceIndices = new int[0];
            double best = -1;
            var faces = new List<int>();
            foreach (var hit in RayHits(mesh, ray.Position, ray.Direction))
            {
                if (hit.Key < 0)
                    continue;
                if (best < 0)
                    best = hit.Key;
                if (Math.Abs(hit.Key - best) <= RhinoMath.SqrtEpsilon)
                    faces.Add(hit.Value);
                else
                    break;
            }
            meshFaceIndices = faces.ToArray();
            return best;
        }

        public static Point3d[] MeshLine(Mesh mesh, Line line, out int[] faceIds)
        {
            var points = new List<Point3d>();
            var faces = new List<int>();
            foreach (var hit in RayHits(mesh, line.From, line.Direction))
            {
                if (hit.Key < -RhinoMath.SqrtEpsilon || hit.Key > 1 + RhinoMath.SqrtEpsilon)
                    continue;
                points.Add(line.PointAt(hit.Key));
                faces.Add(hit.Value);
            }
            faceIds = faces.ToArray();
            return points.ToArray();
        }

        /// <summary>
        /// Unlike RhinoCommon, which intersects the true curve and can report overlaps, this stub
        /// treats the curve as the polyline through its stored points, reports only point events,
        /// and maps each segment parameter evenly onto the domain.
        /// </summary>
        public static CurveIntersections CurveSelf(Curve curve, double tolerance)
        {
            var events = new List<IntersectionEvent>();
            var pts = curve.m_points;
            int n = pts.Count - 1;
            bool closed = curve.IsClosed;
            double tol = Math.Max(tolerance, RhinoMath.ZeroTolerance);
            var domain = curve.Domain;
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 2; j < n; j++)
                {
                    if (closed && i == 0 && j == n - 1)
                        continue;
                    double a, b;
                    var la = new Line(pts[i], pts[i + 1]);
                    var lb = new Line(pts[j], pts[j + 1]);
                    SegmentSegment(la, lb, out a, out b);
                    Point3d pa = la.PointAt(a), pb = lb.PointAt(b);
                    if (pa.DistanceTo(pb) > tol)
                        continue;
                    events.Add(new IntersectionEvent(pa, pb, domain.ParameterAt((i + a) / n), domain.ParameterAt((j + b) / n)));
                }
            }
            return new CurveIntersections(events);
        }
    }
}
