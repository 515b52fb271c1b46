// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    [Serializable]
    public struct MeshFace : IEquatable<MeshFace>
    {
        private int m_a, m_b, m_c, m_d;

        public MeshFace(int a, int b, int c)
        {
            m_a = a;
            m_b = b;
            m_c = c;
            m_d = c;
        }

        public MeshFace(int a, int b, int c, int d)
        {
            m_a = a;
            m_b = b;
            m_c = c;
            m_d = d;
        }

        public int A { get { return m_a; } set { m_a = value; } }
        public int B { get { return m_b; } set { m_b = value; } }
        public int C { get { return m_c; } set { m_c = value; } }
        public int D { get { return m_d; } set { m_d = value; } }
        public bool IsTriangle => m_c == m_d;
        public bool IsQuad => m_c != m_d;

        public int this[int index]
        {
            get { return index == 0 ? m_a : index == 1 ? m_b : index == 2 ? m_c : index == 3 ? m_d : throw new IndexOutOfRangeException(); }
            set
            {
                if (index == 0) m_a = value;
                else if (index == 1) m_b = value;
                else if (index == 2) m_c = value;
                else if (index == 3) m_d = value;
                else throw new IndexOutOfRangeException();
            }
        }

        public bool IsValid()
        {
            if (m_a < 0 || m_b < 0 || m_c < 0 || m_d < 0)
                return false;
            if (m_a == m_b || m_b == m_c || m_a == m_c)
                return false;
            return IsTriangle || (m_d != m_a && m_d != m_b);
        }

        public bool IsValid(int vertexCount)
        {
            return IsValid() && m_a < vertexCount && m_b < vertexCount && m_c < vertexCount && m_d < vertexCount;
        }

        public MeshFace Flip()
        {
            return IsTriangle ? new MeshFace(m_a, m_c, m_b) : new MeshFace(m_a, m_d, m_c, m_b);
        }

        internal int[] ToArray()
        {
            return IsTriangle ? new[] { m_a, m_b, m_c } : new[] { m_a, m_b, m_c, m_d };
        }

        public static bool operator ==(MeshFace x, MeshFace y) { return x.m_a == y.m_a && x.m_b == y.m_b && x.m_c == y.m_c && x.m_d == y.m_d; }
        public static bool operator !=(MeshFace x, MeshFace y) { return !(x == y); }
        public bool Equals(MeshFace other) { return this == other; }
        public override bool Equals(object obj) { return obj is MeshFace f && this == f; }
        public override int GetHashCode() { return m_a ^ (m_b << 8) ^ (m_c << 16) ^ (m_d << 24); }
        public override string ToString() { return IsTriangle ? string.Format("T({0}, {1}, {2})", m_a, m_b, m_c) : string.Format("Q({0}, {1}, {2}, {3})", m_a, m_b, m_c, m_d); }
    }

    [Serializable]
    public class MeshPoint
    {
        internal MeshPoint(Mesh mesh, int faceIndex, double[] t, Point3d point)
        {
            Mesh = mesh;
            FaceIndex = faceIndex;
            T = t;
            Point = point;
        }

        public Mesh Mesh { get; }
        public int FaceIndex { get; }
        public double[] T { get; }
        public Point3d Point { get; }
    }

    [Serializable]
    public partial class Mesh : GeometryBase
    {
        internal List<Point3d> m_vertices = new List<Point3d>();
        internal List<MeshFace> m_faces = new List<MeshFace>();
        internal List<Vector3f> m_normals = new List<Vector3f>();
        internal List<Vector3f> m_faceNormals = new List<Vector3f>();
        internal List<Point2f> m_textureCoordinates = new List<Point2f>();

        public Mesh()
        {
        }

        public MeshVertexList Vertices => new MeshVertexList(this);
        public MeshFaceList Faces => new MeshFaceList(this);
        public MeshVertexNormalList Normals => new MeshVertexNormalList(this);
        public MeshFaceNormalList FaceNormals => new MeshFaceNormalList(this);
        public MeshTextureCoordinateList TextureCoordinates => new MeshTextureCoordinateList(this);

        public override bool IsValid
        {
            get
            {
                if (m_vertices.Count == 0 || m_faces.Count == 0)
                    return false;
                foreach (var f in m_faces)
                    if (!f.IsValid(m_vertices.Count))
                        return false;
                foreach (var v in m_vertices)
                    if (!v.IsValid)
                        return false;
                return (m_normals.Count == 0 || m_normals.Count == m_vertices.Count)
                    && (m_textureCoordinates.Count == 0 || m_textureCoordinates.Count == m_vertices.Count);
            }
        }

        public Mesh DuplicateMesh()
        {
            return (Mesh)Duplicate();
        }

        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            var m = (Mesh)source;
            m_vertices = new List<Point3d>(m.m_vertices);
            m_faces = new List<MeshFace>(m.m_faces);
            m_normals = new List<Vector3f>(m.m_normals);
            m_faceNormals = new List<Vector3f>(m.m_faceNormals);
            m_textureCoordinates = new List<Point2f>(m.m_textureCoordinates);
        }

        /// <summary>
        /// Existing vertex and face normals are rebuilt from the moved faces rather than
        /// transformed, so custom normals that did not match the faces are lost, unlike
        /// RhinoCommon, which transforms the stored normals.
        /// </summary>
        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < m_vertices.Count; i++)
                m_vertices[i] = xform * m_vertices[i];
            if (m_normals.Count > 0)
                ComputeVertexNormals();
            if (m_faceNormals.Count > 0)
                ComputeFaceNormalsInternal();
            return true;
        }

        public override BoundingBox GetBoundingBox(bool accurate)
        {
            return new BoundingBox(m_vertices);
        }

        public void Append(Mesh other)
        {
            if (other == null || ReferenceEquals(other, this) && other.m_vertices.Count == 0)
                return;
            if (ReferenceEquals(other, this))
                other = DuplicateMesh();
            int offset = m_vertices.Count;
            int faceOffset = m_faces.Count;
            bool normals = (m_normals.Count == offset || offset == 0) && other.m_normals.Count == other.m_vertices.Count;
            bool faceNormals = (m_faceNormals.Count == faceOffset || faceOffset == 0) && other.m_faceNormals.Count == other.m_faces.Count;
            bool textures = (m_textureCoordinates.Count == offset || offset == 0) && other.m_textureCoordinates.Count == other.m_vertices.Count;
            m_vertices.AddRange(other.m_vertices);
            foreach (var f in other.m_faces)
                m_faces.Add(new MeshFace(f.A + offset, f.B + offset, f.C + offset, f.D + offset));
            if (normals) m_normals.AddRange(other.m_normals); else m_normals.Clear();
            if (faceNormals) m_faceNormals.AddRange(other.m_faceNormals); else m_faceNormals.Clear();
            if (textures) m_textureCoordinates.AddRange(other.m_textureCoordinates); else m_textureCoordinates.Clear();
        }

        public bool Compact()
        {
            Faces.CullDegenerateFaces();
            Vertices.CullUnused();
            return true;
        }

        public bool Unweld(double angleToleranceRadians, bool modifyNormals)
        {
            if (m_faces.Count == 0)
                return false;
            var faceNormals = new Vector3d[m_faces.Count];
            for (int i = 0; i < m_faces.Count; i++)
                faceNormals[i] = FaceNormal(i);
            var vertexFaces = VertexFaceMap();
            var newVertices = new List<Point3d>();
            var newNormals = new List<Vector3f>();
            var newTextures = new List<Point2f>();
            bool hasTextures = m_textureCoordinates.Count == m_vertices.Count;
            var faces = new MeshFace[m_faces.Count];
            for (int i = 0; i < m_faces.Count; i++)
                faces[i] = m_faces[i];
            for (int v = 0; v < m_vertices.Count; v++)
            {
                // Faces around the vertex are grouped: a face joins a group whose first face
                // lies within the angle tolerance, else it starts its own group.
                var groups = new List<List<int>>();
                foreach (int fi in vertexFaces[v])
                {
                    List<int> found = null;
                    foreach (var g in groups)
                    {
                        double angle = Vector3d.VectorAngle(faceNormals[g[0]], faceNormals[fi]);
                        if (angle <= angleToleranceRadians || !RhinoMath.IsValidDouble(angle))
                        {
                            found = g;
                            break;
                        }
                    }
                    if (found == null)
                        groups.Add(new List<int> { fi });
                    else if (!found.Contains(fi))
                        found.Add(fi);
                }
                if (groups.Count == 0)
                    groups.Add(new List<int>());
                foreach (var g in groups)
                {
                    int index = newVertices.Count;
                    newVertices.Add(m_vertices[v]);
                    if (hasTextures) newTextures.Add(m_textureCoordinates[v]);
                    var n = Vector3d.Zero;
                    foreach (int fi in g)
                    {
                        n += faceNormals[fi];
                        var f = faces[fi];
                        for (int k = 0; k < 4; k++)
                            if (m_faces[fi][k] == v)
                                f[k] = index;
                        faces[fi] = f;
                    }
                    n.Unitize();
                    if (modifyNormals || m_normals.Count != m_vertices.Count)
                        newNormals.Add((Vector3f)n);
                    else
                        newNormals.Add(m_normals[v]);
                }
            }
            m_vertices = newVertices;
            m_faces = new List<MeshFace>(faces);
            m_normals = newNormals;
            m_textureCoordinates = newTextures;
            return true;
        }

        public void Flip(bool vertexNormals, bool faceNormals, bool faceOrientation)
        {
            if (vertexNormals)
                for (int i = 0; i < m_normals.Count; i++)
                    m_normals[i] = -m_normals[i];
            if (faceNormals)
                for (int i = 0; i < m_faceNormals.Count; i++)
                    m_faceNormals[i] = -m_faceNormals[i];
            if (faceOrientation)
                for (int i = 0; i < m_faces.Count; i++)
                    m_faces[i] = m_faces[i].Flip();
        }

        public Mesh Offset(double distance)
        {
            var copy = DuplicateMesh();
            copy.ComputeVertexNormals();
            for (int i = 0; i < copy.m_vertices.Count; i++)
                copy.m_vertices[i] = copy.m_vertices[i] + new Vector3d(copy.m_normals[i]) * distance;
            return copy;
        }

        // Faces are turned to agree with their neighbours across shared edges; returns how many
        // were flipped.
        public int UnifyNormals()
        {
            var topo = TopologyMap();
            var edgeFaces = new Dictionary<long, List<int>>();
            for (int i = 0; i < m_faces.Count; i++)
            {
                int[] v = m_faces[i].ToArray();
                for (int k = 0; k < v.Length; k++)
                {
                    long key = EdgeKey(topo[v[k]], topo[v[(k + 1) % v.Length]]);
                    List<int> list;
                    if (!edgeFaces.TryGetValue(key, out list))
                        edgeFaces[key] = list = new List<int>();
                    list.Add(i);
                }
            }
            var visited = new bool[m_faces.Count];
            int flipped = 0;
            for (int start = 0; start < m_faces.Count; start++)
            {
                if (visited[start])
                    continue;
                visited[start] = true;
                var queue = new Queue<int>();
                var component = new List<int>();
                var turned = new List<int>();
                queue.Enqueue(start);
                while (queue.Count > 0)
                {
                    int f = queue.Dequeue();
                    component.Add(f);
                    int[] v = m_faces[f].ToArray();
                    for (int k = 0; k < v.Length; k++)
                    {
                        int a = topo[v[k]], b = topo[v[(k + 1) % v.Length]];
                        foreach (int g in edgeFaces[EdgeKey(a, b)])
                        {
                            if (visited[g])
                                continue;
                            visited[g] = true;
                            if (HasDirectedEdge(m_faces[g], topo, a, b))
                            {
                                m_faces[g] = m_faces[g].Flip();
                                turned.Add(g);
                            }
                            queue.Enqueue(g);
                        }
                    }
                }
                // The orientation most faces of the piece already had is kept.
                if (2 * turned.Count > component.Count)
                {
                    foreach (int f in component)
                        m_faces[f] = m_faces[f].Flip();
                    flipped += component.Count - turned.Count;
                }
                else
                {
                    flipped += turned.Count;
                }
            }
            if (flipped > 0)
            {
                if (m_faceNormals.Count > 0)
                    ComputeFaceNormalsInternal();
                if (m_normals.Count > 0)
                    ComputeVertexNormals();
            }
            return flipped;
        }

        private static bool HasDirectedEdge(MeshFace face, int[] topo, int a, int b)
        {
            int[] v = face.ToArray();
            for (int k = 0; k < v.Length; k++)
                if (topo[v[k]] == a && topo[v[(k + 1) % v.Length]] == b)
                    return true;
            return false;
        }

        public Point3d ClosestPoint(Point3d testPoint)
        {
            Point3d result;
            return ClosestPoint(testPoint, out result, 0.0) >= 0 ? result : Point3d.Unset;
        }

        public int ClosestPoint(Point3d testPoint, out Point3d pointOnMesh, double maximumDistance)
        {
            var mp = ClosestMeshPoint(testPoint, maximumDistance);
            pointOnMesh = mp == null ? Point3d.Unset : mp.Point;
            return mp == null ? -1 : mp.FaceIndex;
        }

        public MeshPoint ClosestMeshPoint(Point3d testPoint, double maximumDistance)
        {
            int bestFace = -1;
            double best = double.MaxValue;
            Point3d bestPoint = Point3d.Unset;
            double[] bestT = null;
            for (int i = 0; i < m_faces.Count; i++)
            {
                var f = m_faces[i];
                var tris = f.IsTriangle ? new[] { new[] { 0, 1, 2 } } : new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } };
                foreach (var tri in tris)
                {
                    Point3d a = m_vertices[f[tri[0]]], b = m_vertices[f[tri[1]]], c = m_vertices[f[tri[2]]];
                    double u, v, w;
                    Point3d p = ClosestPointOnTriangle(testPoint, a, b, c, out u, out v, out w);
                    double d = p.DistanceTo(testPoint);
                    if (d < best)
                    {
                        best = d;
                        bestFace = i;
                        bestPoint = p;
                        bestT = new double[4];
                        bestT[tri[0]] += u;
                        bestT[tri[1]] += v;
                        bestT[tri[2]] += w;
                    }
                }
            }
            if (bestFace < 0 || (maximumDistance > 0 && best > maximumDistance))
                return null;
            return new MeshPoint(this, bestFace, bestT, bestPoint);
        }

        // Helpers shared with the mesh's lists.

        internal Vector3d FaceNormal(int faceIndex)
        {
            var f = m_faces[faceIndex];
            Vector3d n;
            if (f.IsQuad)
                n = Vector3d.CrossProduct(m_vertices[f.C] - m_vertices[f.A], m_vertices[f.D] - m_vertices[f.B]);
            else
                n = Vector3d.CrossProduct(m_vertices[f.B] - m_vertices[f.A], m_vertices[f.C] - m_vertices[f.A]);
            n.Unitize();
            return n;
        }

        internal bool ComputeFaceNormalsInternal()
        {
            m_faceNormals.Clear();
            for (int i = 0; i < m_faces.Count; i++)
                m_faceNormals.Add((Vector3f)FaceNormal(i));
            return m_faces.Count > 0;
        }

        internal bool ComputeVertexNormals()
        {
            var sums = new Vector3d[m_vertices.Count];
            for (int i = 0; i < m_faces.Count; i++)
            {
                Vector3d n = FaceNormal(i);
                foreach (int v in m_faces[i].ToArray())
                    if (v >= 0 && v < sums.Length)
                        sums[v] += n;
            }
            m_normals.Clear();
            foreach (var s in sums)
            {
                Vector3d n = s;
                n.Unitize();
                m_normals.Add((Vector3f)n);
            }
            return m_vertices.Count > 0;
        }

        internal List<int>[] VertexFaceMap()
        {
            var map = new List<int>[m_vertices.Count];
            for (int i = 0; i < map.Length; i++)
                map[i] = new List<int>();
            for (int i = 0; i < m_faces.Count; i++)
                foreach (int v in m_faces[i].ToArray())
                    if (v >= 0 && v < map.Length && !map[v].Contains(i))
                        map[v].Add(i);
            return map;
        }

        // Index of the topological vertex (vertices at one location share it) of each vertex.
        internal int[] TopologyMap()
        {
            var map = new int[m_vertices.Count];
            var index = new Dictionary<Point3d, int>();
            for (int i = 0; i < m_vertices.Count; i++)
            {
                int t;
                if (!index.TryGetValue(m_vertices[i], out t))
                {
                    t = index.Count;
                    index.Add(m_vertices[i], t);
                }
                map[i] = t;
            }
            return map;
        }

        internal static long EdgeKey(int a, int b)
        {
            return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
        }

        internal static Point3d ClosestPointOnTriangle(Point3d p, Point3d a, Point3d b, Point3d c, out double u, out double v, out double w)
        {
            Vector3d ab = b - a, ac = c - a, ap = p - a;
            double d1 = ab * ap, d2 = ac * ap;
            if (d1 <= 0 && d2 <= 0) { u = 1; v = 0; w = 0; return a; }
            Vector3d bp = p - b;
            double d3 = ab * bp, d4 = ac * bp;
            if (d3 >= 0 && d4 <= d3) { u = 0; v = 1; w = 0; return b; }
            double vc = d1 * d4 - d3 * d2;
            if (vc <= 0 && d1 >= 0 && d3 <= 0)
            {
                double t = d1 / (d1 - d3);
                u = 1 - t; v = t; w = 0;
                return a + ab * t;
            }
            Vector3d cp = p - c;
            double d5 = ab * cp, d6 = ac * cp;
            if (d6 >= 0 && d5 <= d6) { u = 0; v = 0; w = 1; return c; }
            double vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0)
            {
                double t = d2 / (d2 - d6);
                u = 1 - t; v = 0; w = t;
                return a + ac * t;
            }
            double va = d3 * d6 - d5 * d4;
            if (va <= 0 && (d4 - d3) >= 0 && (d5 - d6) >= 0)
            {
                double t = (d4 - d3) / ((d4 - d3) + (d5 - d6));
                u = 0; v = 1 - t; w = t;
                return b + (c - b) * t;
            }
            double denom = 1.0 / (va + vb + vc);
            v = vb * denom;
            w = vc * denom;
            u = 1 - v - w;
            return a + ab * v + ac * w;
        }
    }
}
