// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public partial class Mesh
    {
        public static Mesh[] CreateFromBrep(Brep brep)
        {
            return CreateFromBrep(brep, MeshingParameters.Default);
        }

        // Each face's grid of points becomes a mesh of quads.
        public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters)
        {
            // The meshing parameters are ignored in this stub, and each face's point grid is
            // turned straight into quads, unlike RhinoCommon, which uses the parameters to set how
            // densely and finely each face is meshed.
            if (brep == null || brep.m_faces.Count == 0)
                return null;
            var result = new Mesh[brep.m_faces.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = brep.m_faces[i].ToMesh();
            return result;
        }

        public static Mesh CreateFromPlanarBoundary(Curve boundary, MeshingParameters parameters)
        {
            return CreateFromPlanarBoundary(boundary, parameters, RhinoMath.ZeroTolerance);
        }

        // The closed planar outline is cut into triangles by clipping its ears.
        public static Mesh CreateFromPlanarBoundary(Curve boundary, MeshingParameters parameters, double tolerance)
        {
            // The meshing parameters are ignored in this stub, unlike RhinoCommon, which uses them
            // to control how the planar region is meshed.
            if (boundary == null || !boundary.IsClosed)
                return null;
            Plane plane;
            if (!boundary.TryGetPlane(out plane, Math.Max(tolerance, RhinoMath.SqrtEpsilon)))
                return null;
            var pts = new List<Point3d>(boundary.m_points);
            pts.RemoveAt(pts.Count - 1);
            if (pts.Count < 3)
                return null;
            var mesh = new Mesh();
            mesh.m_vertices.AddRange(pts);
            var uv = new List<Point3d>();
            foreach (var p in pts)
            {
                double u, v;
                plane.ClosestParameter(p, out u, out v);
                uv.Add(new Point3d(u, v, 0));
            }
            var index = new List<int>();
            for (int i = 0; i < pts.Count; i++)
                index.Add(i);
            double area = 0;
            for (int i = 0; i < uv.Count; i++)
            {
                var a = uv[i];
                var b = uv[(i + 1) % uv.Count];
                area += a.X * b.Y - b.X * a.Y;
            }
            if (area < 0)
                index.Reverse();
            int guard = 0;
            while (index.Count > 3 && guard++ < 10000)
            {
                bool clipped = false;
                for (int k = 0; k < index.Count; k++)
                {
                    int ia = index[(k + index.Count - 1) % index.Count], ib = index[k], ic = index[(k + 1) % index.Count];
                    if (Cross2(uv[ia], uv[ib], uv[ic]) <= 0)
                        continue;
                    bool contains = false;
                    foreach (int o in index)
                    {
                        if (o == ia || o == ib || o == ic)
                            continue;
                        if (Cross2(uv[ia], uv[ib], uv[o]) >= 0 && Cross2(uv[ib], uv[ic], uv[o]) >= 0 && Cross2(uv[ic], uv[ia], uv[o]) >= 0)
                        {
                            contains = true;
                            break;
                        }
                    }
                    if (contains)
                        continue;
                    mesh.m_faces.Add(new MeshFace(ia, ib, ic));
                    index.RemoveAt(k);
                    clipped = true;
                    break;
                }
                if (!clipped)
                {
                    mesh.m_faces.Add(new MeshFace(index[0], index[1], index[2]));
                    index.RemoveAt(1);
                }
            }
            if (index.Count == 3)
                mesh.m_faces.Add(new MeshFace(index[0], index[1], index[2]));
            mesh.Normals.ComputeNormals();
            return mesh;
        }

        private static double Cross2(Point3d a, Point3d b, Point3d c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }
    }
}
