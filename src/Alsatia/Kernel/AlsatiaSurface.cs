/*
 * Builds a polygon surface from nothing, a Rhino mesh, an ordered point list or a Brep, using one
 * vertex set, one edge set and one face set. Each constructor creates the vertex set first, then
 * the edge set over it, then the face set over both, and assigns the crease edge list that the
 * Edges constructor leaves unset. Mesh and Brep input both end in FromMesh, which copies every
 * vertex and then adds each quad or triangle as a face by vertex index. DeepCopy clones the whole
 * object graph through serialization, and RebuildFrom moves vertices, faces and crease edges into
 * the BaseGeometry surface type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Alsatia.Kernel;
using Alsatia.Kernel.Geometry.BaseGeometry;
namespace Alsatia.Kernel
{
    [Serializable]
    class AlsatiaSurface:IDisposable
    {
        private Vertexs m_Vertexs;
        private Faces m_Faces;
        private Edges m_Edges;
        private Guid m_Id;
        public AlsatiaSurface()
        {
            // The order Vertexs, Edges, Faces is required because each later constructor takes the
            // earlier collections; Edges keeps this same vertex set and writes its adjacency data
            // into it.
            m_Vertexs = new Vertexs();
            m_Edges = new Edges(ref m_Vertexs);
            m_Faces = new Faces(ref m_Vertexs,ref m_Edges);
            // The Edges constructor leaves CreaseEdges null, and Edges.Dispose and
            // GetNonCreaseEdges call into it, so every constructor assigns an empty list.
            m_Edges.CreaseEdges = new List<int>();
            m_Id = Guid.NewGuid();
        }
        //
        public AlsatiaSurface(Mesh mesh_)
        {
            // Both calls change the caller's mesh in place: identical vertices are merged first,
            // then triangle pairs are joined into quads within a 15 degree angle tolerance and a
            // diagonal ratio of 1.0.
            bool d = mesh_.Vertices.CombineIdentical(true, true);
            bool dd = mesh_.Faces.ConvertTrianglesToQuads(Rhino.RhinoMath.ToRadians(15), 1.0);
            m_Vertexs = new Vertexs();
            m_Edges = new Edges(ref m_Vertexs);
            m_Faces = new Faces(ref m_Vertexs,ref m_Edges);
            m_Edges.CreaseEdges = new List<int>();
            m_Id = Guid.NewGuid();
            FromMesh(mesh_);
        }

        public AlsatiaSurface(List<Point3d> points)
        {
            m_Vertexs = new Vertexs();
            m_Edges = new Edges(ref m_Vertexs);
            m_Faces = new Faces(ref m_Vertexs, ref m_Edges);
            m_Id = Guid.NewGuid();
            m_Edges.CreaseEdges = new List<int>();
            m_Vertexs.AddPoints(points);
            // Face indices 0 to Count-1 follow the points in the order given, so three points
            // yield the single face [0, 1, 2].
            List<int> list=new List<int>();
            for (int i = 0; i < points.Count;i++ )
            {
                list.Add(i);
            }
            int f = m_Faces.AddFace(list);
        }

        public AlsatiaSurface(Brep brep_,Int32 uivision_=1,Int32 vivision_=1)
        {
            m_Vertexs = new Vertexs();
            m_Edges = new Edges(ref m_Vertexs);
            m_Faces = new Faces(ref m_Vertexs, ref m_Edges);
            m_Edges.CreaseEdges = new List<int>();
            m_Id = Guid.NewGuid();
            // Merging coplanar faces with tolerance 0.5 changes the caller's Brep; the meshes made
            // from it are then appended into one mesh and their shared vertices merged before
            // conversion.
            bool isMerged=brep_.MergeCoplanarFaces(0.5);//合并共面的面
            
            Mesh[] meshs=Mesh.CreateFromBrep(brep_);
            Mesh mesh = new Mesh();
            foreach(var meshT in meshs)
            {
                mesh.Append(meshT);
            }
            bool isCombin= mesh.Vertices.CombineIdentical(true, true);
            bool iscompact=mesh.Compact();
            FromMesh(mesh);
        }
        public Edges Edges { get { return m_Edges; } }
        public Vertexs Vertices { get { return m_Vertexs; } set { m_Vertexs = value; } }
        public Faces Faces { get { return m_Faces; } }
        public Guid Id { get { return m_Id; } }
        private void FromMesh(Mesh mesh_)
        {
            // Vertices go in before faces because face lists hold mesh vertex indices, which match
            // positions in m_Vertexs only when it starts empty, as it does in both constructors
            // that call this.
            m_Vertexs.AddPoints(mesh_.Vertices.ToPoint3dArray().ToList());
            foreach (var f in mesh_.Faces)
            {
                if (f.IsQuad)
                {
                    //注意：此处添加的面，其顶点顺序必需按照 逆时针
                    List<int> lis = new List<int>();
                    lis.Add(f.A); lis.Add(f.B); lis.Add(f.C); lis.Add(f.D);
                    int aaa = m_Faces.AddFace(lis);
                }
                else
                {
                    List<int> lis = new List<int>();
                    lis.Add(f.A); lis.Add(f.B); lis.Add(f.C);
                    m_Faces.AddFace(lis);
                }
            }
        }
        /// <summary>
        /// Only drops the references; it does not call Dispose on the edge collection, so the
        /// vertex data is not cleared here.
        /// </summary>
        public void Dispose()
        {
            m_Vertexs = null;
            m_Faces = null;
            m_Edges = null;
        }

        /// <summary>
        /// 对曲面进行变换：按照给定矩阵对所有顶点做变换
        /// </summary>
        /// <param name="transform">变换矩阵</param>
        internal void TransformVertices(Transform transform)
        {
            for (int i = 0; i < m_Vertexs.Count; i++)
            {
                 m_Vertexs[i].MPoint.Transform(transform);
            }
        }
        public AlsatiaSurface DeepCopy()
        {
            try
            {
                //序列化
                IFormatter f = new BinaryFormatter();
                // The formatter serializes the whole object graph, so the copy gets its own
                // vertices, edges and faces, with the copied edge set referring to the copied
                // vertex set; only the Id is then replaced so the copy is distinguishable.
                Stream s = new MemoryStream();
                f.Serialize(s, this);//序列化
                s.Seek(0, SeekOrigin.Begin);
                //反序列化
                AlsatiaSurface fuzhi = (AlsatiaSurface)f.Deserialize(s);
                fuzhi.m_Id = Guid.NewGuid();       //id更改
                return fuzhi;
            }
            catch (Exception exc_)
            {
                // Any failure is rethrown as a plain Exception carrying only the message text.
                throw new Exception("添加曲面列表项时出现错误:" + exc_.Message);
            }
        }

        /// <summary>
        /// 从ClayooSurface复制数据到Clayoo.Kernel.Geometry.BaseGeometry.AlsatiaSurface
        /// </summary>
        /// <param name="AlsatiaSurface"></param>
        /// <returns></returns>
        public static Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface RebuildFrom(AlsatiaSurface AlsatiaSurface)
        {
            if (AlsatiaSurface == null)
            {
                throw new ArgumentNullException("bad kernel model given to assemble....");
            }

            List<Rhino.Geometry.Point3d> vertices = AlsatiaSurface.Vertices.GetPoints();

            Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface twd_model = new Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface();

            foreach (Rhino.Geometry.Point3d point in vertices)
            {
                twd_model.Vertices.AddPoint(point, false, 0.0);
            }

            for (int i = 0; i < AlsatiaSurface.Faces.Count; i++)
            {
                List<int> face = AlsatiaSurface.Faces[i].Vertices;
                twd_model.Faces.AddFace(face);
            }

            // Crease edges are carried over by their vertex pair and looked up again in the new
            // model's EdgeDirectory, since edge indices there come from its own AddFace calls; a
            // pair it lacks makes the indexer throw KeyNotFoundException.
            foreach (int index in AlsatiaSurface.Edges.CreaseEdges)
            {
                int[] current_edge = AlsatiaSurface.Edges.GetEdgeVertices(index);

                bool ok;

                EdgeKey key = new EdgeKey(current_edge[0], current_edge[1], out ok);

                if (ok)
                {
                    twd_model.Edges.CreaseEdges.Add(twd_model.Edges.EdgeDirectory[key]);
                }
            }

            return twd_model;
        }
    }
}
