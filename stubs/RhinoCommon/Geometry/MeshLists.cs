// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Collections
{
    [Serializable]
    public class MeshVertexList : IEnumerable<Point3f>
    {
        private readonly Mesh m_mesh;

        internal MeshVertexList(Mesh mesh)
        {
            m_mesh = mesh;
        }

        private List<Point3d> Items => m_mesh.m_vertices;

        public int Count
        {
            get { return Items.Count; }
            set
            {
                while (Items.Count > value)
                    Items.RemoveAt(Items.Count - 1);
                while (Items.Count < value)
                    Items.Add(Point3d.Origin);
            }
        }

        public Point3f this[int index]
        {
            get { return (Point3f)Items[index]; }
            set { Items[index] = value; }
        }

        public int Add(Point3d vertex)
        {
            Items.Add(vertex);
            return Items.Count - 1;
        }

        public void AddVertices(IEnumerable<Point3d> vertices)
        {
            foreach (var v in vertices)
                Add(v);
        }

        public Point3d[] ToPoint3dArray()
        {
            return Items.ToArray();
        }

        // Vertices at one location (and, unless ignored, with equal normal and texture
        // coordinate) become one vertex; faces are re-indexed and unused vertices dropped.
        public bool CombineIdentical(bool ignoreNormals, bool ignoreAdditional)
        {
            var m = m_mesh;
            int count = Items.Count;
            bool hasNormals = !ignoreNormals && m.m_normals.Count == count;
            bool hasTextures = !ignoreAdditional && m.m_textureCoordinates.Count == count;
            var keys = new Dictionary<string, int>();
            var remap = new int[count];
            var keep = new List<int>();
            for (int i = 0; i < count; i++)
            {
                Point3f p = (Point3f)Items[i];
                string key = p.X.ToString("R") + "," + p.Y.ToString("R") + "," + p.Z.ToString("R");
                if (hasNormals)
                    key += "|" + m.m_normals[i];
                if (hasTextures)
                    key += "|" + m.m_textureCoordinates[i];
                int target;
                if (!keys.TryGetValue(key, out target))
                {
                    target = keep.Count;
                    keys.Add(key, target);
                    keep.Add(i);
                }
                remap[i] = target;
            }
            if (keep.Count == count)
                return true;
            m.m_vertices = keep.ConvertAll(i => Items[i]);
            if (m.m_normals.Count == count)
                m.m_normals = keep.ConvertAll(i => m.m_normals[i]);
            else
                m.m_normals.Clear();
            if (m.m_textureCoordinates.Count == count)
                m.m_textureCoordinates = keep.ConvertAll(i => m.m_textureCoordinates[i]);
            else
                m.m_textureCoordinates.Clear();
            for (int i = 0; i < m.m_faces.Count; i++)
            {
                var f = m.m_faces[i];
                m.m_faces[i] = new MeshFace(remap[f.A], remap[f.B], remap[f.C], remap[f.D]);
            }
            if (m.m_normals.Count > 0 && ignoreNormals)
                m.ComputeVertexNormals();
            return true;
        }

        public int CullUnused()
        {
            var m = m_mesh;
            int count = Items.Count;
            var used = new bool[count];
            foreach (var f in m.m_faces)
                foreach (int v in f.ToArray())
                    if (v >= 0 && v < count)
                        used[v] = true;
            var remap = new int[count];
            var keep = new List<int>();
            for (int i = 0; i < count; i++)
            {
                remap[i] = keep.Count;
                if (used[i])
                    keep.Add(i);
            }
            int removed = count - keep.Count;
            if (removed == 0)
                return 0;
            m.m_vertices = keep.ConvertAll(i => Items[i]);
            if (m.m_normals.Count == count) m.m_normals = keep.ConvertAll(i => m.m_normals[i]); else m.m_normals.Clear();
            if (m.m_textureCoordinates.Count == count) m.m_textureCoordinates = keep.ConvertAll(i => m.m_textureCoordinates[i]); else m.m_textureCoordinates.Clear();
            for (int i = 0; i < m.m_faces.Count; i++)
            {
                var f = m.m_faces[i];
                m.m_faces[i] = new MeshFace(remap[f.A], remap[f.B], remap[f.C], remap[f.D]);
            }
            return removed;
        }

        public IEnumerator<Point3f> GetEnumerator()
        {
            for (int i = 0; i < Items.Count; i++)
                yield return (Point3f)Items[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    [Serializable]
    public class MeshFaceList : IEnumerable<MeshFace>
    {
        private readonly Mesh m_mesh;

        internal MeshFaceList(Mesh mesh)
        {
            m_mesh = mesh;
        }

        private List<MeshFace> Items => m_mesh.m_faces;

        public int Count => Items.Count;

        public MeshFace this[int index]
        {
            get { return Items[index]; }
            set { Items[index] = value; }
        }

        public int AddFace(int vertex1, int vertex2, int vertex3)
        {
            return AddFace(new MeshFace(vertex1, vertex2, vertex3));
        }

        public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4)
        {
            return AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4));
        }

        public int AddFace(MeshFace face)
        {
            Items.Add(face);
            m_mesh.m_faceNormals.Clear();
            return Items.Count - 1;
        }

        public void RemoveAt(int index)
        {
            Items.RemoveAt(index);
            if (m_mesh.m_faceNormals.Count > index)
                m_mesh.m_faceNormals.RemoveAt(index);
        }

        public int CullDegenerateFaces()
        {
            int n = 0;
            var v = m_mesh.m_vertices;
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                var f = Items[i];
                bool bad = !f.IsValid(v.Count);
                if (!bad)
                {
                    // A quad with two equal corners becomes a triangle; a face of coincident
                    // points is removed.
                    var distinct = new List<int>();
                    foreach (int k in f.ToArray())
                    {
                        bool same = false;
                        foreach (int d in distinct)
                            if (v[d] == v[k])
                                same = true;
                        if (!same)
                            distinct.Add(k);
                    }
                    if (distinct.Count < 3)
                        bad = true;
                    else if (distinct.Count == 3 && f.IsQuad)
                        Items[i] = new MeshFace(distinct[0], distinct[1], distinct[2]);
                }
                else if (f.IsQuad && f.A >= 0 && f.B >= 0 && f.C >= 0 && f.D >= 0 && f.A < v.Count && f.B < v.Count && f.C < v.Count && f.D < v.Count)
                {
                    var distinct = new List<int>();
                    foreach (int k in f.ToArray())
                        if (!distinct.Contains(k))
                            distinct.Add(k);
                    if (distinct.Count == 3)
                    {
                        Items[i] = new MeshFace(distinct[0], distinct[1], distinct[2]);
                        bad = false;
                    }
                }
                if (bad)
                {
                    RemoveAt(i);
                    n++;
                }
            }
            return n;
        }

        // Pairs of triangles sharing an edge become one quad when their normals are within the
        // angle tolerance and the shorter diagonal of the quad is at least the given ratio of
        // the longer one.
        public bool ConvertTrianglesToQuads(double angleToleranceRadians, double minimumDiagonalLengthRatio)
        {
            var m = m_mesh;
            var topo = m.TopologyMap();
            var edgeFaces = new Dictionary<long, List<int>>();
            for (int i = 0; i < Items.Count; i++)
            {
                var f = Items[i];
                if (!f.IsTriangle)
                    continue;
                int[] v = f.ToArray();
                for (int k = 0; k < 3; k++)
                {
                    long key = Mesh.EdgeKey(topo[v[k]], topo[v[(k + 1) % 3]]);
                    List<int> list;
                    if (!edgeFaces.TryGetValue(key, out list))
                        edgeFaces[key] = list = new List<int>();
                    list.Add(i);
                }
            }
            var used = new bool[Items.Count];
            var result = new List<MeshFace>();
            var merged = new Dictionary<int, MeshFace>();
            bool changed = false;
            for (int i = 0; i < Items.Count; i++)
            {
                var f = Items[i];
                if (!f.IsTriangle || used[i])
                    continue;
                int[] v = f.ToArray();
                Vector3d n0 = m.FaceNormal(i);
                int bestFace = -1;
                MeshFace bestQuad = f;
                double bestRatio = -1;
                for (int k = 0; k < 3; k++)
                {
                    int a = v[k], b = v[(k + 1) % 3], c = v[(k + 2) % 3];
                    List<int> list;
                    if (!edgeFaces.TryGetValue(Mesh.EdgeKey(topo[a], topo[b]), out list) || list.Count != 2)
                        continue;
                    int j = list[0] == i ? list[1] : list[0];
                    if (used[j] || j == i)
                        continue;
                    Vector3d n1 = m.FaceNormal(j);
                    double angle = Vector3d.VectorAngle(n0, n1);
                    if (!RhinoMath.IsValidDouble(angle) || angle > angleToleranceRadians)
                        continue;
                    int opposite = -1;
                    foreach (int w in Items[j].ToArray())
                        if (topo[w] != topo[a] && topo[w] != topo[b])
                            opposite = w;
                    if (opposite < 0)
                        continue;
                    double d0 = m.m_vertices[a].DistanceTo(m.m_vertices[b]);
                    double d1 = m.m_vertices[c].DistanceTo(m.m_vertices[opposite]);
                    double ratio = Math.Min(d0, d1) / Math.Max(d0, d1);
                    if (ratio + 1e-9 < minimumDiagonalLengthRatio)
                        continue;
                    if (ratio > bestRatio)
                    {
                        bestRatio = ratio;
                        bestFace = j;
                        bestQuad = new MeshFace(c, a, opposite, b);
                    }
                }
                if (bestFace >= 0)
                {
                    used[i] = true;
                    used[bestFace] = true;
                    merged[i] = bestQuad;
                    changed = true;
                }
            }
            for (int i = 0; i < Items.Count; i++)
            {
                MeshFace q;
                if (merged.TryGetValue(i, out q))
                    result.Add(q);
                else if (!used[i])
                    result.Add(Items[i]);
            }
            m.m_faces = result;
            if (changed)
                m.m_faceNormals.Clear();
            return changed;
        }

        public IEnumerator<MeshFace> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    [Serializable]
    public class MeshVertexNormalList
    {
        private readonly Mesh m_mesh;

        internal MeshVertexNormalList(Mesh mesh)
        {
            m_mesh = mesh;
        }

        private List<Vector3f> Items => m_mesh.m_normals;

        // As the host's: the face normals are computed first when the mesh has none.
        public bool ComputeNormals()
        {
            if (m_mesh.m_faceNormals.Count != m_mesh.m_faces.Count)
                m_mesh.ComputeFaceNormalsInternal();
            return m_mesh.ComputeVertexNormals();
        }

        public void Clear()
        {
            Items.Clear();
        }
    }

    [Serializable]
    public class MeshFaceNormalList
    {
        private readonly Mesh m_mesh;

        internal MeshFaceNormalList(Mesh mesh)
        {
            m_mesh = mesh;
        }

        private List<Vector3f> Items => m_mesh.m_faceNormals;

        public Vector3f this[int index]
        {
            get { return Items[index]; }
            set { Items[index] = value; }
        }

        public bool ComputeFaceNormals()
        {
            return m_mesh.ComputeFaceNormalsInternal();
        }
    }

    [Serializable]
    public class MeshTextureCoordinateList
    {
        private readonly Mesh m_mesh;

        internal MeshTextureCoordinateList(Mesh mesh)
        {
            m_mesh = mesh;
        }

        private List<Point2f> Items => m_mesh.m_textureCoordinates;

        // Each vertex gets the coordinate the mapping gives for its location and normal.
        public bool SetTextureCoordinates(global::Rhino.Render.TextureMapping mapping)
        {
            if (mapping == null)
                return false;
            var normals = m_mesh.m_normals;
            if (normals.Count != m_mesh.m_vertices.Count)
            {
                m_mesh.ComputeVertexNormals();
                normals = m_mesh.m_normals;
            }
            Items.Clear();
            for (int i = 0; i < m_mesh.m_vertices.Count; i++)
            {
                Point3d tc;
                mapping.Evaluate(m_mesh.m_vertices[i], normals[i], out tc);
                Items.Add(new Point2f(tc.X, tc.Y));
            }
            return true;
        }

        public void Clear()
        {
            Items.Clear();
        }
    }
}
