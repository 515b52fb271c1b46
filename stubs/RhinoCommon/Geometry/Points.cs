// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry
{
    [Serializable]
    public struct Point3d : IEquatable<Point3d>, IComparable<Point3d>
    {
        public double X;
        public double Y;
        public double Z;

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point3d(Point3d point) : this(point.X, point.Y, point.Z) { }
        public Point3d(Vector3d vector) : this(vector.X, vector.Y, vector.Z) { }

        public static Point3d Origin => new Point3d(0, 0, 0);
        public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);

        public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);

        public double DistanceTo(Point3d other)
        {
            return Math.Sqrt(DistanceToSquared(other));
        }

        public double DistanceToSquared(Point3d other)
        {
            double dx = X - other.X, dy = Y - other.Y, dz = Z - other.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        public void Transform(Transform xform)
        {
            this = xform * this;
        }

        public static bool ArePointsCoplanar(IEnumerable<Point3d> points, double tolerance)
        {
            var list = new List<Point3d>(points);
            if (list.Count < 4)
                return true;
            Plane plane;
            if (Plane.FitPlaneToPoints(list, out plane) != PlaneFitResult.Success)
                return true;
            foreach (var p in list)
                if (Math.Abs(plane.DistanceTo(p)) > tolerance)
                    return false;
            return true;
        }

        public static Point3d operator +(Point3d a, Vector3d b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Point3d operator +(Point3d a, Point3d b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Point3d operator -(Point3d a, Vector3d b) { return new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Point3d operator *(double t, Point3d a) { return new Point3d(a.X * t, a.Y * t, a.Z * t); }
        public static Point3d operator /(Point3d a, double t) { return new Point3d(a.X / t, a.Y / t, a.Z / t); }
        public static bool operator ==(Point3d a, Point3d b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Point3d a, Point3d b) { return !(a == b); }
        public static implicit operator Point3d(Point3f point) { return new Point3d(point.X, point.Y, point.Z); }
        public static explicit operator Point3f(Point3d point) { return new Point3f((float)point.X, (float)point.Y, (float)point.Z); }

        public int CompareTo(Point3d other)
        {
            int c = X.CompareTo(other.X);
            if (c != 0) return c;
            c = Y.CompareTo(other.Y);
            if (c != 0) return c;
            return Z.CompareTo(other.Z);
        }

        public bool Equals(Point3d other) { return this == other; }
        public override bool Equals(object obj) { return obj is Point3d p && this == p; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        }
    }

    [Serializable]
    public struct Vector3d : IEquatable<Vector3d>, IComparable<Vector3d>
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3d(Point3d point) : this(point.X, point.Y, point.Z) { }
        public Vector3d(Vector3d vector) : this(vector.X, vector.Y, vector.Z) { }
        public Vector3d(Vector3f vector) : this(vector.X, vector.Y, vector.Z) { }

        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);

        public double this[int index]
        {
            get { return index == 0 ? X : index == 1 ? Y : index == 2 ? Z : throw new IndexOutOfRangeException(); }
            set
            {
                if (index == 0) X = value;
                else if (index == 1) Y = value;
                else if (index == 2) Z = value;
                else throw new IndexOutOfRangeException();
            }
        }

        public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double SquareLength => X * X + Y * Y + Z * Z;
        public bool IsZero => X == 0 && Y == 0 && Z == 0;
        public bool IsUnitVector => Math.Abs(Length - 1.0) <= RhinoMath.SqrtEpsilon;

        public bool IsTiny(double tolerance)
        {
            return Math.Abs(X) <= tolerance && Math.Abs(Y) <= tolerance && Math.Abs(Z) <= tolerance;
        }

        public bool IsTiny()
        {
            return IsTiny(RhinoMath.ZeroTolerance);
        }

        public bool Unitize()
        {
            double len = Length;
            if (len <= 0 || !IsValid)
                return false;
            X /= len;
            Y /= len;
            Z /= len;
            return true;
        }

        public bool Reverse()
        {
            if (!IsValid)
                return false;
            X = -X;
            Y = -Y;
            Z = -Z;
            return true;
        }

        public void Transform(Transform transformation)
        {
            this = transformation * this;
        }

        public bool PerpendicularTo(Vector3d other)
        {
            double ax = Math.Abs(other.X), ay = Math.Abs(other.Y), az = Math.Abs(other.Z);
            if (ax <= ay && ax <= az)
                this = new Vector3d(0, -other.Z, other.Y);
            else if (ay <= az)
                this = new Vector3d(-other.Z, 0, other.X);
            else
                this = new Vector3d(-other.Y, other.X, 0);
            return !IsZero;
        }

        public int IsParallelTo(Vector3d other)
        {
            return IsParallelTo(other, RhinoMath.DefaultAngleTolerance);
        }

        public int IsParallelTo(Vector3d other, double angleTolerance)
        {
            double la = Length, lb = other.Length;
            if (la <= 0 || lb <= 0)
                return 0;
            double cos = (this * other) / (la * lb);
            double limit = Math.Cos(angleTolerance);
            if (cos >= limit)
                return 1;
            if (cos <= -limit)
                return -1;
            return 0;
        }

        public static Vector3d CrossProduct(Vector3d a, Vector3d b)
        {
            return new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            if (!a.Unitize() || !b.Unitize())
                return RhinoMath.UnsetValue;
            double d = a * b;
            if (d > 1.0) d = 1.0;
            if (d < -1.0) d = -1.0;
            return Math.Acos(d);
        }

        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
        {
            double ax = a * plane.XAxis, ay = a * plane.YAxis;
            double bx = b * plane.XAxis, by = b * plane.YAxis;
            double angle = Math.Atan2(by, bx) - Math.Atan2(ay, ax);
            if (angle < 0)
                angle += 2 * Math.PI;
            return angle;
        }

        public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3d operator -(Vector3d a) { return new Vector3d(-a.X, -a.Y, -a.Z); }
        public static Vector3d operator *(Vector3d a, double t) { return new Vector3d(a.X * t, a.Y * t, a.Z * t); }
        public static Vector3d operator *(double t, Vector3d a) { return new Vector3d(a.X * t, a.Y * t, a.Z * t); }
        public static double operator *(Vector3d a, Vector3d b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public static Vector3d operator /(Vector3d a, double t) { return new Vector3d(a.X / t, a.Y / t, a.Z / t); }
        public static bool operator ==(Vector3d a, Vector3d b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3d a, Vector3d b) { return !(a == b); }
        public static implicit operator Vector3d(Vector3f vector) { return new Vector3d(vector.X, vector.Y, vector.Z); }
        public static explicit operator Vector3f(Vector3d vector) { return new Vector3f((float)vector.X, (float)vector.Y, (float)vector.Z); }

        public int CompareTo(Vector3d other)
        {
            int c = X.CompareTo(other.X);
            if (c != 0) return c;
            c = Y.CompareTo(other.Y);
            if (c != 0) return c;
            return Z.CompareTo(other.Z);
        }

        public bool Equals(Vector3d other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector3d v && this == v; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        }
    }

    [Serializable]
    public struct Point3f : IEquatable<Point3f>
    {
        public float X;
        public float Y;
        public float Z;

        public Point3f(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static bool operator ==(Point3f a, Point3f b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Point3f a, Point3f b) { return !(a == b); }

        public bool Equals(Point3f other) { return this == other; }
        public override bool Equals(object obj) { return obj is Point3f p && this == p; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        }
    }

    [Serializable]
    public struct Vector3f : IEquatable<Vector3f>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3f(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3f operator -(Vector3f a) { return new Vector3f(-a.X, -a.Y, -a.Z); }
        public static bool operator ==(Vector3f a, Vector3f b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3f a, Vector3f b) { return !(a == b); }

        public bool Equals(Vector3f other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector3f v && this == v; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        }
    }

    [Serializable]
    public struct Point2d : IEquatable<Point2d>
    {
        public double X;
        public double Y;

        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double DistanceTo(Point2d other)
        {
            double dx = X - other.X, dy = Y - other.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static bool operator ==(Point2d a, Point2d b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point2d a, Point2d b) { return !(a == b); }

        public bool Equals(Point2d other) { return this == other; }
        public override bool Equals(object obj) { return obj is Point2d p && this == p; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);
        }
    }

    [Serializable]
    public struct Point2f : IEquatable<Point2f>
    {
        public float X;
        public float Y;

        public Point2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Point2f(double x, double y) : this((float)x, (float)y) { }

        public static bool operator ==(Point2f a, Point2f b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point2f a, Point2f b) { return !(a == b); }

        public bool Equals(Point2f other) { return this == other; }
        public override bool Equals(object obj) { return obj is Point2f p && this == p; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);
        }
    }
}
