// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    // A surface keeps a grid of points (u by v) and evaluates bilinearly between them; each
    // domain is spread evenly over the grid's cells.
    [Serializable]
    public abstract class Surface : GeometryBase
    {
        internal Point3d[,] m_grid = new Point3d[2, 2];
        internal Interval[] m_domains = { new Interval(0, 1), new Interval(0, 1) };

        protected Surface()
        {
        }

        internal void SetGrid(Point3d[,] grid)
        {
            m_grid = (Point3d[,])grid.Clone();
            m_domains = new[] { new Interval(0, 1), new Interval(0, 1) };
        }

        internal int CountU => m_grid.GetLength(0);
        internal int CountV => m_grid.GetLength(1);

        public override bool IsValid => CountU >= 2 && CountV >= 2;

        public Interval Domain(int direction)
        {
            return m_domains[direction == 0 ? 0 : 1];
        }

        private static int Cell(Interval domain, int count, double t, out double s)
        {
            double u = domain.NormalizedParameterAt(t) * (count - 1);
            int i = (int)Math.Floor(u);
            if (i < 0) i = 0;
            if (i > count - 2) i = count - 2;
            s = u - i;
            return i;
        }

        public Point3d PointAt(double u, double v)
        {
            double s, t;
            int i = Cell(m_domains[0], CountU, u, out s);
            int j = Cell(m_domains[1], CountV, v, out t);
            Vector3d p00 = new Vector3d(m_grid[i, j]), p10 = new Vector3d(m_grid[i + 1, j]);
            Vector3d p01 = new Vector3d(m_grid[i, j + 1]), p11 = new Vector3d(m_grid[i + 1, j + 1]);
            return new Point3d(p00 * ((1 - s) * (1 - t)) + p10 * (s * (1 - t)) + p01 * ((1 - s) * t) + p11 * (s * t));
        }

        public Vector3d NormalAt(double u, double v)
        {
            double s, t;
            int i = Cell(m_domains[0], CountU, u, out s);
            int j = Cell(m_domains[1], CountV, v, out t);
            Vector3d du = (m_grid[i + 1, j] - m_grid[i, j]) * (1 - t) + (m_grid[i + 1, j + 1] - m_grid[i, j + 1]) * t;
            Vector3d dv = (m_grid[i, j + 1] - m_grid[i, j]) * (1 - s) + (m_grid[i + 1, j + 1] - m_grid[i + 1, j]) * s;
            Vector3d n = Vector3d.CrossProduct(du, dv);
            n.Unitize();
            return n;
        }

        public Curve IsoCurve(int direction, double constantParameter)
        {
            // direction 0: the curve runs along u at v = constant; 1: along v at u = constant.
            var pts = new List<Point3d>();
            if (direction == 0)
            {
                for (int i = 0; i < CountU; i++)
                    pts.Add(PointAt(m_domains[0].ParameterAt((double)i / (CountU - 1)), constantParameter));
            }
            else
            {
                for (int j = 0; j < CountV; j++)
                    pts.Add(PointAt(constantParameter, m_domains[1].ParameterAt((double)j / (CountV - 1))));
            }
            var curve = new NurbsCurve(pts, 1);
            curve.SetDomain(m_domains[direction == 0 ? 0 : 1]);
            return curve;
        }

        public bool TryGetPlane(out Plane plane, double tolerance)
        {
            double deviation;
            var result = Plane.FitPlaneToPoints(GridPoints(), out plane, out deviation);
            if (result != PlaneFitResult.Success)
                return false;
            if (plane.ZAxis * NormalAt(m_domains[0].Mid, m_domains[1].Mid) < 0)
                plane.Flip();
            return deviation <= tolerance;
        }

        internal List<Point3d> GridPoints()
        {
            var list = new List<Point3d>();
            for (int i = 0; i < CountU; i++)
                for (int j = 0; j < CountV; j++)
                    list.Add(m_grid[i, j]);
            return list;
        }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < CountU; i++)
                for (int j = 0; j < CountV; j++)
                    m_grid[i, j] = xform * m_grid[i, j];
            return true;
        }

        /// <summary>
        /// The accurate flag is ignored and the box always holds every grid point; the host may
        /// give a larger, estimated box when it is false.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate)
        {
            return new BoundingBox(GridPoints());
        }

        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            var s = (Surface)source;
            m_grid = (Point3d[,])s.m_grid.Clone();
            m_domains = (Interval[])s.m_domains.Clone();
        }

        /// <summary>
        /// The copy keeps the old domains, while the host's Reverse also changes a domain [a,b] to
        /// [-b,-a].
        /// </summary>
        public Surface Reverse(int direction)
        {
            var copy = (Surface)Duplicate();
            int nu = CountU, nv = CountV;
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                    copy.m_grid[i, j] = direction == 0 ? m_grid[nu - 1 - i, j] : m_grid[i, nv - 1 - j];
            return copy;
        }

        public virtual NurbsSurface ToNurbsSurface()
        {
            var ns = new NurbsSurface(m_grid);
            ns.m_domains = (Interval[])m_domains.Clone();
            return ns;
        }

        // The grid's cells as quads, oriented by du x dv.
        internal Mesh ToMesh()
        {
            var mesh = new Mesh();
            int nu = CountU, nv = CountV;
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                    mesh.m_vertices.Add(m_grid[i, j]);
            for (int i = 0; i < nu - 1; i++)
            {
                for (int j = 0; j < nv - 1; j++)
                {
                    int a = i * nv + j, b = (i + 1) * nv + j, c = (i + 1) * nv + j + 1, d = i * nv + j + 1;
                    var pa = mesh.m_vertices[a];
                    var pb = mesh.m_vertices[b];
                    var pc = mesh.m_vertices[c];
                    var pd = mesh.m_vertices[d];
                    // A cell with a collapsed side (at a pole) becomes a triangle.
                    if (pa == pb)
                        mesh.m_faces.Add(new MeshFace(a, c, d));
                    else if (pb == pc)
                        mesh.m_faces.Add(new MeshFace(a, b, d));
                    else if (pc == pd)
                        mesh.m_faces.Add(new MeshFace(a, b, c));
                    else if (pd == pa)
                        mesh.m_faces.Add(new MeshFace(a, b, c));
                    else
                        mesh.m_faces.Add(new MeshFace(a, b, c, d));
                }
            }
            mesh.Faces.CullDegenerateFaces();
            mesh.Vertices.CombineIdentical(true, true);
            mesh.Normals.ComputeNormals();
            return mesh;
        }
    }

    [Serializable]
    public class NurbsSurface : Surface
    {
        private int m_degreeU = 1, m_degreeV = 1;

        internal NurbsSurface(Point3d[,] grid)
        {
            SetGrid(grid);
        }

        /// <summary>
        /// The degrees are stored but evaluation stays bilinear through the given points, unlike
        /// the host, which fits a surface of those degrees through them.
        /// </summary>
        public static NurbsSurface CreateThroughPoints(IEnumerable<Point3d> points, int uCount, int vCount, int uDegree, int vDegree, bool uClosed, bool vClosed)
        {
            var list = new List<Point3d>(points);
            if (uCount < 2 || vCount < 2 || list.Count < uCount * vCount)
                return null;
            int nu = uClosed ? uCount + 1 : uCount, nv = vClosed ? vCount + 1 : vCount;
            var grid = new Point3d[nu, nv];
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                    grid[i, j] = list[(i % uCount) * vCount + (j % vCount)];
            var surface = new NurbsSurface(grid);
            surface.m_degreeU = uDegree;
            surface.m_degreeV = vDegree;
            return surface;
        }

        public static NurbsSurface CreateFromCorners(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4)
        {
            var grid = new Point3d[2, 2];
            grid[0, 0] = corner1;
            grid[1, 0] = corner2;
            grid[1, 1] = corner3;
            grid[0, 1] = corner4;
            return new NurbsSurface(grid);
        }

        // Rows of points along each ring (u), one row per ring (v).
        internal static NurbsSurface CreateFromRings(Circle[] rings)
        {
            const int segments = 32;
            var grid = new Point3d[segments + 1, rings.Length];
            for (int j = 0; j < rings.Length; j++)
                for (int i = 0; i <= segments; i++)
                    grid[i, j] = rings[j].PointAt(2 * Math.PI * (i % segments) / segments);
            return new NurbsSurface(grid);
        }

        internal static NurbsSurface CreateFromRows(List<List<Point3d>> rows)
        {
            int count = 0;
            foreach (var r in rows)
                count = Math.Max(count, r.Count);
            var grid = new Point3d[count, rows.Count];
            for (int j = 0; j < rows.Count; j++)
            {
                var row = rows[j];
                if (row.Count != count)
                {
                    var curve = new PolylineCurve(row);
                    Point3d[] pts;
                    curve.DivideByCount(count - 1, true, out pts);
                    row = new List<Point3d>(pts);
                    if (row.Count < count)
                        row.Add(curve.PointAtEnd);
                }
                for (int i = 0; i < count; i++)
                    grid[i, j] = row[i];
            }
            return new NurbsSurface(grid);
        }

        public override NurbsSurface ToNurbsSurface()
        {
            return (NurbsSurface)Duplicate();
        }
    }

    [Serializable]
    public class RevSurface : Surface
    {
        private RevSurface(Point3d[,] grid)
        {
            SetGrid(grid);
        }

        public static RevSurface Create(Curve revoluteCurve, Line axisOfRevolution)
        {
            return Create(revoluteCurve, axisOfRevolution, 0, 2 * Math.PI);
        }

        /// <summary>
        /// The profile is taken only at its stored points and the turn in steps of about 32 per
        /// full circle, so the result is faceted, unlike the host's exact surface of revolution.
        /// </summary>
        public static RevSurface Create(Curve revoluteCurve, Line axisOfRevolution, double startAngleRadians, double endAngleRadians)
        {
            if (revoluteCurve == null || !axisOfRevolution.IsValid)
                return null;
            var profile = revoluteCurve.m_points;
            double sweep = endAngleRadians - startAngleRadians;
            int segments = Math.Max(4, (int)Math.Ceiling(Math.Abs(sweep) / (2 * Math.PI) * 32));
            var grid = new Point3d[profile.Count, segments + 1];
            for (int j = 0; j <= segments; j++)
            {
                var rotation = Geometry.Transform.Rotation(startAngleRadians + sweep * j / segments, axisOfRevolution.Direction, axisOfRevolution.From);
                for (int i = 0; i < profile.Count; i++)
                    grid[i, j] = rotation * profile[i];
            }
            var surface = new RevSurface(grid);
            surface.m_domains = new[] { revoluteCurve.Domain, new Interval(startAngleRadians, endAngleRadians) };
            return surface;
        }
    }

    public enum LoftType
    {
        Normal = 0,
    }

    public enum MeshType
    {
        Any = 4
    }

    [Serializable]
    public class MeshingParameters
    {
        /// <summary>
        /// Default and Minimal are both empty objects here, while the host's presets carry
        /// different meshing settings.
        /// </summary>
        public static MeshingParameters Default => new MeshingParameters();
        public static MeshingParameters Minimal => new MeshingParameters();
    }

    [Serializable]
    public class PointCloudItem
    {
        internal PointCloudItem(Point3d location)
        {
            Location = location;
        }

        public Point3d Location { get; set; }
    }

    [Serializable]
    public class PointCloud : GeometryBase, IEnumerable<PointCloudItem>
    {
        private List<Point3d> m_points = new List<Point3d>();

        public PointCloud(IEnumerable<Point3d> points)
        {
            if (points != null)
                m_points.AddRange(points);
        }

        /// <summary>
        /// Each item is a detached copy, so setting its Location leaves the cloud unchanged,
        /// whereas the host's item writes back into the cloud.
        /// </summary>
        public PointCloudItem this[int index] => new PointCloudItem(m_points[index]);

        public int ClosestPoint(Point3d testPoint)
        {
            return global::Rhino.Collections.Point3dList.ClosestIndexInList(m_points, testPoint);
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
            m_points = new List<Point3d>(((PointCloud)source).m_points);
        }

        public IEnumerator<PointCloudItem> GetEnumerator()
        {
            foreach (var p in m_points)
                yield return new PointCloudItem(p);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class SpaceMorph
    {
        public abstract Point3d MorphPoint(Point3d point);
    }
}
