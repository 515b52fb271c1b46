/*
 * Splits the polygon faces of the mesh-like surface held in _mFaces, _mEdges and _mVertexs, and
 * adds helpers for normals, offsetting and planar projection. SplitQuadFace only computes index
 * lists for subdivided quads and shares edge midpoints through a dictionary owned by the caller.
 * CutFaceAtPoint rewrites the topology: it adds replacement faces (and, except in the
 * vertex-to-vertex case, new vertices), then removes the faces it split. It handles vertex–vertex,
 * vertex–edge and edge–edge cuts, hands the two-edge case to SplitFaceAlongEdges, and returns an
 * EdgeBreakInfo that starts at the cut's far end so the next cut can continue from there.
 * ComputeNormal refreshes vertex normals through UpdateVertexNormals, while OffsetVertices uses
 * them as stored.
 */
using Rhino.Geometry;
using SurfaceTools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        /// <summary>
        /// 形体偏移中用于形成中间体的四边形面
        /// </summary>
        /// <param name="face">偏移目标面索引</param>
        /// <param name="pt">偏移向量传入点</param>
        public IEnumerable<List<int>> SplitQuadFace(int face, FaceDirection pt,
            ref Dictionary<int, int> edgePointDic)
        {
            #region 变量声明和参数验证
            // Only faces with exactly four vertices are handled; any other face returns null
            // rather than an empty list. Nothing is added to _mFaces here: the result is only the
            // vertex index lists of the new quads, although midpoint and centre vertices are added
            // at once. edgePointDic maps an edge index to the midpoint vertex already made for it,
            // so neighbouring faces split in turn get one midpoint on their shared edge instead of
            // two. The caller must keep the same dictionary across those calls.
            if (_mFaces[face].Count != 4)
            {
                return null;
            }

            List<List<int>> retFaceList = new List<List<int>>();
            // These are copies of the face's edge and vertex lists; position k in each is used
            // below as the k-th side and the k-th corner.
            List<int> tFaceEdge = new List<int>(_mFaces[face].MEdges);
            List<int> tFaceVertex = new List<int>(_mFaces[face].MVertex);
            #endregion

            switch (pt)
            {
                // Cuts across edges 1 and 3 and gives two quads: corners 0 and 1 with midpoints m1
                // and m3, then m1 with corners 2 and 3 and m3. The two halves share the chord
                // m1–m3.
                case FaceDirection.VertexLeftToBottom:
                    {

                        #region 继续声明变量
                        int[] tEdges = new int[4] { _mEdges[tFaceEdge[1]].I, _mEdges[tFaceEdge[1]].J,
                                                    _mEdges[tFaceEdge[3]].I, _mEdges[tFaceEdge[3]].J};
                        int[] iNewPoint = new int[2];
                        List<int> retFace1;
                        List<int> retFace2;
                        #endregion
                        #region 
                        // If an earlier call already split this edge, its midpoint is reused.
                        // Otherwise the midpoint is created and recorded so later calls reuse it.
                        if (!edgePointDic.ContainsKey(tFaceEdge[1]))
                        {

                            iNewPoint[0] = Vertices.AddPoint(Edges.GetEdgeMidpoint(tFaceEdge[1]), false);
                            edgePointDic.Add(tFaceEdge[1], iNewPoint[0]);
                        }
                        else
                        {
                            iNewPoint[0] = edgePointDic[tFaceEdge[1]];
                        }


                        if (!edgePointDic.ContainsKey(tFaceEdge[3]))
                        {

                            iNewPoint[1] = Vertices.AddPoint(Edges.GetEdgeMidpoint(tFaceEdge[3]), false);
                            edgePointDic.Add(tFaceEdge[3], iNewPoint[1]);
                        }
                        else
                        {
                            iNewPoint[1] = edgePointDic[tFaceEdge[3]];
                        }

                        retFace1 = new List<int>(new int[4] { tFaceVertex[0], tFaceVertex[1], iNewPoint[0], iNewPoint[1] });

                        retFace2 = new List<int>(new int[4] { iNewPoint[0], tFaceVertex[2], tFaceVertex[3], iNewPoint[1] });
                        retFaceList.Add(retFace1);
                        retFaceList.Add(retFace2);
                        #endregion
                        break;
                    }

                // Cuts across edges 0 and 2 instead. The quads are corners 1 and 2 with m2 and m0,
                // then m2 with corners 3 and 0 and m0, and they share the chord m0–m2.
                case FaceDirection.VertexLeftToTop:
                    {

                        #region 继续声明变量
                        int[] tEdges = new int[4] { _mEdges[tFaceEdge[0]].I, _mEdges[tFaceEdge[0]].J,
                                                    _mEdges[tFaceEdge[2]].I, _mEdges[tFaceEdge[2]].J};
                        int[] iNewPoint = new int[2];
                        List<int> retFace1;
                        List<int> retFace2;
                        #endregion
                        #region 
                        if (!edgePointDic.ContainsKey(tFaceEdge[0]))
                        {

                            iNewPoint[0] = Vertices.AddPoint(Edges.GetEdgeMidpoint(tFaceEdge[0]), false);
                            edgePointDic.Add(tFaceEdge[0], iNewPoint[0]);
                        }
                        else
                        {
                            iNewPoint[0] = edgePointDic[tFaceEdge[0]];
                        }


                        if (!edgePointDic.ContainsKey(tFaceEdge[2]))
                        {

                            iNewPoint[1] = Vertices.AddPoint(Edges.GetEdgeMidpoint(tFaceEdge[2]), false);
                            edgePointDic.Add(tFaceEdge[2], iNewPoint[1]);
                        }
                        else
                        {
                            iNewPoint[1] = edgePointDic[tFaceEdge[2]];
                        }

                        retFace1 = new List<int>(new int[4] 
                        { tFaceVertex[1], tFaceVertex[2], iNewPoint[1], iNewPoint[0] });

                        retFace2 = new List<int>(new int[4] 
                        { iNewPoint[1], tFaceVertex[3], tFaceVertex[0], iNewPoint[0] });
                        retFaceList.Add(retFace1);
                        retFaceList.Add(retFace2);
                        #endregion
                        break;
                    }

                // Four-way split: one midpoint per edge plus a new centre vertex, giving four
                // quads that each keep one original corner.
                case FaceDirection.Face:
                    {
                        List<int> edges = _mFaces[face].MEdges;
                        List<int> tNewPoint = new List<int>();
                        #region
                        // tNewPoint ends up parallel to the face's edge list, so tNewPoint[k] is
                        // the midpoint of edge k.
                        foreach (int edge in edges)
                        {
                            if (!edgePointDic.ContainsKey(edge))
                            {

                                int v = Vertices.AddPoint(Edges.GetEdgeMidpoint(edge), false);
                                tNewPoint.Add(v);
                                edgePointDic.Add(edge, v);
                            }
                            else
                            {
                                tNewPoint.Add(edgePointDic[edge]);
                            }
                        }
                        #endregion

                        // The centre vertex is not shared through edgePointDic, so each call adds
                        // a new one.
                        int iFaceCenterPoint = Vertices.AddPoint(_mFaces[face].Center, false);

                        List<int> oldvertices = new List<int>(_mFaces[face].Vertices);
                        List<int> newIndices;

                        #region
                        // Quad i is corner i, the midpoint of edge i, the centre and the midpoint
                        // of the previous edge. For corner 0 the previous edge is edge 3, which
                        // wraps around. The quads close up when edge k joins corner k to corner
                        // k+1. Example: corners A,B,C,D with midpoints mAB,mBC,mCD,mDA and centre
                        // X give A,mAB,X,mDA, then B,mBC,X,mAB, and so on.
                        for (int i = 0; i < _mFaces[face].Count; i++)
                        {

                            if (i != 0)
                                newIndices = new List<int>(new int[4] { oldvertices[i], tNewPoint[i],
                                    iFaceCenterPoint, tNewPoint[i-1] });
                            else
                                newIndices = new List<int>(new int[4] { oldvertices[0], tNewPoint[0],
                                    iFaceCenterPoint, tNewPoint[3] });
                            retFaceList.Add(newIndices);

                        }
                        #endregion

                        break;
                    }


            }
            // A FaceDirection value without a case falls through the switch and yields an empty
            // list.
            return retFaceList;
        }

        /// <summary>
        /// Chooses one of three cut modes from the IsVertex flags: both ends on vertices, one end
        /// on a vertex and one on an edge, or both ends on edges. Each mode replaces the split face
        /// or faces with new ones. It returns a new EdgeBreakInfo whose first end is a vertex at
        /// the cut's end, with CooSurface carried over, so cuts can be chained. A null return means
        /// the request was refused before any face was changed.
        /// </summary>
        public EdgeBreakInfo CutFaceAtPoint(EdgeBreakInfo para)
        {
            if (para.IsVertex1 && para.IsVertex2) //点对点模式
            {
                // Both vertex indices must lie within the vertex list.
                if (para.VertexIndex1 >= _mVertexs.Count ||
                    para.VertexIndex2 >= _mVertexs.Count)
                {
                    return null;
                }

                //要求辅助线两端点不在已有边上
                bool reverse;
                // A cut between two vertices already joined by an edge would split nothing, so it
                // is refused.
                if (_mEdges.EdgeDirectory.ContainsKey(new EdgeKey(
                    para.VertexIndex1, para.VertexIndex2, out reverse)))
                {
                    return null;
                }

                List<int> face1List = _mVertexs.VertexFaces[para.VertexIndex1];
                List<int> face2List = _mVertexs.VertexFaces[para.VertexIndex2];
                // The cut must lie inside a face that contains both vertices. The first common
                // face in the first vertex's face list is used, so if several faces share both
                // vertices only that one is split.
                int targetFace = face1List.Exists(face2List.Contains) ? face1List.Find(face2List.Contains) : -1;
                if (targetFace == -1)
                {
                    return null;
                }

                List<int> newVertList = new List<int>(_mFaces[targetFace].Vertices);
                int v1 = newVertList.FindIndex(v => v == para.VertexIndex1);
                int v2 = newVertList.FindIndex(v => v == para.VertexIndex2);

                List<int> newIndices = new List<int>();
                bool success = false;
                int index = v1;
                // The loop is walked forward from v1 up to and including v2, then from v2 round to
                // v1. Both new faces contain both endpoints, which makes v1–v2 their shared edge.
                // Example: loop [10,11,12,13] with v1 at position 0 and v2 at position 2 gives
                // faces 10,11,12 and 12,13,10. The split face is removed once both halves have
                // been added.
                while (!success)
                {
                    newIndices.Add(newVertList[index]);
                    if (index == v2) success = true;
                    index = (index + 1) % newVertList.Count;
                }
                int newFace1 = _mFaces.AddFace(newIndices);
                success = false;
                index = v2;
                newIndices.Clear();
                while (!success)
                {
                    newIndices.Add(newVertList[index]);
                    if (index == v1) success = true;
                    index = (index + 1) % newVertList.Count;
                }
                int newFace2 = _mFaces.AddFace(newIndices);
                bool practical = RemoveFace(targetFace);

                // The returned break starts at the second vertex, so the next cut continues from
                // where this one ended.
                EdgeBreakInfo para2 = new EdgeBreakInfo();
                para2.CooSurface = para.CooSurface;
                para2.IsVertex1 = true;
                para2.VertexIndex1 = para.VertexIndex2;
                para2.PBreak1 = _mVertexs[para2.VertexIndex1].MPoint;

                return para2;
            }
            else if (para.IsVertex1 || para.IsVertex2) //点边和边点模式
            {
                #region 参数和变量声明
                bool flag = para.IsVertex1;
                int edgeId, newVert, vertIndex, retVert;
                // Whichever edge index is set marks the edge end of the cut. The break point on
                // that edge becomes a new vertex, and the other end's vertex index is the fixed
                // corner. The returned vertex is the end listed second: the original vertex when
                // the edge came first, and the new edge vertex when the edge came second.
                if (para.EdgeIndex1 != -1)
                {
                    edgeId = para.EdgeIndex1;
                    newVert = _mVertexs.AddPoint(para.PBreak1, false);
                    vertIndex = para.VertexIndex2;
                    retVert = para.VertexIndex2;
                }
                else
                {
                    edgeId = para.EdgeIndex2;
                    newVert = _mVertexs.AddPoint(para.PBreak2, false);
                    vertIndex = para.VertexIndex1;
                    retVert = newVert;
                }

                int[] tEdge = _mEdges.GetEdgeVertices(edgeId);

                //除去边中点等于顶点的情况
                if (tEdge.Contains(vertIndex))
                {
                    return null;
                }

                // An edge with a single adjacent face is a boundary edge; otherwise the first two
                // adjacent faces are used.
                List<int> faceList = new List<int>(_mFaces.GetEdgeFaces(edgeId));
                bool oneSided = faceList.Count == 1;

                List<int> selFaceVerts;
                List<int> face2Verts = new List<int>();
                List<int> tIndices = new List<int>();
                List<int> tVerts = new List<int>(_mFaces[faceList[0]].Vertices);
                // With two faces, the face that contains the corner is the one cut. The other face
                // only gets the new vertex inserted on the shared edge, so it stays matched to the
                // split side, and it is re-added as a new face.
                if (!oneSided)
                {
                    List<int> face1Verts = new List<int>(_mFaces[faceList[1]].Vertices);

                    if (tVerts.Contains(vertIndex))
                    {
                        selFaceVerts = tVerts;
                        face2Verts = face1Verts;
                    }
                    else
                    {
                        selFaceVerts = face1Verts;
                        face2Verts = tVerts;
                    }

                    InsertVertexIntoLoop(newVert, tEdge, face2Verts, out tIndices);
                    int newFace2 = _mFaces.AddFace(tIndices);
                }
                else
                {
                    selFaceVerts = tVerts;
                }

                tIndices.Clear();
                // i1 and i2 locate the edge's endpoints in the loop, and i3 locates the corner.
                // Sorting makes i1 the smaller position, so the walks below work whether or not
                // the edge wraps from the last entry to the first.
                int i1 = selFaceVerts.FindIndex(e => e == tEdge[0]);
                int i2 = selFaceVerts.FindIndex(e => e == tEdge[1]);
                int i3 = selFaceVerts.FindIndex(equals => equals == vertIndex);

                //保证i1小于i2
                if (i1 > i2)
                {
                    int t = i1;
                    i1 = i2;
                    i2 = t;
                }

                // First face: the walk runs forward from i1. On reaching i2 it inserts the new
                // vertex and jumps to the corner, then continues back to i1. If the corner comes
                // first, it closes with the corner and then the new vertex. Example: loop
                // [A,B,C,D], edge A–B and corner C give A,N,C,D here and B,C,N from the second
                // walk.
                int index = i1;

                tIndices.Add(selFaceVerts[index]);
                // i1 is smaller than i2, so i1+1 cannot pass the end of the list and needs no
                // wrap.
                index++;
                bool success = false;

                while (!success)
                {
                    if (index == i1) success = true;
                    else if (index == i2)
                    {
                        tIndices.Add(newVert);
                        tIndices.Add(vertIndex);
                        index = (i3 + 1) % selFaceVerts.Count;
                    }
                    else if (index == i3)
                    {
                        tIndices.Add(vertIndex);
                        tIndices.Add(newVert);
                        success = true;
                    }
                    else
                    {
                        tIndices.Add(selFaceVerts[index]);
                        index = (index + 1) % selFaceVerts.Count;
                    }
                }
                _mFaces.AddFace(tIndices);

                tIndices.Clear();

                // Second face: the mirror walk starts from i2 and turns at i1 instead, so the two
                // faces share the chord between the new vertex and the corner.
                success = false;
                index = i2;
                tIndices.Add(selFaceVerts[index]);
                index = (index + 1) % selFaceVerts.Count;
                while (!success)
                {
                    if (index == i2) success = true;
                    else if (index == i3)
                    {
                        tIndices.Add(vertIndex);
                        tIndices.Add(newVert);
                        success = true;
                    }
                    else if (index == i1)
                    {
                        tIndices.Add(newVert);
                        tIndices.Add(vertIndex);
                        index = (i3 + 1) % selFaceVerts.Count;

                    }
                    else
                    {
                        tIndices.Add(selFaceVerts[index]);
                        index = (index + 1) % selFaceVerts.Count;
                    }
                }

                _mFaces.AddFace(tIndices);
                // Every face adjacent to the edge is removed, since each one has been re-added in
                // its new form.
                RemoveFaces(faceList);

                #endregion

                EdgeBreakInfo para2 = new EdgeBreakInfo();
                para2.CooSurface = para.CooSurface;
                para2.IsVertex1 = true;
                para2.VertexIndex1 = retVert;
                para2.PBreak1 = _mVertexs[para2.VertexIndex1].MPoint;
                return para2;

            }
            else
            {
                //边边模式

                #region
                int tEdgeIndex1 = para.EdgeIndex1;
                int tEdgeIndex2 = para.EdgeIndex2;

                // Both edges must border a common face, and that face is cut between the two break
                // points. The first such face is used.
                List<int> tEdge1AdjFaceIndices = new List<int>(_mFaces.GetEdgeFaces(tEdgeIndex1));
                List<int> tEdge2AdjFaceIndices = new List<int>(_mFaces.GetEdgeFaces(tEdgeIndex2));

                int index0 = tEdge1AdjFaceIndices.Exists(tEdge2AdjFaceIndices.Contains) ? tEdge1AdjFaceIndices.Find(index => tEdge2AdjFaceIndices.Contains(index)) : -1;
                if (index0 == -1)
                {
                    return null;
                }

                int iFacesCount = tEdge1AdjFaceIndices.Count;
                int kFacesCount = tEdge2AdjFaceIndices.Count;

                // index1 and index2 are the faces across each edge from the cut face, or -1 for a
                // boundary edge. Each of them gets the new vertex on its shared edge, so it stays
                // matched to the split face.
                int index1 = (iFacesCount == 1 ? -1 : tEdge1AdjFaceIndices.Find(t => t != index0));
                int index2 = (kFacesCount == 1 ? -1 : tEdge2AdjFaceIndices.Find(t => t != index0));


                // Both break points become new vertices before any face is rebuilt.
                int iPoint = _mVertexs.AddPoint(para.PBreak1, false);
                int jPoint = _mVertexs.AddPoint(para.PBreak2, false);



                List<int> newIndices = new List<int>();
                List<int> face2Verts = new List<int>();

                int[] tEdge1 = _mEdges.GetEdgeVertices(tEdgeIndex1);
                int[] tEdge2 = _mEdges.GetEdgeVertices(tEdgeIndex2);

                if (index1 != -1)
                {
                    face2Verts = new List<int>(_mFaces[index1].Vertices);

                    InsertVertexIntoLoop(iPoint, tEdge1, face2Verts, out newIndices);
                    int oldFace = _mFaces.AddFace(newIndices);
                    newIndices.Clear();
                }

                if (index2 != -1)
                {
                    face2Verts = new List<int>(_mFaces[index2].Vertices);

                    InsertVertexIntoLoop(jPoint, tEdge2, face2Verts, out newIndices);
                    int oldFace = _mFaces.AddFace(newIndices);
                    newIndices.Clear();
                }

                //找出index0对应的几个顶点的索引

                SplitFaceAlongEdges(index0, iPoint, jPoint, ref newIndices,
                    ref face2Verts, tEdge1, tEdge2);


                // The cut face and any re-added neighbours are removed together, after all their
                // replacements exist.
                int[] array = { index0 };
                List<int> TList = new List<int>(array);

                if (index1 != -1)
                {
                    TList.Add(index1);
                }

                if (index2 != -1)
                {
                    TList.Add(index2);
                }

                // 删除被拆分的原面
                RemoveFaces(TList);
                #endregion

                // The second break point, the far end of the cut, starts the next cut.
                EdgeBreakInfo para2 = new EdgeBreakInfo();
                para2.CooSurface = para.CooSurface;
                para2.IsVertex1 = true;
                para2.VertexIndex1 = jPoint;
                para2.PBreak1 = _mVertexs[para2.VertexIndex1].MPoint;
                return para2;
            }
        }

        /// <summary>
        /// Inserts both new vertices into the face's loop on their edges, then splits the enlarged
        /// loop at those two vertices into two faces that share the chord between them. Both ref
        /// lists must be non-null on entry, but both are replaced: objFaceVertex ends as the loop
        /// after the first insertion, and indexList as the loop after both. The original face is
        /// not removed here; the caller does that.
        /// </summary>
        private void SplitFaceAlongEdges(int faceIndex, int firstVertex,
            int secondVertex, ref List<int> indexList, ref List<int> objFaceVertex,
            int[] firstEdge, int[] secondEdge)
        {

            #region 

            if (indexList == null)
            {
                throw new ArgumentNullException("IndexList");
            }

            if (objFaceVertex == null)
            {
                throw new ArgumentNullException("tObjFaceVertex");
            }

            objFaceVertex = new List<int>(_mFaces[faceIndex].Vertices);

            InsertVertexIntoLoop(firstVertex, firstEdge,
                objFaceVertex, out indexList);

            objFaceVertex = new List<int>(indexList);
            indexList.Clear();

            InsertVertexIntoLoop(secondVertex, secondEdge,
                objFaceVertex, out indexList);


            // The positions are sorted so the first walk covers i1 to i2 inclusive and the second
            // walk covers i2 round to i1 inclusive. Example: new vertices at positions 1 and 4 of
            // a six-entry loop give faces from positions 1,2,3,4 and 4,5,0,1.
            int i1 = indexList.FindIndex(equals => equals == firstVertex);
            int i2 = indexList.FindIndex(equals => equals == secondVertex);

            if (i1 > i2)
            {
                int t = i1;
                i1 = i2;
                i2 = t;
            }

            int index = i1;
            List<int> tIndices = new List<int>();
            bool success = false;
            while (!success)
            {
                tIndices.Add(indexList[index]);
                if (index == i2)
                    success = true;
                else
                    index = (index + 1) % indexList.Count;
            }

            _mFaces.AddFace(tIndices);

            tIndices.Clear();
            index = i2;
            success = false;
            while (!success)
            {
                tIndices.Add(indexList[index]);
                if (index == i1)
                    success = true;
                else
                    index = (index + 1) % indexList.Count;
            }

            int newFace1 = _mFaces.AddFace(tIndices);
            #endregion
        }
        /// <summary>
        /// 显示,获得面片的法向
        /// </summary>
        public Vector3d ComputeNormal(List<int> selIndex, SelectionMode2 mode)
        {
            #region 验证和变量声明
            // A null selection returns Vector3d.Unset. Otherwise the result is the mean of the
            // chosen normals, not unitized, and a mode without a case returns the zero vector.
            if (selIndex == null)
            {
                return Vector3d.Unset;
            }
            Vector3d returnVec;
            returnVec = new Vector3d();
            int iCount = 0;
            #endregion
            switch (mode)
            {
                case SelectionMode2.Face2: //面模式计算
                    {
                        #region
                        foreach (int i in selIndex)
                        {
                            if (i >= 0 && i < _mFaces.Count)
                            {
                                // Each face normal is recalculated before use. Indices outside the
                                // face list are skipped and not counted.
                                _mFaces[i].CalculateNormal();
                                returnVec += _mFaces[i].Normal;
                                iCount++;
                            }
                        }


                        returnVec /= iCount;
                        #endregion
                        break;
                    }

                case SelectionMode2.Edge2:
                    {
                        #region
                        // Vertex normals are refreshed first. Each valid edge adds both endpoint
                        // normals, so dividing by twice the edge count gives their mean. A vertex
                        // shared by two selected edges is counted twice.
                        UpdateVertexNormals();

                        foreach (int i in selIndex)
                        {
                            if (i >= 0 && i < _mEdges.Count)
                            {
                                returnVec += _mVertexs[_mEdges[i].I].MNormal;
                                returnVec += _mVertexs[_mEdges[i].J].MNormal;
                                iCount++;
                            }
                        }


                        returnVec /= iCount * 2;
                        #endregion
                        break;
                    }

                case SelectionMode2.Maximum:
                    {
                        #region
                        // Refreshes vertex normals, sums the normals of the selected vertices, and
                        // divides by the number of selected indices.
                        UpdateVertexNormals();

                        foreach (int i in selIndex)
                        {
                            if (i >= 0 && i < _mVertexs.Count)
                            {
                                returnVec += _mVertexs[i].MNormal;
                            }
                        }

                        returnVec /= selIndex.Count;
                        #endregion

                        break;
                    }
            }


            return returnVec;
        }

        /// <summary>
        /// 膨胀缩小操作
        /// </summary>
        public void OffsetVertices(double distance)
        {
            // Moves each vertex by its stored normal times distance; a negative distance moves it
            // the other way along the normal. Normals are not recomputed here, so they must be
            // current before this is called. Each vertex reads only its own normal, so the loop
            // order does not matter.
            for (int i = 0; i < _mVertexs.Count; i++)
            {
                Transform scale = Transform.Translation(_mVertexs[i].MNormal * distance);
                _mVertexs[i].MPoint.Transform(scale);
            }
        }

        /// <summary>
        /// 计算得出边缘线Polyline的集合
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public bool TryGetPolylines(out List<Polyline> lines)
        {
            // lines is null when there are no edges; otherwise the edge collection fills it.
            lines = null;
            if (_mEdges == null)
            {
                return false;
            }

            return _mEdges.TryGetPolylines(out lines);

        }
        //<param name="faceIndex">面片索引</param>
        //<param name="lines">转化成的两条对角线</param>
        internal bool TryGetQuadDiagonals(int faceIndex, out List<Line> lines)
        {
            // The list is empty, not null, when the face is not a quad. Each returned line joins
            // the midpoints of opposite edges, edge 0 to edge 2 and edge 1 to edge 3, rather than
            // joining corners.
            lines = new List<Line>();

            if (!_mFaces[faceIndex].MIsQuad)
            {
                return false;
            }

            //获得关联边在网格边集合中的索引集合
            List<int> tFaceEdges = _mFaces[faceIndex].GetEdgeList();

            Line mLine = new Line(_mEdges.GetEdgeMidpoint(tFaceEdges[0]), _mEdges.GetEdgeMidpoint(tFaceEdges[2]));
            Line nLine = new Line(_mEdges.GetEdgeMidpoint(tFaceEdges[1]), _mEdges.GetEdgeMidpoint(tFaceEdges[3]));

            lines.Add(mLine);
            lines.Add(nLine);

            return true;
        }

        /// <summary>
        /// Each listed vertex is projected onto the plane. A repeated index is projected again with
        /// no further effect, since a point already on the plane stays there.
        /// </summary>
        public void ProjectVertices(Plane plane, IEnumerable<int> vertices)
        {

            Transform transform = Transform.PlanarProjection(plane);
            foreach (var i in vertices)
            {

                _mVertexs[i].MPoint.Transform(transform);
            }
        }

        /// <summary>
        /// Collects each edge endpoint once, so a vertex shared by several edges is projected only
        /// once, then passes the list to ProjectVertices.
        /// </summary>
        public void ProjectEdgeVertices(Plane plane, IEnumerable<int> edges)
        {
            List<int> ret = new List<int>();


            foreach (var edge in edges)
            {
                var refv = _mEdges.GetEdgeVertices(edge);
                if (!ret.Contains(refv[0]))
                    ret.Add(refv[0]);
                if (!ret.Contains(refv[1]))
                    ret.Add(refv[1]);
            }

            ProjectVertices(plane, ret);
        }

    }
}
