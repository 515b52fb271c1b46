// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    // A Brep is its list of faces, each an untrimmed surface (a grid of points).
    [Serializable]
    public class BrepFace : Surface
    {
        internal BrepFace(Surface surface)
        {
            m_grid = (Point3d[,])surface.m_grid.Clone();
            m_domains = (Interval[])surface.m_domains.Clone();
        }

        public bool IsSurface => true;
    }

    [Serializable]
    public class BrepFaceList : IEnumerable<BrepFace>
    {
        private readonly Brep m_brep;

        internal BrepFaceList(Brep brep)
        {
            m_brep = brep;
        }

        public int Count => m_brep.m_faces.Count;
        public BrepFace this[int index] => m_brep.m_faces[index];

        public IEnumerator<BrepFace> GetEnumerator()
        {
            return m_brep.m_faces.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    [Serializable]
    public class Brep : GeometryBase
    {
        internal List<BrepFace> m_faces = new List<BrepFace>();

        public Brep()
        {
        }

        public BrepFaceList Faces => new BrepFaceList(this);

        public override bool IsValid => m_faces.Count > 0;

        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            var faces = ((Brep)source).m_faces;
            m_faces = new List<BrepFace>();
            foreach (var f in faces)
                AddFace(f);
        }

        internal BrepFace AddFace(Surface surface)
        {
            var face = new BrepFace(surface);
            m_faces.Add(face);
            return face;
        }

        public override bool Transform(Transform xform)
        {
            foreach (var f in m_faces)
                f.Transform(xform);
            return true;
        }

        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var box = BoundingBox.Empty;
            foreach (var f in m_faces)
                box.Union(f.GetBoundingBox(accurate));
            return box;
        }

        /// <summary>
        /// Does nothing in this stub; in RhinoCommon it rewrites the brep's faces, edges and trims
        /// so that their geometry matches their domains.
        /// </summary>
        public void Standardize()
        {
        }

        /// <summary>
        /// Only reports whether the brep has at least one face; RhinoCommon's Compact removes
        /// unreferenced elements, reindexes the arrays and returns whether that succeeded.
        /// </summary>
        public bool Compact()
        {
            return m_faces.Count > 0;
        }

        // Two planar faces merge when they lie in one plane (within the tolerance) and share an
        // edge, and the points of both fit one grid: the faces are 2 by 2 and together make a
        // quadrilateral.
        public bool MergeCoplanarFaces(double tolerance)
        {
            bool merged = false;
            bool again = true;
            while (again)
            {
                again = false;
                for (int a = 0; a < m_faces.Count && !again; a++)
                {
                    for (int b = a + 1; b < m_faces.Count && !again; b++)
                    {
                        var quad = MergeQuads(m_faces[a], m_faces[b], Math.Max(tolerance, RhinoMath.ZeroTolerance));
                        if (quad == null)
                            continue;
                        m_faces[a] = new BrepFace(quad);
                        m_faces.RemoveAt(b);
                        merged = again = true;
                    }
                }
            }
            return merged;
        }

        private static Surface MergeQuads(BrepFace a, BrepFace b, double tolerance)
        {
            if (a.CountU != 2 || a.CountV != 2 || b.CountU != 2 || b.CountV != 2)
                return null;
            Plane pa, pb;
            if (!a.TryGetPlane(out pa, tolerance) || !b.TryGetPlane(out pb, tolerance))
                return null;
            if (pa.ZAxis * pb.ZAxis < 1 - RhinoMath.SqrtEpsilon || Math.Abs(pa.DistanceTo(pb.Origin)) > tolerance)
                return null;
            var ca = new[] { a.m_grid[0, 0], a.m_grid[1, 0], a.m_grid[1, 1], a.m_grid[0, 1] };
            var cb = new[] { b.m_grid[0, 0], b.m_grid[1, 0], b.m_grid[1, 1], b.m_grid[0, 1] };
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Edge i of a (ca[i] -> ca[i+1]) runs against edge j of b.
                    if (ca[i].DistanceTo(cb[(j + 1) % 4]) > tolerance || ca[(i + 1) % 4].DistanceTo(cb[j]) > tolerance)
                        continue;
                    var pts = new[] { ca[(i + 1) % 4], ca[(i + 2) % 4], ca[(i + 3) % 4], ca[i], cb[(j + 2) % 4], cb[(j + 3) % 4] };
                    // The shared edge's ends must be straight corners of the merged outline.
                    var outline = new List<Point3d> { pts[1], pts[2], pts[3], pts[4], pts[5], pts[0] };
                    var corners = new List<Point3d>();
                    for (int k = 0; k < outline.Count; k++)
                    {
                        Vector3d d0 = outline[k] - outline[(k + outline.Count - 1) % outline.Count];
                        Vector3d d1 = outline[(k + 1) % outline.Count] - outline[k];
                        if (Vector3d.CrossProduct(d0, d1).Length > tolerance * (d0.Length + d1.Length))
                            corners.Add(outline[k]);
                    }
                    if (corners.Count != 4)
                        return null;
                    return NurbsSurface.CreateFromCorners(corners[0], corners[1], corners[2], corners[3]);
                }
            }
            return null;
        }

        public static Brep CreateFromSurface(Surface surface)
        {
            if (surface == null)
                return null;
            var brep = new Brep();
            brep.AddFace(surface);
            return brep;
        }

        internal static Brep CreateFromRings(Circle[] rings, bool capStart, bool capEnd)
        {
            var brep = new Brep();
            brep.AddFace(NurbsSurface.CreateFromRings(rings));
            if (capStart)
                brep.AddFace(Disc(rings[0], true));
            if (capEnd)
                brep.AddFace(Disc(rings[rings.Length - 1], false));
            return brep;
        }

        // A disc as a grid from the ring (v = 0) to its centre (v = 1).
        private static Surface Disc(Circle ring, bool reversed)
        {
            const int segments = 32;
            var grid = new Point3d[segments + 1, 2];
            for (int i = 0; i <= segments; i++)
            {
                grid[i, 0] = ring.PointAt(2 * Math.PI * (i % segments) / segments);
                grid[i, 1] = ring.Center;
            }
            var s = new NurbsSurface(grid);
            return reversed ? s : s.Reverse(0);
        }

        /// <summary>
        /// loftType is ignored: the surface runs through the curves' points in the same way for
        /// every type, unlike RhinoCommon, whose loft types give different shapes between the
        /// curves.
        /// </summary>
        public static Brep[] CreateFromLoft(IEnumerable<Curve> curves, Point3d start, Point3d end, LoftType loftType, bool closed)
        {
            var rows = new List<List<Point3d>>();
            if (start.IsValid)
                rows.Add(new List<Point3d> { start });
            foreach (var c in curves)
                if (c != null)
                    rows.Add(new List<Point3d>(c.m_points));
            if (end.IsValid)
                rows.Add(new List<Point3d> { end });
            if (rows.Count < 2)
                return new Brep[0];
            if (closed)
                rows.Add(new List<Point3d>(rows[0]));
            int count = 0;
            foreach (var r in rows)
                count = Math.Max(count, r.Count);
            for (int i = 0; i < rows.Count; i++)
                if (rows[i].Count == 1)
                    while (rows[i].Count < count)
                        rows[i].Add(rows[i][0]);
            // A loft runs u from curve to curve and v along each curve.
            var alongCurves = NurbsSurface.CreateFromRows(rows).m_grid;
            var grid = new Point3d[alongCurves.GetLength(1), alongCurves.GetLength(0)];
            for (int i = 0; i < grid.GetLength(0); i++)
                for (int j = 0; j < grid.GetLength(1); j++)
                    grid[i, j] = alongCurves[j, i];
            return new[] { CreateFromSurface(new NurbsSurface(grid)) };
        }

        /// <summary>
        /// tolerance is ignored and the faces of every input go into a single brep, even where no
        /// edges meet; RhinoCommon joins only along edges that match within the tolerance and can
        /// return several breps.
        /// </summary>
        public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
        {
            var joined = new Brep();
            foreach (var b in brepsToJoin)
                if (b != null)
                    foreach (var f in b.m_faces)
                        joined.AddFace(f);
            return joined.m_faces.Count == 0 ? null : new[] { joined };
        }
    }
}
