/*
 * Edits the mesh topology held in _mVertexs, _mFaces and Edges: it merges coincident vertices,
 * removes vertices while renumbering every index that points at them, makes neighbouring faces
 * agree in winding, builds a welded copy, and splits a ring of faces through the midpoints of
 * their shared edges. Edges.EdgeDirectory, Edges.VertexEdges, _mFaces.EdgeFaces and each face's
 * vertex and edge lists all hold indices into one another, so each method rewrites them together.
 * CollapseEdge and RelinkEdgeFaces do not delete edges themselves; they add the indices of edges
 * no longer used to a list the caller passes in. Winding is compared by where an edge's two end
 * vertices sit in each face's vertex list, with a pair at the first and last positions treated as
 * the wrap-around edge.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino;
using System.Globalization;
using System.Collections;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        //删除顶点，并更新边和面中的顶点索引
        private void RemoveVertices(List<int> DeleteVertexsIndex)
        {
            //由大指标开始删除
            DeleteVertexsIndex.Sort();
            // Removing from the highest index down means each removal only shifts indices above
            // it, so the indices still waiting in the list stay valid; deleting [2, 5] removes 5
            // first, then 2.
            DeleteVertexsIndex.Reverse();
            foreach (int i in DeleteVertexsIndex)
            {
                _mVertexs.RemoveVertexAt(i);
                // The edge lookup is rebuilt for every removed vertex: a key with an end equal to
                // i keeps -1 for that end and is dropped, ends above i move down by one and ends
                // below keep their value, so with i = 3 the key (2, 5) becomes (2, 4).
                Dictionary<EdgeKey, int> newEdgeDirectory = new Dictionary<EdgeKey, int>(new EdgeKey.EqualityComparer());
                foreach (KeyValuePair<EdgeKey, int> viEdge in Edges.EdgeDirectory)
                {
                    int tempi = -1;
                    int tempj = -1;
                    if (viEdge.Key.GetI() > i)
                    {
                        tempi = viEdge.Key.GetI() - 1;
                    }
                    if (viEdge.Key.GetI() < i)
                    {
                        tempi = viEdge.Key.GetI();
                    }

                    if (viEdge.Key.GetJ() > i)
                    {
                        tempj = viEdge.Key.GetJ() - 1;
                    }
                    if (viEdge.Key.GetJ() < i)
                    {
                        tempj = viEdge.Key.GetJ();
                    }

                    if (tempi != -1 && tempj != -1)
                    {
                        bool Rever;
                        newEdgeDirectory.Add(new EdgeKey(tempi, tempj, out Rever), viEdge.Value);
                    }
                }
                Edges.EdgeDirectory = newEdgeDirectory;

                //以下即更新_MEdges
                Dictionary<int, List<int>> tDic = new Dictionary<int, List<int>>();
                // The per-vertex edge lists are renumbered the same way: the entry for i is
                // dropped and higher keys move down by one, while the lists themselves keep their
                // contents.
                foreach (KeyValuePair<int, List<int>> k in Edges.VertexEdges)
                {
                    int tempk = -1;
                    if (k.Key > i)
                    {
                        tempk = k.Key - 1;
                    }
                    if (k.Key < i)
                    {
                        tempk = k.Key;
                    }
                    if (tempk != -1)
                    {
                        tDic.Add(tempk, k.Value);
                    }
                }
                Edges.VertexEdges = tDic;

                //以下即是更新_MFaces
                for (int j = 0; j < _mFaces.Count; j++)
                {
                    // Each face's vertex list is rebuilt without i and with higher indices shifted
                    // down, so the face [1, 3, 6] with i = 3 becomes [1, 5].
                    List<int> tList = new List<int>();
                    foreach (int k in _mFaces[j].Vertices)
                    {
                        if (k > i)
                        {
                            tList.Add(k - 1);
                        }
                        if (k < i)
                        {
                            tList.Add(k);
                        }
                    }
                    _mFaces[j].MVertex = tList;
                }

                //更新Edges
                for (int j = 0; j < Edges.Count; j++)
                {
                    // Edge endpoints are shifted in place, and only those above i change.
                    if (Edges[j].I > i)
                    {
                        Edges[j].I = Edges[j].I - 1;
                    }
                    if (Edges[j].J > i)
                    {
                        Edges[j].J = Edges[j].J - 1;
                    }
                }

            }
        }

        //将编号较大的点合并到编号较小的点
        private int CollapseEdge(int i, int j, ref List<int> _DeleteP)
        {
            // Merges the two vertices only when their points are exactly equal, otherwise returns
            // -1. The higher index k is folded into the lower index i and k is returned, so the
            // caller knows which vertex has been emptied; with i = 7 and j = 4, k becomes 7 and i
            // becomes 4.
            int k;
            if (_mVertexs[i].MPoint != _mVertexs[j].MPoint)
            {
                return -1;
            }
            if (i > j)
            {
                k = i;
                i = j;
            }
            else
            {
                k = j;
            }
            // A copy is iterated because Edges.VertexEdges[k] is cleared further down inside the
            // loop.
            List<int> tempList = new List<int>(Edges.VertexEdges[k]);
            foreach (int iEdge in tempList)
            {
                int[] tempEdge = Edges.GetEdgeVertices(iEdge);
                int delVertex = i;
                // retVertex is the far end of the edge from k; the edge from i to that same vertex
                // is then looked up.
                int retVertex = tempEdge[0] == k ? tempEdge[1] : tempEdge[0];

                EdgeKey key = new EdgeKey(delVertex, retVertex, out bool Rever);

                // If i is already joined to that vertex, the edge at k duplicates it: its faces
                // are moved onto the existing edge by RelinkEdgeFaces and no new edge is made.
                if (Edges.EdgeDirectory.ContainsKey(key))
                {
                    int EdgetoBedelete = Edges.EdgeDirectory[key];
                    RelinkEdgeFaces(i, k, iEdge, EdgetoBedelete, ref _DeleteP);
                    continue;
                }

                // Otherwise a new edge from i to the far vertex replaces the old one, and the old
                // edge index is queued in _DeleteP, at most once.
                int edgeIndex = Edges.AddEdge(delVertex, retVertex);

                if (!_DeleteP.Contains(iEdge))
                {
                    _DeleteP.Add(iEdge);
                }

                // k is removed from the neighbour list of every vertex it was connected to, and
                // its own list is emptied.
                List<int> delVertices = _mVertexs.ConnectedVertexs[k];
                foreach (int iV in delVertices)
                {
                    _mVertexs.ConnectedVertexs[iV].Remove(k);
                }
                _mVertexs.ConnectedVertexs[k].Clear();

                // Each face on the old edge moves from k to i in the vertex-face lists, gets i in
                // place of k in its vertex list and the new edge in place of the old one in its
                // edge list, and is registered under the new edge in EdgeFaces.
                List<int> delFaces = _mFaces.GetEdgeFaces(iEdge);
                foreach (int iFace in delFaces)
                {
                    _mVertexs.VertexFaces[k].Remove(iFace);
                    if (!_mVertexs.VertexFaces[i].Contains(iFace))
                    {
                        _mVertexs.VertexFaces[i].Add(iFace);
                    }

                    Edges.VertexEdges[k].Clear();
                    if (!Edges.VertexEdges[i].Contains(edgeIndex))
                    {
                        Edges.VertexEdges[i].Add(edgeIndex);
                    }

                    int index = _mFaces[iFace].MVertex.FindIndex(n => n == k);
                    if (index != -1)
                    {
                        _mFaces[iFace].MVertex[index] = i;
                        _mFaces.EdgeFaces[iEdge].Remove(iFace);
                    }

                    index = _mFaces[iFace].MEdges.FindIndex(n => n == iEdge);
                    if (index != -1)
                    {
                        _mFaces.EdgeFaces[iEdge].Remove(iFace);

                        _mFaces[iFace].MEdges[index] = edgeIndex;
                        if (!_mFaces.EdgeFaces.ContainsKey(edgeIndex))
                        {
                            _mFaces.EdgeFaces.Add(edgeIndex, new List<int> { iFace });
                        }
                        else if (!_mFaces.EdgeFaces[edgeIndex].Contains(iFace))
                        {
                            _mFaces.EdgeFaces[edgeIndex].Add(iFace);
                        }
                    }
                }
            }

            return k;
        }

        /// <summary>
        /// Moves every face on edge EdgetoBedelete onto edge EdgetobePressed, which already joins
        /// icommVertex to the same far vertex, and queues EdgetoBedelete for deletion. If both
        /// edges are already queued, nothing is changed.
        /// </summary>
        private void RelinkEdgeFaces(int icommVertex, int iTodelVertex, int EdgetoBedelete, int EdgetobePressed, ref List<int> _DeleteP)
        {
            if (_DeleteP == null)
            {
                throw new ArgumentNullException("_DeleteP");
            }

            if (_DeleteP.Contains(EdgetoBedelete))
            {
                //这个会删除
                if (_DeleteP.Contains(EdgetobePressed))
                {
                    return;
                }
            }
            else
            {
                if (!_DeleteP.Contains(EdgetoBedelete))
                {
                    _DeleteP.Add(EdgetoBedelete);
                }
            }

            //关于边界面的处理，需要将mVertexList中的被删除的顶点替换,同时替换edgeindex
            List<int> tempfaces = _mFaces.EdgeFaces[EdgetobePressed];
            // tempfaces is the live face list of the kept edge, so adding to it updates EdgeFaces
            // directly; the other edge's list is iterated through a copy because faces are removed
            // from it inside the loop.
            foreach (int i in new List<int>(_mFaces.EdgeFaces[EdgetoBedelete]))
            {
                if (!tempfaces.Contains(i))
                {
                    tempfaces.Add(i);
                }

                bool b = _mFaces.EdgeFaces[EdgetoBedelete].Remove(i);

                // Where they occur, the face then gets icommVertex in place of iTodelVertex and
                // the kept edge in place of the removed one.
                int index = _mFaces[i].MVertex.FindIndex(iT => iT == iTodelVertex);
                if (index != -1)
                {
                    _mFaces[i].MVertex[index] = icommVertex;
                }

                index = _mFaces[i].MEdges.FindIndex(iT => iT == EdgetoBedelete);
                if (index != -1)
                {
                    _mFaces[i].MEdges[index] = EdgetobePressed;
                }
            }
        }

        //当边界边删除后作为中间边时那么不应该存在|存在就套管了
        private void SimplifyEdge(int EdgeIndex)
        {
            // A face list of one means a boundary edge and nothing is done; otherwise only the
            // first two faces on the edge are compared.
            if (EdgeIndex < 0 || EdgeIndex >= Edges.Count)
            {
                throw new Exception("Topology.Trim.JudgeNullFace-EdgeIndexError");
            }
            List<int> Faceindex = _mFaces.GetEdgeFaces(EdgeIndex);
            if (Faceindex.Count == 1)
            {
                return;
            }

            int tempi = Edges[EdgeIndex].I;
            int tempj = Edges[EdgeIndex].J;

            //找Face0中的这条边的顺时针和逆时针方向的顶点
            int Facei = _mFaces[Faceindex[0]].Vertices.FindIndex(v => v == tempi);
            int Facej = _mFaces[Faceindex[0]].Vertices.FindIndex(v => v == tempj);

            //两个Face中的编号相同的点
            int Fi = _mFaces[Faceindex[1]].Vertices.FindIndex(v => v == tempi);
            int Fj = _mFaces[Faceindex[1]].Vertices.FindIndex(v => v == tempj);

            // B1 and B2 are true when the edge is a face's wrap-around pair, one end at position 0
            // and the other at the last position, and then nothing is flipped. With face 0 as [1,
            // 2, 3] and face 1 as [1, 2, 5], edge (1, 2) sits at positions 0 < 1 in both, so face
            // 1 is flipped.
            bool B1 = (Facei == 0 && Facej == _mFaces[Faceindex[0]].Vertices.Count - 1) || (Facej == 0 && Facei == _mFaces[Faceindex[0]].Vertices.Count - 1);
            bool B2 = (Fi == 0 && Fj == _mFaces[Faceindex[1]].Vertices.Count - 1) || (Fj == 0 && Fi == _mFaces[Faceindex[1]].Vertices.Count - 1);

            // The same position order in both faces, with neither wrapping, means both faces run
            // the edge the same way; the second face is then passed to FlipFaces.
            if (Facei > Facej && Fi > Fj && !B1 && !B2)
            {
                FlipFaces(new List<int> { Faceindex[1] });
                return;
            }
            if (Facei < Facej && Fi < Fj && !B1 && !B2)
            {
                FlipFaces(new List<int> { Faceindex[1] });
                //立即返回，必须保证两个重合的面只有一个
                return;
            }
        }

        //FaceIndex1是被删除的面片其中包含它的边索引，连接的时候要考虑边的方向
        //如果超过两个面片，这个函数需要外部执行
        public void DissolveEdge(List<int> FaceIndex1, int EdgeIndex)
        {
            // Makes the two faces on EdgeIndex run it in opposite directions by flipping the faces
            // listed in FaceIndex1, which need not be either of those two faces; an edge with any
            // other number of faces is left alone.
            if (EdgeIndex < 0 || EdgeIndex > Edges.Count)
            {
                throw new Exception("Topology.Trim.JoinClosingFaces-EdgeIndexError");
            }

            List<int> AdjoinFaces = _mFaces.GetEdgeFaces(EdgeIndex);
            if (AdjoinFaces.Count != 2)
            {
                return;
            }

            bool b1 = false;
            bool b2 = false;

            int tempiF0 = _mFaces[AdjoinFaces[0]].Vertices.FindIndex(iT => iT == Edges[EdgeIndex].I);
            int tempjF0 = _mFaces[AdjoinFaces[0]].Vertices.FindIndex(iT => iT == Edges[EdgeIndex].J);

            //就是收尾相连的情况
            if (((tempiF0 == 0) && (tempjF0 == (_mFaces[AdjoinFaces[0]].Vertices.Count - 1))) || ((tempjF0 == 0) && (tempiF0 == (_mFaces[AdjoinFaces[0]].Vertices.Count - 1))))
            {
                b1 = true;
            }

            int tempiF1 = _mFaces[AdjoinFaces[1]].Vertices.FindIndex(iT => iT == Edges[EdgeIndex].I);
            int tempjF1 = _mFaces[AdjoinFaces[1]].Vertices.FindIndex(iT => iT == Edges[EdgeIndex].J);

            if (((tempiF1 == 0) && (tempjF1 == (_mFaces[AdjoinFaces[1]].Vertices.Count - 1))) || ((tempjF1 == 0) && (tempiF1 == (_mFaces[AdjoinFaces[1]].Vertices.Count - 1))))
            {
                b2 = true;
            }

            // Both faces run the edge the same way when the position order matches and both or
            // neither wrap, or when the order differs and exactly one wraps, since a wrap-around
            // pair is walked from the last position to the first. Face 0 [a, b, c] has a, b at 0 <
            // 1; face 1 [b, x, a] has a at 2 and b at 0, so the order differs but it wraps, both
            // walk a to b, and FaceIndex1 is flipped.
            if ((tempiF0 < tempjF0) && (tempiF1 < tempjF1) || (tempiF0 > tempjF0) && (tempiF1 > tempjF1))
            {
                if ((!b1 && !b2) || (b1 && b2))
                {
                    // A copy of FaceIndex1 is passed, so FlipFaces never works on the caller's
                    // list object.
                    FlipFaces(new List<int>(FaceIndex1));
                }
            }
            else
            {
                if (b1 && !b2 || (b2 && !b1))
                {
                    FlipFaces(new List<int>(FaceIndex1));
                }
            }
        }

        public void ReorientFaces()
        {
            // Starts one walk from a face picked by a fixed-seed Random, so for a given face count
            // the same face is picked each run; with one face, Next(0, 0) returns 0. Only faces
            // reachable from the start face through shared edges are visited.
            if (_mFaces == null || _mFaces.Count < 1)
            {
                return;
            }

            // visitedFaces marks faces already visited; flippedFaces marks faces already flipped, so
            // no face is reversed twice.
            BitArray visitedFaces = new BitArray(_mFaces.Count, false);
            BitArray flippedFaces = new BitArray(_mFaces.Count, false);

            Random rem = new Random(4565486);
            int i = rem.Next(0, _mFaces.Count - 1);
            PropagateOrientation(visitedFaces, flippedFaces, i);
        }

        /// <summary>
        /// Walks faces depth first without recursion: the stack holds the face being left, its
        /// endpoint pairs, its edge indices and the edge position to resume at. Each neighbour
        /// across a two-sided edge is flipped if needed so it runs that edge opposite to the
        /// current face, then entered; a face marked visited is never entered again.
        /// </summary>
        private void PropagateOrientation(BitArray visitedFaces, BitArray flippedFaces, int current)
        {
            if (visitedFaces[current])
            {
                return;
            }

            visitedFaces[current] = true;

            int vertexCount = (_mFaces[current].Vertices).Count;
            int[] EdgeIndex;
            int[] verIndex = BuildFaceEdges(current, vertexCount, out EdgeIndex);
            Stack<Tuple<int, int[], int[], int>> pending = new Stack<Tuple<int, int[], int[], int>>();
            for (int i = 0; ; i++)
            {
                if (i >= EdgeIndex.Length)
                {
                    if (pending.Count == 0)
                    {
                        return;
                    }
                    Tuple<int, int[], int[], int> frame = pending.Pop();
                    current = frame.Item1;
                    verIndex = frame.Item2;
                    EdgeIndex = frame.Item3;
                    // Minus one because the loop's i++ brings i back to the saved resume position.
                    i = frame.Item4 - 1;
                    continue;
                }

                // An edge with one face is a boundary edge, and when no face other than the
                // current one is listed there is no neighbour either.
                List<int> tempFaceIndex = Faces.EdgeFaces[EdgeIndex[i]];
                if (tempFaceIndex.Count == 1)
                {
                    continue;
                }

                int index = tempFaceIndex.FindIndex(n => n != current);
                if (index == -1)
                {
                    continue;
                }

                int neighbourFace = tempFaceIndex[index];

                if (visitedFaces[neighbourFace])
                {
                    continue;
                }

                // The current face walks edge i from verIndex[2i] to verIndex[2i+1]; these are
                // that pair's positions in the neighbour's vertex list.
                int currentIndex0 = _mFaces[neighbourFace].Vertices.FindIndex(n => n == verIndex[i * 2]);
                int currentIndex1 = _mFaces[neighbourFace].Vertices.FindIndex(n => n == verIndex[i * 2 + 1]);
                int PF_Vertex_Width = (_mFaces[neighbourFace]).Vertices.Count - 1;

                // B1 marks the current face's closing edge, last vertex back to first; B2 marks a
                // pair at the neighbour's first and last positions.
                bool B1 = (i == EdgeIndex.Length - 1);
                bool B2 = ((currentIndex0 == 0 && currentIndex1 == PF_Vertex_Width) || (currentIndex0 == PF_Vertex_Width && currentIndex1 == 0));

                // Across the four branches the neighbour is flipped when currentIndex1 >
                // currentIndex0 without B2, or currentIndex1 < currentIndex0 with B2. With current
                // [0, 1, 2] and edge 0 from 0 to 1, neighbour [1, 0, 3] gives positions 1 and 0
                // and stays; neighbour [0, 1, 3] gives 0 and 1 and is flipped.
                if (B1 ^ B2)
                {
                    if (B1 && currentIndex1 > currentIndex0)
                    {
                        FlipFaceOnce(flippedFaces, neighbourFace);
                    }

                    if (B2 && currentIndex1 < currentIndex0)
                    {
                        FlipFaceOnce(flippedFaces, neighbourFace);
                    }
                }
                else
                {
                    if (B1)
                    {
                        if (currentIndex1 < currentIndex0)
                        {
                            FlipFaceOnce(flippedFaces, neighbourFace);
                        }
                    }
                    else
                    {
                        if (currentIndex1 > currentIndex0)
                        {
                            FlipFaceOnce(flippedFaces, neighbourFace);
                        }
                    }
                }

                // The neighbour is visited after any flip, so BuildFaceEdges for the neighbour reads
                // its vertex order as it stands after the flip.
                pending.Push(Tuple.Create(current, verIndex, EdgeIndex, i + 1));
                // The neighbour becomes the current face and its scan starts at edge 0 once i++
                // runs; marking it visited here stops any other path from entering it.
                current = neighbourFace;
                visitedFaces[current] = true;
                verIndex = BuildFaceEdges(current, _mFaces[current].Vertices.Count, out EdgeIndex);
                i = -1;
            }
        }

        /// <summary>
        /// Reverses a face at most once per ReorientFaces run; later requests for the same face are
        /// ignored.
        /// </summary>
        private void FlipFaceOnce(BitArray flippedFaces, int iFace)
        {
            if (!flippedFaces[iFace])
            {
                _mFaces[iFace].ReverseFaceVertexNormal();
                flippedFaces[iFace] = true;
            }
        }

        /// <summary>
        /// Lists the face's edges in winding order: pair i is vertex i and the next one, with the
        /// last pair closing back to vertex 0. For the face [4, 7, 9], verIndex is [4, 7, 7, 9, 9,
        /// 4] and EdgeIndex holds the edge of each pair.
        /// </summary>
        private int[] BuildFaceEdges(int current, int vertexCount, out int[] EdgeIndex)
        {
            int[] verIndex = new int[vertexCount * 2];
            EdgeIndex = new int[vertexCount];
            for (int i = 0; i < vertexCount; i++)
            {
                verIndex[i * 2] = _mFaces[current].Vertices[i];
                verIndex[i * 2 + 1] = i == vertexCount - 1 ? _mFaces[current].Vertices[0] : _mFaces[current].Vertices[i + 1];
                EdgeIndex[i] = Edges.FindEdgeIndex(verIndex[i * 2], verIndex[i * 2 + 1]);
            }
            return verIndex;
        }

        //复制出一张”一样“的曲面
        internal AlsatiaSurface WeldCopy()
        {
            // Builds a new surface where vertices at exactly equal points share one vertex; each
            // old index maps to the new index of its point, numbered in order of first appearance.
            try
            {
                Dictionary<Point3d, int> tempPointDictionary = new Dictionary<Point3d, int>();
                Dictionary<int, int> tempPointCorrelation = new Dictionary<int, int>();
                List<Point3d> tempListP = new List<Point3d>();
                int tempcount = 0;
                for (int i = 0; i < Vertices.Count; i++)
                {
                    Point3d p = _mVertexs[i].MPoint;
                    if (tempPointDictionary.ContainsKey(p))
                    {
                        tempPointCorrelation.Add(i, tempPointDictionary[p]);
                    }
                    else
                    {
                        tempPointCorrelation.Add(i, tempcount);
                        tempPointDictionary.Add(p, tempcount);
                        tempListP.Add(p);
                        tempcount++;
                    }
                }

                AlsatiaSurface tempMActiveSurFace = new AlsatiaSurface();
                tempMActiveSurFace._mVertexs.AddPoints(tempListP);

                // Face vertex lists are remapped and repeated vertices dropped, keeping the first;
                // a face left with fewer than three distinct vertices is skipped. With old
                // vertices 0 and 3 at one point, face [0, 1, 3] becomes [0, 1] and is left out.
                for (int i = 0; i < this.Faces.Count; i++)
                {
                    List<int> tempList = new List<int>();
                    foreach (int iV in this.Faces[i].Vertices)
                    {
                        if (!tempList.Contains(tempPointCorrelation[iV]))
                        {
                            tempList.Add(tempPointCorrelation[iV]);
                        }
                    }

                    if (tempList.Count > 2)
                    {
                        int tempFaceIndex = tempMActiveSurFace.Faces.AddFace(tempList);
                    }
                }

                // null is returned when no face survives the welding.
                return tempMActiveSurFace.Faces.Count != 0 ? tempMActiveSurFace : null;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception carrying only the message text behind
                // a fixed prefix.
                throw new Exception("topology.CopyActiveSurface:" + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        //根据给出的的的连线块，将这条搓边分为两条边，并重新化简链接关系
        internal void RebuildEdgeLinks(List<int> _mNewLine)
        {
            // First pass over the given faces: each edge shared by exactly two faces of the set
            // gets one new vertex at its midpoint, recorded in tempDictionary; tcol keeps an edge
            // from being handled a second time when it is reached from its other face.
            Dictionary<int, int> tempDictionary = new Dictionary<int, int>();
            List<int> tcol = new List<int>();
            foreach (int iFacen in _mNewLine)
            {
                List<int> tedge = _mFaces[iFacen].GetEdgeList();
                for (int a = 0; a < tedge.Count; a++)
                {
                    List<int> F = new List<int>(_mFaces.EdgeFaces[tedge[a]]);
                    F.RemoveAll(iF => !_mNewLine.Contains(iF));

                    if (F.Count == 2)
                    {
                        if (!tcol.Contains(tedge[a]))
                        {
                            tcol.Add(tedge[a]);
                            tempDictionary.Add(tedge[a], Vertices.AddPoint(this.Edges.GetEdgeMidpoint(tedge[a]), false, 0d));
                        }
                    }
                }
            }

            // Second pass: every face in the set must have exactly two such edges, that is two
            // neighbours inside the set, or an exception is thrown.
            foreach (int i in _mNewLine)
            {
                List<int> tempedge = _mFaces[i].GetEdgeList();
                tempedge.RemoveAll(iE => !tcol.Contains(iE));
                if (tempedge.Count != 2)
                {
                    throw new Exception("LineSplitFace-f0,f1.count#2");
                }

                // SplitFaceAlongEdges gets the face, the midpoint vertices of both edges, an empty
                // list, a copy of the face's vertices and the endpoints of both edges.
                int[] edge0 = Edges.GetEdgeVertices(tempedge[0]);
                int e0_edge0_comVer = tempDictionary[tempedge[0]];
                int[] edge1 = Edges.GetEdgeVertices(tempedge[1]);
                int e1_edge1_comVer = tempDictionary[tempedge[1]];

                List<int> faceVertexs0 = new List<int>();
                List<int> faceVertexs1 = new List<int>(_mFaces[i].Vertices);

                SplitFaceAlongEdges(i, e0_edge0_comVer, e1_edge1_comVer, ref faceVertexs0, ref faceVertexs1, edge0, edge1);
            }

            // The original faces of the set are removed only after every face has been passed to
            // SplitFaceAlongEdges.
            RemoveFaces(_mNewLine);
        }
    }
}
