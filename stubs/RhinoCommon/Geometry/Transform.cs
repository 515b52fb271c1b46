// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;

namespace Rhino.Geometry
{
    public enum TransformSimilarityType
    {
        OrientationReversing = -1,
        NotSimilarity = 0,
        OrientationPreserving = 1
    }

    [Serializable]
    public struct Transform : IEquatable<Transform>
    {
        public double M00, M01, M02, M03;
        public double M10, M11, M12, M13;
        public double M20, M21, M22, M23;
        public double M30, M31, M32, M33;

        public Transform(double diagonalValue)
        {
            this = new Transform();
            M00 = M11 = M22 = diagonalValue;
            M33 = 1.0;
        }

        public static Transform Identity => new Transform(1.0);

        public static Transform Unset
        {
            get
            {
                var t = new Transform();
                for (int r = 0; r < 4; r++)
                    for (int c = 0; c < 4; c++)
                        t[r, c] = RhinoMath.UnsetValue;
                return t;
            }
        }

        public double this[int row, int column]
        {
            get
            {
                // Both the getter and the setter check only row * 4 + column, so a pair such as
                // (0, 5) or (1, -1) reaches a cell (here M11 and M03) instead of throwing, unlike
                // RhinoCommon's Transform, which throws IndexOutOfRangeException whenever the row
                // or the column lies outside 0 to 3.
                switch (row * 4 + column)
                {
                    case 0: return M00;
                    case 1: return M01;
                    case 2: return M02;
                    case 3: return M03;
                    case 4: return M10;
                    case 5: return M11;
                    case 6: return M12;
                    case 7: return M13;
                    case 8: return M20;
                    case 9: return M21;
                    case 10: return M22;
                    case 11: return M23;
                    case 12: return M30;
                    case 13: return M31;
                    case 14: return M32;
                    case 15: return M33;
                }
                throw new IndexOutOfRangeException();
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: M00 = value; break;
                    case 1: M01 = value; break;
                    case 2: M02 = value; break;
                    case 3: M03 = value; break;
                    case 4: M10 = value; break;
                    case 5: M11 = value; break;
                    case 6: M12 = value; break;
                    case 7: M13 = value; break;
                    case 8: M20 = value; break;
                    case 9: M21 = value; break;
                    case 10: M22 = value; break;
                    case 11: M23 = value; break;
                    case 12: M30 = value; break;
                    case 13: M31 = value; break;
                    case 14: M32 = value; break;
                    case 15: M33 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public bool IsValid
        {
            get
            {
                for (int r = 0; r < 4; r++)
                    for (int c = 0; c < 4; c++)
                        if (!RhinoMath.IsValidDouble(this[r, c]))
                            return false;
                return true;
            }
        }

        // A similarity keeps angles: its linear part is a rotation (or reflection) times one scale.
        public TransformSimilarityType SimilarityType
        {
            get
            {
                if (!IsValid || M30 != 0 || M31 != 0 || M32 != 0 || M33 == 0)
                    return TransformSimilarityType.NotSimilarity;
                var c = new[]
                {
                    new Vector3d(M00, M10, M20),
                    new Vector3d(M01, M11, M21),
                    new Vector3d(M02, M12, M22)
                };
                double s = c[0] * c[0];
                if (s <= 0)
                    return TransformSimilarityType.NotSimilarity;
                double tol = RhinoMath.SqrtEpsilon * s;
                if (Math.Abs(c[1] * c[1] - s) > tol || Math.Abs(c[2] * c[2] - s) > tol
                    || Math.Abs(c[0] * c[1]) > tol || Math.Abs(c[1] * c[2]) > tol || Math.Abs(c[0] * c[2]) > tol)
                    return TransformSimilarityType.NotSimilarity;
                double det = Vector3d.CrossProduct(c[0], c[1]) * c[2];
                return det < 0 ? TransformSimilarityType.OrientationReversing : TransformSimilarityType.OrientationPreserving;
            }
        }

        public static Transform Translation(Vector3d motion)
        {
            return Translation(motion.X, motion.Y, motion.Z);
        }

        public static Transform Translation(double dx, double dy, double dz)
        {
            var t = Identity;
            t.M03 = dx;
            t.M13 = dy;
            t.M23 = dz;
            return t;
        }

        public static Transform Scale(Point3d anchor, double scaleFactor)
        {
            return Scale(new Plane(anchor, Vector3d.XAxis, Vector3d.YAxis), scaleFactor, scaleFactor, scaleFactor);
        }

        public static Transform Scale(Plane plane, double xScaleFactor, double yScaleFactor, double zScaleFactor)
        {
            var s = Identity;
            s.M00 = xScaleFactor;
            s.M11 = yScaleFactor;
            s.M22 = zScaleFactor;
            return PlaneToPlane(Plane.WorldXY, plane) * s * PlaneToPlane(plane, Plane.WorldXY);
        }

        public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
        {
            return Rotation(Math.Sin(angleRadians), Math.Cos(angleRadians), rotationAxis, rotationCenter);
        }

        public static Transform Rotation(double sinAngle, double cosAngle, Vector3d rotationAxis, Point3d rotationCenter)
        {
            Vector3d a = rotationAxis;
            if (!a.Unitize())
                return Identity;
            double c = cosAngle, s = sinAngle, t = 1 - c;
            var r = Identity;
            r.M00 = t * a.X * a.X + c;
            r.M01 = t * a.X * a.Y - s * a.Z;
            r.M02 = t * a.X * a.Z + s * a.Y;
            r.M10 = t * a.X * a.Y + s * a.Z;
            r.M11 = t * a.Y * a.Y + c;
            r.M12 = t * a.Y * a.Z - s * a.X;
            r.M20 = t * a.X * a.Z - s * a.Y;
            r.M21 = t * a.Y * a.Z + s * a.X;
            r.M22 = t * a.Z * a.Z + c;
            Point3d p = rotationCenter;
            r.M03 = p.X - (r.M00 * p.X + r.M01 * p.Y + r.M02 * p.Z);
            r.M13 = p.Y - (r.M10 * p.X + r.M11 * p.Y + r.M12 * p.Z);
            r.M23 = p.Z - (r.M20 * p.X + r.M21 * p.Y + r.M22 * p.Z);
            return r;
        }

        public static Transform Rotation(Vector3d startDirection, Vector3d endDirection, Point3d rotationCenter)
        {
            if (!startDirection.Unitize() || !endDirection.Unitize())
                return Identity;
            Vector3d axis = Vector3d.CrossProduct(startDirection, endDirection);
            double sin = axis.Length, cos = startDirection * endDirection;
            if (sin <= RhinoMath.ZeroTolerance)
            {
                if (cos > 0)
                    return Identity;
                axis.PerpendicularTo(startDirection);
                return Rotation(0.0, -1.0, axis, rotationCenter);
            }
            return Rotation(sin, cos, axis, rotationCenter);
        }

        public static Transform PlaneToPlane(Plane plane0, Plane plane1)
        {
            // Local coordinates in plane0 become the same local coordinates in plane1.
            var toLocal = Identity;
            Vector3d x0 = plane0.XAxis, y0 = plane0.YAxis, z0 = plane0.ZAxis;
            toLocal.M00 = x0.X; toLocal.M01 = x0.Y; toLocal.M02 = x0.Z;
            toLocal.M10 = y0.X; toLocal.M11 = y0.Y; toLocal.M12 = y0.Z;
            toLocal.M20 = z0.X; toLocal.M21 = z0.Y; toLocal.M22 = z0.Z;
            var fromLocal = Identity;
            Vector3d x1 = plane1.XAxis, y1 = plane1.YAxis, z1 = plane1.ZAxis;
            fromLocal.M00 = x1.X; fromLocal.M01 = y1.X; fromLocal.M02 = z1.X;
            fromLocal.M10 = x1.Y; fromLocal.M11 = y1.Y; fromLocal.M12 = z1.Y;
            fromLocal.M20 = x1.Z; fromLocal.M21 = y1.Z; fromLocal.M22 = z1.Z;
            return Translation(new Vector3d(plane1.Origin)) * fromLocal * toLocal * Translation(-new Vector3d(plane0.Origin));
        }

        public static Transform ChangeBasis(Plane plane0, Plane plane1)
        {
            // Coordinates relative to plane1 become coordinates relative to plane0.
            Transform t = PlaneToPlane(Plane.WorldXY, plane1);
            Transform toPlane0 = PlaneToPlane(plane0, Plane.WorldXY);
            return toPlane0 * t;
        }

        public static Transform PlanarProjection(Plane plane)
        {
            Vector3d n = plane.ZAxis;
            n.Unitize();
            var p = Identity;
            p.M00 = 1 - n.X * n.X; p.M01 = -n.X * n.Y; p.M02 = -n.X * n.Z;
            p.M10 = -n.Y * n.X; p.M11 = 1 - n.Y * n.Y; p.M12 = -n.Y * n.Z;
            p.M20 = -n.Z * n.X; p.M21 = -n.Z * n.Y; p.M22 = 1 - n.Z * n.Z;
            double d = new Vector3d(plane.Origin) * n;
            p.M03 = d * n.X;
            p.M13 = d * n.Y;
            p.M23 = d * n.Z;
            return p;
        }

        public static Transform Mirror(Plane mirrorPlane)
        {
            return Mirror(mirrorPlane.Origin, mirrorPlane.ZAxis);
        }

        public static Transform Mirror(Point3d pointOnMirrorPlane, Vector3d normalToMirrorPlane)
        {
            Vector3d n = normalToMirrorPlane;
            n.Unitize();
            var m = Identity;
            m.M00 = 1 - 2 * n.X * n.X; m.M01 = -2 * n.X * n.Y; m.M02 = -2 * n.X * n.Z;
            m.M10 = -2 * n.Y * n.X; m.M11 = 1 - 2 * n.Y * n.Y; m.M12 = -2 * n.Y * n.Z;
            m.M20 = -2 * n.Z * n.X; m.M21 = -2 * n.Z * n.Y; m.M22 = 1 - 2 * n.Z * n.Z;
            double d = new Vector3d(pointOnMirrorPlane) * n;
            m.M03 = 2 * d * n.X;
            m.M13 = 2 * d * n.Y;
            m.M23 = 2 * d * n.Z;
            return m;
        }

        public static Transform operator *(Transform a, Transform b)
        {
            var r = new Transform();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++)
                        s += a[i, k] * b[k, j];
                    r[i, j] = s;
                }
            return r;
        }

        public static Point3d operator *(Transform m, Point3d p)
        {
            double x = m.M00 * p.X + m.M01 * p.Y + m.M02 * p.Z + m.M03;
            double y = m.M10 * p.X + m.M11 * p.Y + m.M12 * p.Z + m.M13;
            double z = m.M20 * p.X + m.M21 * p.Y + m.M22 * p.Z + m.M23;
            double w = m.M30 * p.X + m.M31 * p.Y + m.M32 * p.Z + m.M33;
            if (w != 0 && w != 1)
                return new Point3d(x / w, y / w, z / w);
            return new Point3d(x, y, z);
        }

        public static Vector3d operator *(Transform m, Vector3d v)
        {
            return new Vector3d(
                m.M00 * v.X + m.M01 * v.Y + m.M02 * v.Z,
                m.M10 * v.X + m.M11 * v.Y + m.M12 * v.Z,
                m.M20 * v.X + m.M21 * v.Y + m.M22 * v.Z);
        }

        public static bool operator ==(Transform a, Transform b)
        {
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    if (a[r, c] != b[r, c])
                        return false;
            return true;
        }

        public static bool operator !=(Transform a, Transform b) { return !(a == b); }
        public bool Equals(Transform other) { return this == other; }
        public override bool Equals(object obj) { return obj is Transform t && this == t; }

        public override int GetHashCode()
        {
            int h = 0;
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    h = h * 31 + this[r, c].GetHashCode();
            return h;
        }

        public override string ToString()
        {
            return string.Format("R0=({0},{1},{2},{3}), R1=({4},{5},{6},{7}), R2=({8},{9},{10},{11}), R3=({12},{13},{14},{15})",
                M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33);
        }
    }
}
