/*
 * Edits the face, edge and vertex topology held in this partial class: it offsets selected edges
 * into the faces that border them, merges vertices and checks vertex loops. FindOffsetEdges drives
 * the topology path. It shifts each selected edge toward a bordering face's centre and intersects
 * it with that face's neighbouring edges. It records the new vertex for each split edge in a
 * dictionary shared across faces, and passes each pair of cuts to AddFaceSplitLoops, which turns
 * one face into two vertex loops. Faces across the split edges then receive the new vertices, all
 * cached loops are added as faces, and only then are the old faces removed. CreateOffsetPolylines
 * runs the same geometry but returns only segments, and GroupConnectedEdges supplies the connected
 * groups that AreLoopsNonOverlapping compares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using SurfaceTools;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface: IDisposable
    {
        /// <summary>
        /// 重构一个新顶点
        /// </summary>
        /// <param name="faceIndex"></param>
        /// <param name="edges"></param>
        /// <param name="moveDic"></param>
        /// <returns></returns>
        internal List<int> BuildFaceLoop(int faceIndex,IEnumerable<int> edges, ref Dictionary<int, int> moveDic)
        {
            // Builds a new vertex loop for face faceIndex. It starts from a copy of the face's
            // vertices, and for each listed edge it takes the vertex that moveDic assigns to that
            // edge and inserts it relative to that edge's endpoints. Every edge must have an entry
            // in moveDic, or the dictionary lookup throws KeyNotFoundException. The stored face is
            // not changed; the caller receives the new loop.
            if (edges == null)
            {
                throw new ArgumentNullException(StringResources.GetString(17904));
            }

            if (moveDic == null)
            {
                throw new ArgumentNullException(StringResources.GetString(22746));
            }

            // Copied so the stored face loop is not altered while vertices are inserted.
            var newFacePts = new List<int>(this.Faces[faceIndex].Vertices);
            
            foreach (var edgeIndex in edges)
            {
                var edge = this.Edges.GetEdgeVertices(edgeIndex);

                var rebuildVertex = moveDic[edgeIndex];

                // The result is written back into newFacePts, so each later edge is inserted into
                // a loop that already holds the vertices inserted for earlier edges.
                InsertVertexIntoLoop(rebuildVertex, edge, newFacePts, out newFacePts);
            }

            return newFacePts;
        }


        /// <summary>
        /// Offsets each selected edge into every face that borders it and rebuilds the topology.
        /// Each bordering face is cut into two loops between the points where the shifted edge
        /// crosses its neighbouring edges, and faces across the split edges receive the new
        /// vertices. The new loops are added as faces and the old faces are removed. Returns the
        /// indices of edges that still join the selected edges' original endpoint positions, or
        /// null when a face has three edges that are already split.
        /// </summary>
        internal List<int> FindOffsetEdges(IEnumerable<int> edges, double offset)
        {
            // Maps a split edge index to the index of the vertex added on it. It is shared across
            // all faces, so an edge split while handling one face is reused by its neighbour
            // instead of being split twice.
            var moveEdgeDomain = new Dictionary<int, int>();

            #region CreateFace

            // Original endpoint positions of each selected edge, used at the end to find those
            // edges again by position after indices have changed.
            var newLine = new List<PointPair>();

            // Faces removed at the end: every face bordering a selected edge, and later every face
            // that receives an inserted vertex.
            var newFace = new List<int>();

            // Edges that received a new vertex, without duplicates; their other bordering faces
            // must also get that vertex.
            var splitEdges = new List<int>();

            // Vertex loops of the replacement faces; they are turned into faces only after all
            // edges are processed.
            var cacheFacesIndex = new List<List<int>>();
            
            foreach (var edge in edges)
            {
                var eVertex = this.Edges[edge].ToArray();

                var edgeLine = new PointPair(Vertices[eVertex[0]].MPoint, Vertices[eVertex[1]].MPoint);

                newLine.Add(edgeLine);

                var faces = this.Faces.GetEdgeFaces(edge);

                // Line is a struct, so intersectLine below is a copy that can be moved per face
                // without changing this line.
                var vertexLine = new Line(Vertices[eVertex[0]].MPoint, Vertices[eVertex[1]].MPoint);

                var center_Edge = this.Edges.GetEdgeMidpoint(edge);

                foreach (var f in faces)
                {
                    newFace.Add(f);

                    var face = new EdgeSplit[3];

                    var self = 0;

                    // Candidate edges of f that may be cut; the selected edge itself is never one
                    // of them.
                    var selfEdges = new List<int>(this.Faces[f].GetEdgeList());

                    //删除自身
                    selfEdges.Remove(edge);

                    // Edges of f that GetAdjacentEdges does not list for the selected edge are
                    // removed from the candidates further down.
                    var filterFace = selfEdges.Where(se => !this.Edges.GetAdjacentEdges(edge).Contains(se)).ToList();
                    
                    foreach (var se in selfEdges)
                    {

                        // An edge already split for an earlier face keeps its vertex. It counts as
                        // one of this face's cut points and is dropped from the candidates so it
                        // is not intersected again.
                        if (moveEdgeDomain.ContainsKey(se))
                        {
                            face[self] = new EdgeSplit(se, moveEdgeDomain[se]);

                            filterFace.Add(se);

                            self++;
                        }

                        // Only two cut points are used per face, so a third already-split edge
                        // stops the whole call with null; vertices already added by AddPoint are
                        // kept.
                        if(self >= 3)
                        {
                            return null;
                        }
                    }

                    foreach (var v in filterFace)
                    {
                        selfEdges.Remove(v);
                    }

                    this.Faces[f].CalculateCenter();

                    var Center_Face = this.Faces[f].Center;

                    var PlaneIntoFace = new Plane(Center_Face, this.Faces[f].Normal);

                    // Points from the edge midpoint toward the face centre. After Unitize it has
                    // length 1, so offset is a distance: with offset 0.5 the edge line moves 0.5
                    // toward the face interior.
                    var vector_Indent = Center_Face - center_Edge;

                    bool unitize = vector_Indent.Unitize();

                    var intersectLine = vertexLine;

                    bool translation = intersectLine.Transform(Transform.Translation(vector_Indent * offset));

                    // Flattens the moved line onto the plane through the face centre with the face
                    // normal, so it lies in the same plane as the projected neighbouring edges it
                    // is intersected with.
                    bool projection = intersectLine.Transform(Transform.PlanarProjection(PlaneIntoFace));

                    // With fewer than two cut points known, the remaining candidates are
                    // intersected; with exactly two, both taken from earlier splits, the face is
                    // cut directly.
                    if (self < 2)
                    {

                        foreach (var vInFace in selfEdges)
                        {
                            int[] vert = this.Edges[vInFace].ToArray();
                            var originalEdgeLine = new Line(Vertices[vert[0]].MPoint, Vertices[vert[1]].MPoint);

                            var originalEdgeLine_v = originalEdgeLine;

                            // The neighbouring edge is projected onto the same face plane so both
                            // lines lie in one plane for the intersection.
                            bool res = originalEdgeLine_v.Transform(Rhino.Geometry.Transform.PlanarProjection(PlaneIntoFace));

                            double a = -1, b = -1;

                            // Finite segments are requested, so a hit must fall within both
                            // segments; a is the parameter on the projected neighbouring edge.
                            bool intersectRes = Intersection.LineLine(originalEdgeLine_v, intersectLine, out a, out b, 0, true);

                            if (intersectRes)
                            {
                                // Maps the hit from the plane back onto the real, unprojected
                                // edge, limited to its segment, so the new vertex lies on that
                                // edge.
                                Point3d closestPoint = originalEdgeLine.ClosestPoint(originalEdgeLine_v.PointAt(a), true);

                                var vertex = Vertices.AddPoint(closestPoint, false, 0d);

                                // This edge cannot already be a key, because edges split earlier
                                // were removed from the candidates above.
                                moveEdgeDomain.Add(vInFace, vertex);

                                //面点集
                                face[self] = new EdgeSplit(vInFace, moveEdgeDomain[vInFace]);

                                if (!splitEdges.Contains(vInFace))
                                {
                                    splitEdges.Add(vInFace);
                                }

                                self++;

                                // Two cut points are enough: the rest of the candidates are
                                // skipped and f is cut into two loops. If the loop ends with fewer
                                // than two hits, no loop is cached for f, though f stays in
                                // newFace.
                                if (self == 2)
                                {
                                    AddFaceSplitLoops(f, face, ref cacheFacesIndex);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        AddFaceSplitLoops(f, face, ref cacheFacesIndex);
                    }
                }
            }

            #endregion

            #region 根据点上拥有的相同面  来构建线

            // Maps a face that borders a split edge but was not cut above to the split edges on
            // its boundary.
            var co = new Dictionary<int, List<int>>();

            // splitEdges holds edge indices. For each split edge, the first adjacent face
            // that was not itself split still has the old edge, so the new vertex is inserted into
            // its loop as well.
            foreach (var ind in splitEdges)
            {
                var they_same = ind;
                var faceOfPoint = this.Faces.GetEdgeFaces(they_same);

                // Only the first such face is used; faces already in newFace were rebuilt with the
                // new vertex.
                var index = faceOfPoint.FindIndex(f => !newFace.Contains(f));

                if (index != -1)
                {

                    if (!co.ContainsKey(faceOfPoint[index]))
                    {
                        co.Add(faceOfPoint[index], new List<int>() { they_same });
                    }
                    else
                    {

                        co[faceOfPoint[index]].Add(they_same);
                    }
                }
            }

            #endregion

            foreach (var kvp in co)
            {
                var key = kvp.Key;

                newFace.Add(key);

                // One or two split edges per face are handled, and the second vertex goes into the
                // loop that already holds the first. A face with more split edges is still added
                // to newFace but gets no new loop.
                if (kvp.Value.Count == 1)
                {
                    var edge_b = kvp.Value.First();
                    List<int> indi;
                    InsertVertexIntoLoop(moveEdgeDomain[edge_b],
                        this.Edges.GetEdgeVertices(edge_b),
                        this.Faces[kvp.Key].Vertices, out indi);

                    cacheFacesIndex.Add(indi);
                }
                else if (kvp.Value.Count == 2)
                {
                    var edge_0 = kvp.Value[0];
                    List<int> index_1;
                    InsertVertexIntoLoop(moveEdgeDomain[edge_0],
                        this.Edges.GetEdgeVertices(edge_0),
                        this.Faces[kvp.Key].Vertices, out index_1);
                    var edge_1 = kvp.Value[1];
                    List<int> index_2;
                    InsertVertexIntoLoop(moveEdgeDomain[edge_1],
                        this.Edges.GetEdgeVertices(edge_1),
                        index_1, out index_2);

                    cacheFacesIndex.Add(index_2);
                }
            }

            // All replacement faces are added before the old faces in newFace are removed.
            foreach (var f in cacheFacesIndex) //创建面
            {
              var    newf = this.Faces.AddFace(f);
            }

            RemoveFaces(newFace);

            var newEdgeVertexs = new List<int>();

            // Indices have changed, so each original endpoint is matched by exact Point3d equality
            // against the current points; FindIndex gives -1 when nothing matches.
            var vts = Vertices.GetPoints();

            foreach (var line in newLine)
            {
                var startindex = vts.FindIndex(res => line.Start == res);

                var endindex = vts.FindIndex(res => line.End == res);

                // An edge is kept only when the key constructor reports keySame and the edge
                // directory holds the key. The list collects edge indices from the directory, not
                // vertex indices.
                EdgeKey key = new EdgeKey(startindex, endindex, out bool keySame);

                if (keySame)
                {
                    if (this.Edges.EdgeDirectory.ContainsKey(key))
                    {
                        newEdgeVertexs.Add(this.Edges.EdgeDirectory[key]);
                    }
                }
            }

            return newEdgeVertexs;
        }

        #region Face 平面处理方法

        /// <summary>
        /// 获取Face的面上的线
        /// </summary>
        /// <param name="edges"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public List<Polyline> CreateOffsetPolylines(IEnumerable<int> edges, double offset)
        {
            // Computes the same offset cut points as FindOffsetEdges, but only as positions. Each
            // face bordering a selected edge yields a two-point polyline between the points where
            // the shifted edge crosses that face's neighbouring edges. Vertices, edges and faces
            // are not changed.
            if (edges == null)
            {
                throw new ArgumentNullException(StringResources.GetString(17904));
            }

            // Maps an edge to its cut point. It is shared across faces, so a face beside an
            // already cut edge reuses that point.
            var moveEdgeDomain = new Dictionary<int, Point3d>();

            var newLine = new List<PointPair>();

            var cacheFaces = new List<int>();

            var polyLines = new List<Polyline>();

            foreach (var edge in edges)
            {
                var eVertex = this.Edges[edge].ToArray();

                var edgeLine = new PointPair(Vertices[eVertex[0]].MPoint, Vertices[eVertex[1]].MPoint);

                newLine.Add(edgeLine);

                var faces = this.Faces.GetEdgeFaces(edge);

                var vertexLine = new Line(Vertices[eVertex[0]].MPoint, Vertices[eVertex[1]].MPoint);

                var center_Edge = this.Edges.GetEdgeMidpoint(edge);

                foreach (var f in faces)
                {
                    cacheFaces.Add(f);

                    // The face's two cut points; NewVert1 is read when the polyline is built.
                    var faceEdges = new NewVertex[2];

                    var self = 0;

                    var selfEdges = new List<int>(this.Faces[f].GetEdgeList());

                    selfEdges.Remove(edge);

                    var skippedEdges = new List<int>();

                    //append unchecked edges
                    foreach (var face in selfEdges)
                    {
                        // Edges that GetAdjacentEdges does not list for the selected edge are set
                        // aside and removed from the candidates below.
                        if (!this._mEdges.GetAdjacentEdges(edge).Contains(face))
                        {
                            skippedEdges.Add(face);
                        }
                    }

                    foreach (var se in selfEdges)
                    {

                        if (moveEdgeDomain.ContainsKey(se))
                        {
                            faceEdges[self] = new NewVertex(moveEdgeDomain[se]);

                            // An already cut edge is added to skippedEdges, which removes it from
                            // the candidates, and it raises self only if it was not skipped
                            // already.
                            if (!skippedEdges.Contains(se))
                            {
                                skippedEdges.Add(se);

                                self++;
                            }
                        }

                        if (self >= 3)
                            return null;
                    }

                    foreach (var v in skippedEdges)
                    {
                        selfEdges.Remove(v);
                    }

                    #region 面上SVGA

                    this.Faces[f].CalculateCenter();

                    var Center_Face = this.Faces[f].Center;

                    var PlaneIntoFace = new Plane(Center_Face, this.Faces[f].Normal);

                    var vector_Indent = Center_Face - center_Edge;

                    bool unitize = vector_Indent.Unitize();

                    var intersectLine = vertexLine;

                    bool translation = intersectLine.Transform(Transform.Translation(vector_Indent * offset));

                    bool projection = intersectLine.Transform(Transform.PlanarProjection(PlaneIntoFace));

                    #endregion

                    // Otherwise both points came from edges cut earlier, and the polyline is built
                    // directly.
                    if (self < 2)
                    {
                        foreach (var vInFace in selfEdges)
                        {
                            int[] vert = this.Edges[vInFace].ToArray();

                            var originalEdgeLine = new Line(Vertices[vert[0]].MPoint, Vertices[vert[1]].MPoint);

                            var originalEdgeLine_v = originalEdgeLine;

                            bool res = originalEdgeLine_v.Transform(Rhino.Geometry.Transform.PlanarProjection(PlaneIntoFace));

                            double a = -1, b = -1;

                            bool intersectRes = Intersection.LineLine(originalEdgeLine_v, intersectLine, out a, out b, 0d, true);

                            if (intersectRes)
                            {
                                var closestPoint = originalEdgeLine.ClosestPoint(originalEdgeLine_v.PointAt(a), true);

                                moveEdgeDomain.Add(vInFace, closestPoint);

                                faceEdges[self] = new NewVertex(moveEdgeDomain[vInFace]);

                                self++;

                                // Each face contributes one segment; a face where fewer than two
                                // intersections are found adds none.
                                if (self == 2)
                                {
                                    var polyLineRes = new Polyline { faceEdges[0].NewVert1, faceEdges[1].NewVert1 };

                                    polyLines.Add(polyLineRes);

                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        var polyLineRes = new Polyline { faceEdges[0].NewVert1, faceEdges[1].NewVert1 };

                        polyLines.Add(polyLineRes);
                    }
                }
            }

            return polyLines;
        }



        #endregion
        /// <summary>
        /// 在构面的基础上插入点
        /// </summary>
        /// <param name="faceIndex"></param>
        /// <param name="edges"></param>
        /// <param name="newFaceVertex"></param>
        private void AddFaceSplitLoops(int faceIndex, EdgeSplit[] edges,ref List<List<int>> newFaceVertex)
        {
            // Cuts face faceIndex into two vertex loops at the vertices recorded in edges[0] and
            // edges[1], which are both inserted into a copy of its loop. Example: if the
            // insertions turn quad v0 v1 v2 v3 into v0 n0 v1 v2 n1 v3, then start is 1 and end is
            // 4. The loops are n0 v1 v2 n1 and n1 v3 v0 n0. Both loops are appended to
            // newFaceVertex, and the stored face is left unchanged.
            var edge_0 = edges[0].Edge1;

            var edge_1 = edges[1].Edge1;

            var edge_New_Point_0 = edges[0].NewVert1;

            var edge_New_Point_1 = edges[1].NewVert1;

            int[] vert = this._mEdges.GetEdgeVertices(edge_0);

            int[] vert_2 = this._mEdges.GetEdgeVertices(edge_1);

            var planeFaceVerts = new List<int>(this._mFaces[faceIndex].Vertices);

            List<int> insertedVerts;

            InsertVertexIntoLoop(edge_New_Point_0, vert, planeFaceVerts, out insertedVerts);

            // A fresh copy, so clearing insertedVerts next cannot empty the loop passed to the
            // second insertion.
            planeFaceVerts = new List<int>(insertedVerts);

            insertedVerts.Clear();

            InsertVertexIntoLoop(edge_New_Point_1, vert_2, planeFaceVerts, out insertedVerts);

            int start_Index, end_Index;

            // If either vertex is missing, FindIndex gives -1 and the list indexing below throws.
            start_Index = insertedVerts.FindIndex(v => v == edge_New_Point_0);

            end_Index = insertedVerts.FindIndex(v => v == edge_New_Point_1);

            // Ordering the two positions makes the first walk run forward from the lower index.
            if (start_Index > end_Index) { var mark = start_Index; start_Index = end_Index; end_Index = mark; }

            List<int> loop = new List<int>();

            bool key = false;
            //开始插入点
            var J_index = start_Index;

            // Walks forward from start to end, both included.
            while (!key)
            {
                loop.Add(insertedVerts[J_index]);

                if (J_index == end_Index)
                {
                    key = true;
                }

                else { J_index = (J_index + 1) % insertedVerts.Count; }
            }

            newFaceVertex.Add(new List<int>(loop));

            loop.Clear();

            J_index = end_Index;

            key = false;

            // Walks from end, wrapping past the list end through the modulo, back to start. Both
            // loops contain both cut vertices.
            while (!key)
            {
                loop.Add(insertedVerts[J_index]);

                if (J_index == start_Index)
                {
                    key = true;
                }

                else { J_index = (J_index + 1) % insertedVerts.Count; }
            }

            newFaceVertex.Add(new List<int>(loop));
        }

        /// <summary>
        /// 面去重
        /// </summary>
        /// <param name="allFaces"></param>
        public bool AreLoopsNonOverlapping(IEnumerable<List<int>> allFaces)
        {
            // Returns false when points repeat across or within connected groups. Each list is
            // split into connected groups; with two groups, the result is false if any point of
            // group 0 also occurs in group 1. With one group, the result is false if its ordered
            // chain visits the same point twice. Lists with other group counts are not checked,
            // and points are compared by exact coordinates. GroupConnectedEdges empties each list
            // passed in.
            foreach (var face in allFaces)
            {
                var face_link = GroupConnectedEdges(face);

                if (face_link.Count == 2)
                {
                    var differ = new Dictionary<Point3d, Point3d>();

                    foreach (var f in OrderEdgeChain(face_link[1]))
                    {
                        // Dictionary.Add throws if group 1 itself repeats a point.
                        differ.Add(_mVertexs[f].MPoint, _mVertexs[f].MPoint);
                    }

                    foreach (var f in OrderEdgeChain(face_link[0]))
                    {
                        if (differ.ContainsKey(_mVertexs[f].MPoint))
                        {
                            return false;
                        }
                    }
                }
                else if (face_link.Count == 1)
                {
                    var differ = new Dictionary<Point3d, Point3d>();

                    foreach (var f in OrderEdgeChain(face_link[0]))
                    {
                        if (differ.ContainsKey(_mVertexs[f].MPoint))
                        {
                            return false;
                        }
                        else
                            differ.Add(_mVertexs[f].MPoint, _mVertexs[f].MPoint);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 据点判断可否此Nurbs
        /// </summary>
        /// <param name="cps"></param>
        /// <param name="newlv"></param>
        /// <param name="calcu_faces"></param>
        /// <returns></returns>
        public bool TryCollectVertices(SelectionMode2 cps, List<int> newlv, out List<int> calcu_faces)
        {
            // Returns true only when the collected list has as many entries as the surface has
            // vertices; calcu_faces is set in both cases.
            if (newlv == null)
            {
                throw new ArgumentNullException(StringResources.GetString(22718));
            }

            calcu_faces = CollectSelectionVertices(cps, newlv);

            if (calcu_faces.Count == _mVertexs.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检测此面是否可以进行插入
        /// </summary>
        /// <returns></returns>
        private bool HasDistinctFaceVertices()
        {
            // Returns false as soon as any face loop lists the same vertex twice, and true
            // otherwise, including when there are no faces. Because List.Contains is used, the
            // check is quadratic in loop length.
            int walkIndex = 0;

            while (walkIndex < this.Faces.Count)
            {
                var face = this.Faces[walkIndex].Vertices;

                var checkEdges = new List<int>();

                foreach (var c in face)
                {
                    if (!checkEdges.Contains(c))
                    {
                        checkEdges.Add(c);

                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }

                walkIndex++;
            }

            return true;
        }

        /// <summary>
        /// 计算点连续
        /// </summary>
        /// <param name="cps"></param>
        /// <returns></returns>
        internal List<List<int>> GroupConnectedEdges(List<int> cps)
        {
            // Splits cps into groups connected through GetAdjacentEdges. The first remaining entry
            // seeds a group, and its neighbours that are still in cps are added and searched in
            // turn. cps is consumed and is empty on return. Example: if 1 and 2 are adjacent and 5
            // is adjacent to neither, [1, 5, 2] gives [[1, 2], [5]]. A null input returns null.
            if (cps == null) { return null;}

            try
            {
                var calculateTypeList = new List<List<int>>();

                while (cps.Count > 0)
                {
                    var current = new List<int>();

                    var next = cps.First();

                    cps.RemoveAt(0);

                    current.Add(next);

                    var boundaryarry = this.Edges.GetAdjacentEdges(next);

                    while (boundaryarry.Count > 0)
                    {
                        var tmpdele = boundaryarry.First();

                        boundaryarry.RemoveAt(0);

                        var checkOnGcs = cps.Contains(tmpdele);

                        if (checkOnGcs)
                        {
                            if (!current.Contains(tmpdele))
                            {
                                current.Add(tmpdele);

                                cps.Remove(tmpdele);

                                // Neighbours of each newly added entry are queued, so chains
                                // longer than one step are followed.
                                boundaryarry.AddRange(this.Edges.GetAdjacentEdges(tmpdele));
                            }
                        }
                    }

                    calculateTypeList.Add(current);
                }
                
                return calculateTypeList;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message is a resource string
                // followed by the original message.
                throw new Exception(StringResources.GetString(22769) + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Merges fromVertex into toVertex. With snapToTarget, the from vertex is first moved onto
        /// the target's position. CollapseEdge then gives the vertex to delete and fills
        /// removedEdges, and edges are removed before vertices. Returns the vertex index that
        /// CollapseEdge gave.
        /// </summary>
        public int MergeVertices(int fromVertex, int toVertex, bool snapToTarget = false)
        {
            if (snapToTarget)
            {
                Vertices[fromVertex].MPoint = Vertices[toVertex].MPoint;
            }

            var removedVertices = new List<int>();

            var removedEdges = new List<int>();

            int collapsed = CollapseEdge(fromVertex, toVertex, ref removedEdges);

            if (!removedVertices.Contains(collapsed))
            {
                removedVertices.Add(collapsed);
            }

            RemoveEdgeSet(removedEdges);

            RemoveVertices(removedVertices);

            return removedVertices.First();
        }
    }
}
