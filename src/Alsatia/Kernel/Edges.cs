/*
 * Stores the edges of a mesh and keeps three lookups in step with the edge list: edgeDirectory
 * maps a vertex pair key to an edge index, vertexEdges maps a vertex index to the edges touching
 * it, and the shared vertex set's ConnectedVertexs records neighbouring vertices. AddEdge
 * deduplicates edges by key and updates all three, the removal methods delete from the list and
 * renumber the stored edge indices that follow, and OnVertexRemoved shifts vertex indices after a
 * vertex is deleted. Crease edges are a separate list of edge indices that the owner must assign
 * before Dispose or GetNonCreaseEdges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using edgeKey = Alsatia.Kernel.EdgeKey;
namespace Alsatia.Kernel
{
    /// <summary>
    /// 网格边集合类型
    /// </summary>
    [Serializable]
    public class Edges : IDisposable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Edges(ref Vertexs Vertexs_)
        {
            m_Edges = new List<Edge>();
            // The key comparer decides when two vertex pairs name the same edge; every rebuilt
            // directory below passes the same comparer.
            edgeDirectory = new Dictionary<edgeKey, Int32>(new edgeKey.EqualityComparer());  //设置比较
            vertexEdges = new Dictionary<Int32, List<Int32>>();
            // The vertex collection is shared with the owning surface. AddEdge updates its
            // ConnectedVertexs, and Dispose disposes it.
            m_Vertexs = Vertexs_; //网格
        }
        /// <summary>
        /// 折叠边 索引表
        /// </summary>
        public List<int> CreaseEdges
        {
            get
            {
                return m_CreaseEdges;
            }

            set
            {
                m_CreaseEdges = value;
            }
        }
        /// <summary>
        /// 计算网格总边数
        /// </summary>
        public Int32 Count
        {
            get { return m_Edges.Count; }
        }
        /// <summary>
        /// 索引访问
        /// </summary>
        /// <param name="edgeIndex">边索引</param>
        /// <returns></returns>
        public Edge this[int edgeIndex]
        {
            get
            {
                return m_Edges[edgeIndex];
            }

            set
            {
                m_Edges[edgeIndex] = value;
            }
        }
        /// <summary>
        /// 释放外部创建对象
        /// </summary>
        public void Dispose()
        {
            m_Edges.Clear();
            edgeDirectory.Clear();
            vertexEdges.Clear();
            m_Vertexs.Dispose();
            // Clear on m_CreaseEdges throws NullReferenceException if CreaseEdges was never
            // assigned.
            m_CreaseEdges.Clear();
        }
        /// <summary>
        /// 新增边，若边已经存在,则不产生新的边：边，共享顶点数据
        /// </summary>
        /// <param name="startVertex">边起始顶点</param>
        /// <param name="endVertex">边终结顶点</param>
        /// <returns>边索引</returns>
        public int AddEdge(int startVertex, int endVertex)
        {
            bool ok;
            // A key the EdgeKey constructor reports as not ok yields -1 and no edge; an already
            // known pair returns its existing index without touching vertexEdges or
            // ConnectedVertexs.
            edgeKey key = new edgeKey(startVertex, endVertex, out ok);//获取边的key
            if (!ok) //如果顶点相同
                return -1;
            if (this.edgeDirectory.ContainsKey(key)) //是否边存在
            {
                return this.edgeDirectory[key];//返回边索引
            }
            //不存在
            this.m_Edges.Add(new Edge(key.MinIndex(), key.MaxIndex())); //新增边
            // The new edge's index is its position in m_Edges, so the fifth edge added gets 4.
            int edgeIndex = this.m_Edges.Count - 1;//边索引
            this.edgeDirectory.Add(key, edgeIndex); //添加边 索引加入词典
            // Each endpoint's list gets the new index; the Contains checks keep a vertex from
            // listing the same edge twice.
            if (!vertexEdges.ContainsKey(startVertex))//如果顶点 为边尾,不为边始：重新建立
                vertexEdges.Add(startVertex, new List<int>(new int[] { edgeIndex }));
            else if (!vertexEdges[startVertex].Contains(edgeIndex)) //如果该顶点已经存在于list中，不处理；否则新增该顶点
                vertexEdges[startVertex].Add(edgeIndex);

            if (!vertexEdges.ContainsKey(endVertex))////如果顶点 为边尾,不为边始：重新建立
                vertexEdges.Add(endVertex, new List<int>(new int[] { edgeIndex }));
            else if (!vertexEdges[endVertex].Contains(edgeIndex))//如果该顶点已经存在于list中，不处理；否则新增该顶点
                vertexEdges[endVertex].Add(edgeIndex);

            //共享顶点数据：连接顶点信息
            if (m_Vertexs.ConnectedVertexs.ContainsKey(startVertex))//如果存在:添加邻接点
            {
                if (!m_Vertexs.ConnectedVertexs[startVertex].Contains(endVertex))
                {
                    m_Vertexs.ConnectedVertexs[startVertex].Add(endVertex);
                }
            }
            else //不存在：新建邻接点list
            {
                m_Vertexs.ConnectedVertexs.Add(startVertex, new List<int>(new int[] { endVertex }));
            }
            if (m_Vertexs.ConnectedVertexs.ContainsKey(endVertex))//终点只要添加相邻点即可，和始点类似
            {
                if (!m_Vertexs.ConnectedVertexs[endVertex].Contains(startVertex))
                {
                    m_Vertexs.ConnectedVertexs[endVertex].Add(startVertex);
                }
            }
            else
            {
                m_Vertexs.ConnectedVertexs.Add(endVertex, new List<int>(new int[] { startVertex }));
            }
            return edgeIndex;
        }
        /// <summary>
        /// 删除边
        /// </summary>
        /// <param name="edgeIndex_">边索引</param>
        /// <returns></returns>
        internal bool RemoveEdge(Int32 edgeIndex_)
        {
            Edge edge = m_Edges[edgeIndex_];
            bool success;
            edgeKey key = new edgeKey(edge.EndVertex, edge.StartVertex,out success);
            bool iscontainedKey = edgeDirectory.ContainsKey(key);
            // Removing the key, the index from both endpoints' vertexEdges lists and each endpoint
            // from the other's ConnectedVertexs undoes what AddEdge recorded; the Remove results
            // are not checked and the method always returns true.
            bool edgeRemoved = edgeDirectory.Remove(key);
            // Both endpoints must have entries in vertexEdges and ConnectedVertexs, which AddEdge
            // always creates. Otherwise the indexer throws KeyNotFoundException.
            bool removeEdge_I = this.vertexEdges[edge.StartVertex].Remove(edgeIndex_);
            bool removeEdge_J = this.vertexEdges[edge.EndVertex].Remove(edgeIndex_);

            bool removeVertex_I=m_Vertexs.ConnectedVertexs[edge.StartVertex].Remove(edge.EndVertex);
            bool removeVertex_J=m_Vertexs.ConnectedVertexs[edge.EndVertex].Remove(edge.StartVertex);

            this.m_Edges.RemoveAt(edgeIndex_);//直接删除即可，后边元素自动向前移动一位
            // RemoveAt shifts later edges down one slot, so every stored index above the removed
            // one is decremented: removing edge 2 of edges 0 to 4 turns stored 3 and 4 into 2 and
            // 3. Edge indices held elsewhere, such as in CreaseEdges, are not changed here.
            Dictionary<edgeKey, int> newEdgeDirectory = new Dictionary<edgeKey, Int32>(new edgeKey.EqualityComparer());
            foreach (KeyValuePair<edgeKey, Int32> pair in edgeDirectory)
            {
                if (pair.Value > edgeIndex_)
                    newEdgeDirectory.Add(pair.Key, pair.Value - 1);
                else
                    newEdgeDirectory.Add(pair.Key, pair.Value);
            }
            // The dictionaries are replaced by new instances, so references taken earlier through
            // EdgeDirectory or VertexEdges do not see the renumbering.
            edgeDirectory = newEdgeDirectory;
            //以为列表删除了一个边。导致项点所属边后面的所有边的索引都减一其顶点所属边的索引都会减1
            Dictionary<Int32, List<Int32>> newVertexEdges = new Dictionary<Int32, List<Int32>>();
            foreach (KeyValuePair<Int32, List<Int32>> Vpair in vertexEdges)
            {
                Int32 startindex = Vpair.Key;
                List<int> endindex = new List<int>();
                foreach (Int32 index in Vpair.Value)
                {
                    if (index > edgeIndex_)
                        endindex.Add(index - 1);
                    else
                        endindex.Add(index);
                }
                newVertexEdges.Add(startindex, endindex);
            }
            vertexEdges = newVertexEdges;
            
            return true;
        }
        /// <summary>
        /// 删除多条线
        /// </summary>
        /// <param name="edgeIndexs_">边索引集合</param>
        public void RemoveEdges(List<Int32> edgeIndexs_)
        {
            // A single index is removed directly, which leaves the caller's list unchanged; with
            // more, the list is consumed from the front and ends empty.
            if (edgeIndexs_.Count == 0)
                return;
            if (edgeIndexs_.Count == 1)
            {
                bool success = RemoveEdge(edgeIndexs_.First());
                return;
            }
            while (edgeIndexs_.Count > 0)
            {
                Int32 tempIndex=edgeIndexs_.First();
                edgeIndexs_.RemoveAt(0);
                RemoveEdge(tempIndex);
                //对边索引集合中的边索引进行调整
                for (int k = 0; k < edgeIndexs_.Count; k++)
                {
                    // Later indices above the one just removed drop by one so they still name the
                    // same edges: [1, 3] removes edge 1, turns 3 into 2, then removes the original
                    // edge 3. A repeated index instead removes whichever edge has moved into that
                    // slot.
                    if (edgeIndexs_[k] > tempIndex) edgeIndexs_[k] -= 1;
                }
            }
        }
        /// <summary>
        /// 删除指定索引的边
        /// </summary>
        /// <param name="vertexId">边索引</param>
        internal void RemoveEdgeAt(Int32 vertexId)
        {
            // vertexId is used as an edge index. Unlike RemoveEdge, this only renumbers indices
            // above it and drops the list entry; the edge's own key, its vertexEdges entries and
            // the ConnectedVertexs links stay in place.
            Dictionary<Int32, List<Int32>> newVertexEdges = new Dictionary<Int32, List<Int32>>();
            foreach (KeyValuePair<Int32, List<Int32>> Vpair in vertexEdges)
            {
                Int32 startindex = Vpair.Key;
                List<Int32> endindex = new List<Int32>();
                foreach (Int32 index in Vpair.Value)
                {
                    if (index > vertexId)
                        endindex.Add(index - 1);
                    else
                        endindex.Add(index);
                }
                newVertexEdges.Add(startindex, endindex);
            }
            vertexEdges = newVertexEdges;
            Dictionary<edgeKey, Int32> newEdgeDirectory = new Dictionary<edgeKey, Int32>(new edgeKey.EqualityComparer());
            foreach (KeyValuePair<edgeKey, Int32> pair in edgeDirectory)
            {
                Int32 endindex = -1;
                if (pair.Value > vertexId)
                {
                    endindex = pair.Value - 1;
                }
                else
                    endindex = pair.Value;

                newEdgeDirectory.Add(pair.Key, endindex);
            }
            edgeDirectory = newEdgeDirectory;

            this.m_Edges.RemoveAt(vertexId);
        }
        /// <summary>
        /// 获取边
        /// </summary>
        /// <param name="edgeIndex_">边索引</param>
        /// <returns>返回边数据</returns>
        public Edge GetEdge(int edgeIndex_)
        {
            return m_Edges[edgeIndex_];
        }
        /// <summary>
        /// 根据顶点获取边
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        public Edge GetEdge(Int32 i, Int32 j)
        {
            bool success=false;
            // An invalid pair yields null, but a valid pair with no stored edge makes the
            // dictionary indexer throw KeyNotFoundException.
            edgeKey key = new edgeKey(i, j, out success);
            if (!success)
                return null;
            return m_Edges[edgeDirectory[key]];
        }
        /// <summary>
        /// 获取边起点终点数组
        /// </summary>
        /// <param name="edgeIndex"></param>
        /// <returns></returns>
        public int[] GetEdgeVertices(int edgeIndex)
        {
            // Returns null for a negative index or one at or past Count rather than throwing.
            if (edgeIndex >= 0)
            {
                if (edgeIndex < this.Count)
                {
                    return new int[2] { this.m_Edges[edgeIndex].StartVertex, this.m_Edges[edgeIndex].EndVertex };
                }
            }
            return null;
 
        }
        /// <summary>
        /// 获取边邻边
        /// </summary>
        /// <param name="edgeIndex"></param>
        /// <returns></returns>
        public List<Int32> GetAdjacentEdges(Int32 edgeIndex)
        {
            List<Int32> neighEdges = new List<Int32>();
            Edge iEdge = this.GetEdge(edgeIndex);
            int startVtx = iEdge.StartVertex;
            int endVtx = iEdge.EndVertex;

            // Scans every directory entry, so cost grows with the total edge count; an edge counts
            // as adjacent when its key's Key1 or Key2 equals either endpoint, and the edge itself
            // and duplicates are skipped.
            foreach (KeyValuePair<edgeKey, Int32> pair in this.edgeDirectory)
            {
                if (pair.Key.Key1 != startVtx && pair.Key.Key2 != startVtx && pair.Key.Key1 != endVtx && pair.Key.Key2 != endVtx)
                {
                    continue;
                }
                if (pair.Value == edgeIndex)
                {
                    continue;
                }
                if (!neighEdges.Contains(pair.Value))
                {
                    neighEdges.Add(pair.Value);
                }
            }
            return neighEdges;
        }
        #region other methods
        /// <summary>
        /// 边起点坐标
        /// </summary>
        public Point3d GetStartPoint(int edgeIndex_)
        {
            return m_Vertexs[m_Edges[edgeIndex_].StartVertex].MPoint;
        }
        internal int FindEdgeIndex(int i, int j)
        {
            bool success=false;

            // Return codes: -1 when the key is not ok, -2 when the pair has no edge, otherwise the
            // edge index.
            edgeKey myedge = new edgeKey(i, j,out success);

            if (!success)
                return -1;

            if (edgeDirectory.ContainsKey(myedge))
                return edgeDirectory[myedge];
            return -2;
        }
        internal Point3d GetEdgeMidpoint(int edgeIndex_)  //计算边的中点
        {
            Point3d ptDes = new Point3d();
            // Averages the two endpoints by summing and halving, so (0,0,0) and (2,4,6) give
            // (1,2,3).
            ptDes = ptDes + new Point3d(m_Vertexs[m_Edges[edgeIndex_].StartVertex].MPoint);
            ptDes = ptDes + new Point3d(m_Vertexs[m_Edges[edgeIndex_].EndVertex].MPoint);
            ptDes = ptDes / 2;
            return ptDes;
        }
        internal bool TryGetPolylines(out List<Polyline> edges)
        {
            edges = null;
            if (m_Edges == null)
            {
                return false;
            }
            // One two-point polyline per edge in edge index order; false is returned only when the
            // edge list is null.
            edges = new List<Polyline>();
            foreach (Edge _edge in m_Edges)
            {
                Edge edge = _edge;
                Polyline poly = new Polyline();
                poly.Add(new Point3d(this.m_Vertexs[edge.StartVertex].MPoint));
                poly.Add(new Point3d(this.m_Vertexs[edge.EndVertex].MPoint));
                edges.Add(poly);
            }
            return true;
        }


        /// <summary>
        /// Renumbers after a vertex is deleted. Edge endpoints at or above VertexId_ drop by one,
        /// so an endpoint equal to the removed vertex ends up naming the vertex below it; such
        /// edges stay in m_Edges, and ConnectedVertexs is not touched here.
        /// </summary>
        internal void OnVertexRemoved(int VertexId_)
        {
            //将所有大于等于索引VertexId_的顶点id减小1
            for(int idx=0;idx<m_Edges.Count;idx++)
            {
                if(m_Edges[idx].StartVertex>=VertexId_)
                {
                    m_Edges[idx].StartVertex = m_Edges[idx].StartVertex-1;
                }
                if(m_Edges[idx].EndVertex>=VertexId_)
                {
                    m_Edges[idx].EndVertex =m_Edges[idx].EndVertex-1;
                }
            }

            // The removed vertex's entry is dropped and higher vertex keys shift down by one; the
            // edge index lists themselves are kept as they are.
            Dictionary<int, List<int>> newVertexEdges = new Dictionary<int, List<int>>();
            foreach(KeyValuePair<int,List<int>> pair in vertexEdges)
            {
                int oldIndex=pair.Key;
                int newIndex=-1;
                if(oldIndex>VertexId_)
                {
                    newIndex=oldIndex-1;
                }
                if(oldIndex<VertexId_)
                {
                    newIndex=oldIndex;
                }
                if(newIndex!=-1)
                {
                    newVertexEdges.Add(newIndex,pair.Value);
                }
            }
            vertexEdges = newVertexEdges;

            Dictionary<edgeKey, Int32> newEdgeDirectory = new Dictionary<edgeKey, Int32>(new edgeKey.EqualityComparer());
            // Keys touching the removed vertex are dropped and the rest rebuilt with shifted
            // indices, so removing vertex 3 turns (2,5) into (2,4) and drops (3,5); edge index
            // values are unchanged.
            foreach (KeyValuePair<edgeKey, Int32> pair in edgeDirectory)
            {
                Int32 index0 = pair.Key.MaxIndex();
                Int32 index1 = pair.Key.MinIndex();
                if (index0 != VertexId_ && index1 != VertexId_)
                {
                    if (index0 >= VertexId_)
                    {
                        index0--;
                    }

                    if (index1 >= VertexId_)
                    {
                        index1--;
                    }
                    bool success;
                    newEdgeDirectory.Add(new edgeKey(index0, index1,out success), pair.Value);
                }
            }
            edgeDirectory = newEdgeDirectory;

        }

        internal IEnumerable<int> GetNonCreaseEdges()
        {
            // Lists every edge index not in CreaseEdges; each check scans that list, and a null
            // CreaseEdges throws.
            List<int> edgIndexList=new List<int>();
            for (int edgeIndex = 0; edgeIndex < this.m_Edges.Count; ++edgeIndex)
            {
                if (!CreaseEdges.Contains(edgeIndex))
                {
                    edgIndexList.Add(edgeIndex);
                }
            }
            return edgIndexList;
        }
        #endregion
        #region variables
        //关于折叠边的索引
        private List<Int32> m_CreaseEdges;
        //边集合
        private List<Edge> m_Edges;
        //边 字典
        public Dictionary<edgeKey, Int32> edgeDirectory;
        //点为始points  边集合索引 ：这是点少，所以取的值多
        public Dictionary<Int32,List<Int32>> vertexEdges;       
        /// <summary>
        /// The public fields and these properties expose the same dictionaries, and assigning
        /// either replaces what every method here reads and renumbers.
        /// </summary>
        public Dictionary<edgeKey, Int32> EdgeDirectory
        {
            get { return edgeDirectory; }
            set { edgeDirectory = value; }
        }
        public Dictionary<Int32, List<Int32>> VertexEdges
        {
            get { return vertexEdges; }
            set { vertexEdges = value; }
        }
        private Vertexs m_Vertexs;
        #endregion

    }
}
