using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    /// <summary>
    /// A face is a closed loop of vertex indices. MEdges[k] joins MVertex[k] to MVertex[k + 1],
    /// and the last edge closes the loop back to the first vertex.
    /// </summary>
    [Serializable]
    public class Face
    {
        private readonly Faces _mOwner;

        public List<int> MVertex;

        public List<int> MEdges;

        public Vector3d Normal;

        internal Face(Faces owner, List<int> vertices)
        {
            _mOwner = owner;
            MVertex = vertices;
            MEdges = new List<int>();
        }

        public List<int> Vertices
        {
            get { return MVertex; }
        }

        public int Count
        {
            get { return MVertex.Count; }
        }

        public bool MIsQuad
        {
            get { return MVertex.Count == 4; }
        }

        /// <summary>
        /// A new list on every call, so changing it leaves the face untouched.
        /// </summary>
        public List<Point3d> Points
        {
            get { return MVertex.Select(v => _mOwner.Vertexs[v].MPoint).ToList(); }
        }

        public Point3d Center
        {
            get { return CalculateCenter(); }
        }

        /// <summary>
        /// Faces that share an edge with this one, each listed once.
        /// </summary>
        public IEnumerable<int> EdgeSharedFaces
        {
            get
            {
                int self = _mOwner.IndexOf(this);
                return MEdges.SelectMany(e => _mOwner.GetEdgeFaces(e)).Where(f => f != self).Distinct();
            }
        }

        public Point3d CalculateCenter()
        {
            Point3d center = new Point3d();
            foreach (int v in MVertex)
            {
                center += _mOwner.Vertexs[v].MPoint;
            }
            return center / MVertex.Count;
        }

        public Vector3d CalculateNormal()
        {
            Normal = FindNormal(Points);
            return Normal;
        }

        /// <summary>
        /// Reverses the loop, so the normal turns over. The closing edge stays last.
        /// </summary>
        public void ReverseFaceVertexNormal()
        {
            MVertex.Reverse();
            if (MEdges.Count > 1)
            {
                MEdges.Reverse(0, MEdges.Count - 1);
            }
            Normal = -Normal;
        }

        /// <summary>
        /// Newell's normal of a loop of points, unitized. For (0,0,0), (1,0,0), (1,1,0) it is +Z.
        /// </summary>
        public static Vector3d FindNormal(List<Point3d> points)
        {
            Vector3d normal = new Vector3d();
            for (int i = 0; i < points.Count; i++)
            {
                Point3d a = points[i];
                Point3d b = points[(i + 1) % points.Count];
                normal += new Vector3d((a.Y - b.Y) * (a.Z + b.Z), (a.Z - b.Z) * (a.X + b.X), (a.X - b.X) * (a.Y + b.Y));
            }
            normal.Unitize();
            return normal;
        }

        public List<int> GetEdgeList()
        {
            return new List<int>(MEdges);
        }
    }
}
