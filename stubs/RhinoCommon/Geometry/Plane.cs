// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public enum PlaneFitResult
    {
        Success = 0,
        Inconclusive = 1,
        Failure = -1
    }

    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        private Point3d m_origin;
        private Vector3d m_xaxis;
        private Vector3d m_yaxis;
        private Vector3d m_zaxis;

        public Plane(Point3d origin, Vector3d normal)
        {
            m_origin = origin;
            m_zaxis = normal;
            m_zaxis.Unitize();
            Vector3d n = m_zaxis;
            if (Math.Abs(n.Z) >= Math.Abs(n.X) && Math.Abs(n.Z) >= Math.Abs(n.Y))
                m_xaxis = new Vector3d(n.Z, 0, -n.X);
            else
                m_xaxis = new Vector3d(-n.Y, n.X, 0);
            m_xaxis.Unitize();
            m_yaxis = Vector3d.CrossProduct(m_zaxis, m_xaxis);
            m_yaxis.Unitize();
        }

        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            m_origin = origin;
            m_xaxis = xDirection;
            m_xaxis.Unitize();
            m_zaxis = Vector3d.CrossProduct(m_xaxis, yDirection);
            m_zaxis.Unitize();
            m_yaxis = Vector3d.CrossProduct(m_zaxis, m_xaxis);
            m_yaxis.Unitize();
        }

        public Plane(Plane other)
        {
            this = other;
        }

        public Point3d Origin { get { return m_origin; } set { m_origin = value; } }
        public double OriginZ { get { return m_origin.Z; } set { m_origin.Z = value; } }
        public Vector3d XAxis { get { return m_xaxis; } set { m_xaxis = value; } }
        public Vector3d YAxis { get { return m_yaxis; } set { m_yaxis = value; } }
        public Vector3d ZAxis { get { return m_zaxis; } set { m_zaxis = value; } }
        public Vector3d Normal => m_zaxis;

        public static Plane WorldXY => new Plane { m_origin = Point3d.Origin, m_xaxis = Vector3d.XAxis, m_yaxis = Vector3d.YAxis, m_zaxis = Vector3d.ZAxis };
        public static Plane WorldYZ => new Plane { m_origin = Point3d.Origin, m_xaxis = Vector3d.YAxis, m_yaxis = Vector3d.ZAxis, m_zaxis = Vector3d.XAxis };
        public static Plane WorldZX => new Plane { m_origin = Point3d.Origin, m_xaxis = Vector3d.ZAxis, m_yaxis = Vector3d.XAxis, m_zaxis = Vector3d.YAxis };
        public static Plane Unset => new Plane { m_origin = Point3d.Unset, m_xaxis = Vector3d.Unset, m_yaxis = Vector3d.Unset, m_zaxis = Vector3d.Unset };

        public bool IsValid
        {
            get
            {
                if (!m_origin.IsValid || !m_xaxis.IsValid || !m_yaxis.IsValid || !m_zaxis.IsValid)
                    return false;
                if (!m_xaxis.IsUnitVector || !m_yaxis.IsUnitVector || !m_zaxis.IsUnitVector)
                    return false;
                // The check covers only that the X axis is perpendicular to the Y and Z axes. It
                // does not test Y against Z or whether the frame is right-handed. RhinoCommon's
                // validity check also requires a right-handed orthonormal frame, so a plane this
                // stub accepts can be rejected there.
                return Math.Abs(m_xaxis * m_yaxis) <= RhinoMath.SqrtEpsilon && Math.Abs(m_zaxis * m_xaxis) <= RhinoMath.SqrtEpsilon;
            }
        }

        public Point3d PointAt(double u, double v)
        {
            return m_origin + m_xaxis * u + m_yaxis * v;
        }

        public Point3d PointAt(double u, double v, double w)
        {
            return m_origin + m_xaxis * u + m_yaxis * v + m_zaxis * w;
        }

        public bool ClosestParameter(Point3d testPoint, out double s, out double t)
        {
            Vector3d d = testPoint - m_origin;
            s = d * m_xaxis;
            t = d * m_yaxis;
            return true;
        }

        public double DistanceTo(Point3d testPoint)
        {
            return (testPoint - m_origin) * m_zaxis;
        }

        public bool Transform(Transform xform)
        {
            if (!xform.IsValid)
                return false;
            Point3d o = xform * m_origin;
            Vector3d x = xform * (m_origin + m_xaxis) - o;
            Vector3d y = xform * (m_origin + m_yaxis) - o;
            if (x.IsTiny() || y.IsTiny())
                return false;
            this = new Plane(o, x, y);
            return IsValid;
        }

        public bool Translate(Vector3d delta)
        {
            m_origin += delta;
            return true;
        }

        public bool Rotate(double angle, Vector3d axis)
        {
            return Rotate(angle, axis, m_origin);
        }

        public bool Rotate(double angle, Vector3d axis, Point3d centerOfRotation)
        {
            return Transform(Geometry.Transform.Rotation(angle, axis, centerOfRotation));
        }

        public void Flip()
        {
            Vector3d x = m_xaxis;
            m_xaxis = m_yaxis;
            m_yaxis = x;
            m_zaxis = -m_zaxis;
        }

        public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane)
        {
            double deviation;
            return FitPlaneToPoints(points, out plane, out deviation);
        }

        public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane, out double maximumDeviation)
        {
            plane = Unset;
            maximumDeviation = 0;
            var list = new List<Point3d>();
            if (points != null)
                list.AddRange(points);
            if (list.Count < 3)
                return PlaneFitResult.Failure;
            double cx = 0, cy = 0, cz = 0;
            foreach (var p in list)
            {
                cx += p.X;
                cy += p.Y;
                cz += p.Z;
            }
            var center = new Point3d(cx / list.Count, cy / list.Count, cz / list.Count);
            var m = new double[3, 3];
            foreach (var p in list)
            {
                Vector3d d = p - center;
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                        m[i, j] += d[i] * d[j];
            }
            double[] values;
            Vector3d[] vectors;
            SymmetricEigen(m, out values, out vectors);
            int small = 0;
            for (int i = 1; i < 3; i++)
                if (values[i] < values[small])
                    small = i;
            int large = small == 0 ? 1 : 0;
            for (int i = 0; i < 3; i++)
                if (i != small && values[i] > values[large])
                    large = i;
            if (values[large] <= 0)
                return PlaneFitResult.Failure;
            Vector3d normal = vectors[small];
            Vector3d xdir = vectors[large];
            plane = new Plane(center, xdir, Vector3d.CrossProduct(normal, xdir));
            foreach (var p in list)
                maximumDeviation = Math.Max(maximumDeviation, Math.Abs(plane.DistanceTo(p)));
            int middle = 3 - small - large;
            return values[middle] <= RhinoMath.ZeroTolerance * values[large] ? PlaneFitResult.Inconclusive : PlaneFitResult.Success;
        }

        private static void SymmetricEigen(double[,] a, out double[] values, out Vector3d[] vectors)
        {
            var v = new double[3, 3] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            a = (double[,])a.Clone();
            for (int sweep = 0; sweep < 50; sweep++)
            {
                double off = Math.Abs(a[0, 1]) + Math.Abs(a[0, 2]) + Math.Abs(a[1, 2]);
                if (off < 1e-300)
                    break;
                for (int p = 0; p < 2; p++)
                {
                    for (int q = p + 1; q < 3; q++)
                    {
                        if (a[p, q] == 0)
                            continue;
                        double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
                        double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
                        for (int k = 0; k < 3; k++)
                        {
                            double akp = a[k, p], akq = a[k, q];
                            a[k, p] = c * akp - s * akq;
                            a[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double apk = a[p, k], aqk = a[q, k];
                            a[p, k] = c * apk - s * aqk;
                            a[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq;
                            v[k, q] = s * vkp + c * vkq;
                        }
                    }
                }
            }
            values = new[] { a[0, 0], a[1, 1], a[2, 2] };
            vectors = new Vector3d[3];
            for (int i = 0; i < 3; i++)
            {
                vectors[i] = new Vector3d(v[0, i], v[1, i], v[2, i]);
                vectors[i].Unitize();
            }
        }

        public static bool operator ==(Plane a, Plane b)
        {
            return a.m_origin == b.m_origin && a.m_xaxis == b.m_xaxis && a.m_yaxis == b.m_yaxis && a.m_zaxis == b.m_zaxis;
        }

        public static bool operator !=(Plane a, Plane b) { return !(a == b); }
        public bool Equals(Plane other) { return this == other; }
        public override bool Equals(object obj) { return obj is Plane p && this == p; }
        public override int GetHashCode() { return m_origin.GetHashCode() ^ m_zaxis.GetHashCode(); }

        public override string ToString()
        {
            return string.Format("Origin={0} XAxis={1}, YAxis={2}, ZAxis={3}", m_origin, m_xaxis, m_yaxis, m_zaxis);
        }
    }
}
