using System;
using System.Collections.Generic;
using System.Linq;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    /// <summary>
    /// The faces of a surface over the vertices and edges it shares with that surface. Adding a
    /// face adds its edges, and keeps EdgeFaces and the vertices' VertexFaces up to date.
    /// </summary>
    [Serializable]
    public class Faces
    {
        private readonly List<Face> _mFaces;

        private readonly Vertexs _mVertexs;

        private readonly Edges _mEdges;

        /// <summary>
        /// Edge index to the faces using it. Removing faces or edges renumbers it in the surface.
        /// </summary>
        public Dictionary<int, List<int>> EdgeFaces;

        public Faces(ref Vertexs vertexs, ref Edges edges)
        {
            _mFaces = new List<Face>();
            _mVertexs = vertexs;
            _mEdges = edges;
            EdgeFaces = new Dictionary<int, List<int>>();
        }

        public int Count
        {
            get { return _mFaces.Count; }
        }

        public Face this[int faceIndex]
        {
            get { return _mFaces[faceIndex]; }
        }

        internal Vertexs Vertexs
        {
            get { return _mVertexs; }
        }

        internal int IndexOf(Face face)
        {
            return _mFaces.IndexOf(face);
        }

        /// <summary>
        /// Adds a face from its vertex loop and returns its index. Edges already present are
        /// shared; a repeated consecutive vertex gives edge -1.
        /// </summary>
        public int AddFace(IEnumerable<int> vertices)
        {
            List<int> loop = new List<int>(vertices);
            Face face = new Face(this, loop);
            int faceIndex = _mFaces.Count;
            for (int k = 0; k < loop.Count; k++)
            {
                int edgeIndex = _mEdges.AddEdge(loop[k], loop[(k + 1) % loop.Count]);
                face.MEdges.Add(edgeIndex);
                if (edgeIndex == -1)
                {
                    continue;
                }
                if (!EdgeFaces.ContainsKey(edgeIndex))
                {
                    EdgeFaces.Add(edgeIndex, new List<int>());
                }
                if (!EdgeFaces[edgeIndex].Contains(faceIndex))
                {
                    EdgeFaces[edgeIndex].Add(faceIndex);
                }
            }
            foreach (int v in loop)
            {
                if (!_mVertexs.VertexFaces.ContainsKey(v))
                {
                    _mVertexs.VertexFaces.Add(v, new List<int>());
                }
                if (!_mVertexs.VertexFaces[v].Contains(faceIndex))
                {
                    _mVertexs.VertexFaces[v].Add(faceIndex);
                }
            }
            _mFaces.Add(face);
            face.CalculateNormal();
            return faceIndex;
        }

        /// <summary>
        /// Returns the index of a face over the same vertices, or adds the face when none exists.
        /// </summary>
        public int FindAndAddNewFace(List<int> vertices)
        {
            int index = _mFaces.FindIndex(f => f.MVertex.Count == vertices.Count && vertices.All(v => f.MVertex.Contains(v)));
            return index != -1 ? index : AddFace(vertices);
        }

        /// <summary>
        /// Removes only the face. The surface renumbers EdgeFaces and VertexFaces afterwards.
        /// </summary>
        public void RemoveAt(int faceIndex)
        {
            _mFaces.RemoveAt(faceIndex);
        }

        /// <summary>
        /// The faces using an edge, as a new list; empty for an edge no face uses.
        /// </summary>
        public List<int> GetEdgeFaces(int edgeIndex)
        {
            List<int> faces;
            return EdgeFaces.TryGetValue(edgeIndex, out faces) ? new List<int>(faces) : new List<int>();
        }

        public List<int> GetFaceVertexMeshIndices(int faceIndex)
        {
            return _mFaces[faceIndex].GetEdgeList();
        }

        public List<int> GetFaceIds()
        {
            return Enumerable.Range(0, _mFaces.Count).ToList();
        }

        /// <summary>
        /// Border edges: edges used by exactly one face, in ascending order.
        /// </summary>
        public List<int> GetBorderEdges()
        {
            return EdgeFaces.Where(p => p.Value.Count == 1).Select(p => p.Key).OrderBy(e => e).ToList();
        }

        /// <summary>
        /// Edges that no face holds.
        /// </summary>
        public List<int> GetHiddenEdges()
        {
            return Enumerable.Range(0, _mEdges.Count).Where(e => GetEdgeFaces(e).Count == 0).ToList();
        }

        /// <summary>
        /// Drops the EdgeFaces entries that no longer hold a face.
        /// </summary>
        public void ClearFaceHolds()
        {
            foreach (int edgeIndex in EdgeFaces.Where(p => p.Value.Count == 0).Select(p => p.Key).ToList())
            {
                EdgeFaces.Remove(edgeIndex);
            }
        }

        public void CalcFaceNormals()
        {
            foreach (Face face in _mFaces)
            {
                face.CalculateNormal();
            }
        }
    }
}
