/*
 * Turns a Brep into one combined Mesh. If every face is untrimmed, each face is converted to NURBS
 * and sampled on a uCount by vCount grid of quads; if any face is trimmed, Mesh.CreateFromBrep
 * meshes the whole Brep. Both paths then merge identical vertices, recompute face normals and
 * unify normals before the mesh's validity is returned.
 */
using System.Linq;
using Rhino.Geometry;

namespace SurfaceTools
{
    public static class BrepMesher
    {
        /// <summary>
        /// Assigns mesh before any check, so callers always get a Mesh object. Returns false for a
        /// null brep or when CreateFromBrep yields null; otherwise returns mesh.IsValid.
        /// </summary>
        public static bool TryBrepToMesh(Brep brep, int uCount, int vCount, out Mesh mesh, bool keepOrientation = false)
        {
            mesh = new Mesh();
            if (brep == null) { return false; }

            // A single trimmed face sends the whole Brep to the CreateFromBrep path, because grid
            // sampling would ignore the trim.
            bool hasTrimmedFace = false;
            for (int i = 0; i < brep.Faces.Count; i++)
            {
                if (!brep.Faces[i].IsSurface) { hasTrimmedFace = true; }
            }
            if (!hasTrimmedFace)
            {
                for (int j = 0; j < brep.Faces.Count; j++)
                {
                    Surface surface = brep.Faces[j];
                    if (surface != null)
                    {
                        NurbsSurface nurbs = surface.ToNurbsSurface();

                        int x = uCount;
                        int y = vCount;
                        Interval uDomain = nurbs.Domain(0);
                        Interval vDomain = nurbs.Domain(1);
                        // Steps are normalized, and ParameterAt maps them into the real domain.
                        // With uCount 4 the cell starts are 0, 0.25, 0.5 and 0.75, and the last
                        // cell ends at 4 × 0.25 = 1, the domain end.
                        double uStep = 1.0 / x;
                        double vStep = 1.0 / y;


                        Mesh faceMesh = new Mesh();
                        for (int u = 0; u < x; u++)
                        {
                            for (int v = 0; v < y; v++)
                            {
                                // Each quad adds its own four corners, so neighbouring quads
                                // duplicate points until CombineIdentical merges them.
                                int index00 = faceMesh.Vertices.Add(nurbs.PointAt(uDomain.ParameterAt(u * uStep), vDomain.ParameterAt(v * vStep)));
                                int index01 = faceMesh.Vertices.Add(nurbs.PointAt(uDomain.ParameterAt(u * uStep), vDomain.ParameterAt((v + 1) * vStep)));
                                int index11 = faceMesh.Vertices.Add(nurbs.PointAt(uDomain.ParameterAt((u + 1) * uStep), vDomain.ParameterAt((v + 1) * vStep)));
                                int index10 = faceMesh.Vertices.Add(nurbs.PointAt(uDomain.ParameterAt((u + 1) * uStep), vDomain.ParameterAt(v * vStep)));
                                faceMesh.Faces.AddFace(index00, index01, index11, index10);
                            }
                        }
                        // Unless orientation is kept, vertex normals, face normals and face
                        // winding are all flipped.
                        if (!keepOrientation)
                        {
                            faceMesh.Flip(true, true, true);
                        }
                        mesh.Append(faceMesh);
                    }
                }
            }
            else
            {
                Mesh[] meshes = Mesh.CreateFromBrep(brep);
                if (meshes == null) return false;
                foreach (var part in meshes)
                {
                    mesh.Append(part);
                }
            }
            // Merging runs before UnifyNormals so that it can see which faces share vertices
            // across quads and Brep faces.
            mesh.Vertices.CombineIdentical(true, true);
            mesh.FaceNormals.ComputeFaceNormals();
            mesh.UnifyNormals();
            return mesh.IsValid;
        }
    }
}
