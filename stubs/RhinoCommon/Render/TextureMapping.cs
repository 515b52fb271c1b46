// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using Rhino.Geometry;

namespace Rhino.Render
{
    public enum TextureMappingType
    {
        BoxMapping = 4,
        SphereMapping = 6
    }

    /// <summary>A box or sphere mapping: Evaluate gives a point's texture coordinates.</summary>
    public class TextureMapping
    {
        Plane m_plane;
        Interval m_dx;
        Interval m_dy;
        Interval m_dz;

        TextureMapping(TextureMappingType type, Plane plane)
        {
            MappingType = type;
            m_plane = plane;
        }

        public TextureMappingType MappingType { get; private set; }

        public bool Capped { get; private set; }

        public static TextureMapping CreateBoxMapping(Plane plane, Interval dx, Interval dy, Interval dz, bool capped)
        {
            return new TextureMapping(TextureMappingType.BoxMapping, plane) { m_dx = dx, m_dy = dy, m_dz = dz, Capped = capped };
        }

        public static TextureMapping CreateSphereMapping(Sphere sphere)
        {
            return new TextureMapping(TextureMappingType.SphereMapping, sphere.EquatorialPlane);
        }

        static double Normalized(Interval interval, double t)
        {
            return interval.Length == 0.0 ? 0.0 : (t - interval.Min) / interval.Length;
        }

        /// <summary>
        /// Texture coordinates of a point: a sphere gives longitude and latitude as fractions of a turn and of
        /// a half turn; a box gives the point's place on the box side that the normal faces.
        /// </summary>
        public int Evaluate(Point3d point, Vector3d normal, out Point3d textureCoordinate)
        {
            double x, y, z;
            m_plane.ClosestParameter(point, out x, out y);
            z = (point - m_plane.Origin) * m_plane.ZAxis;
            if (MappingType == TextureMappingType.SphereMapping)
            {
                double r = Math.Sqrt(x * x + y * y + z * z);
                double u = Math.Atan2(y, x) / (2.0 * Math.PI);
                if (u < 0.0)
                {
                    u += 1.0;
                }
                double v = r == 0.0 ? 0.5 : Math.Acos(Math.Max(-1.0, Math.Min(1.0, z / r))) / Math.PI;
                textureCoordinate = new Point3d(u, 1.0 - v, r);
                return 1;
            }

            double nx = normal * m_plane.XAxis;
            double ny = normal * m_plane.YAxis;
            double nz = normal * m_plane.ZAxis;
            double px = Normalized(m_dx, x);
            double py = Normalized(m_dy, y);
            double pz = Normalized(m_dz, z);
            if (Capped && Math.Abs(nz) >= Math.Abs(nx) && Math.Abs(nz) >= Math.Abs(ny))
            {
                textureCoordinate = new Point3d(px, py, 0.0);
            }
            else if (Math.Abs(nx) >= Math.Abs(ny))
            {
                textureCoordinate = new Point3d(py, pz, 0.0);
            }
            else
            {
                textureCoordinate = new Point3d(px, pz, 0.0);
            }
            return 1;
        }
    }
}
