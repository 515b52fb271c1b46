/*
 * Edge-loop tools for an editable surface mesh: tracing edge loops and rings, projecting face
 * vertices onto a plane, extruding boundary edges into quads, and turning groups of border edges
 * into new faces. Every operation reads and writes the shared Vertices, Edges (EdgeDirectory,
 * CreaseEdges) and Faces/_mFaces collections, so each new vertex or face is visible to the next
 * call. Edge groups are split into connected runs by SplitIntoLoops, which removes entries from
 * the list it receives. TryMergeLoops and TryCloseLoop then order each run with OrderLoopVertices,
 * build a face with FindAndAddNewFace and dissolve one edge of the new face with DissolveEdge.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

using SurfaceTools;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface
    {
        #region Public methods

        #region Get

        /// <summary>
        /// Follows edge loops outward from each seed edge and returns every edge reached, each
        /// once, in the order visited. At each end of the current edge it continues along the
        /// neighbouring edge that leaves the vertex without touching the faces on the current edge.
        /// </summary>
        internal List<int> TraceConnectedEdges(IEnumerable<int> faceIndexCollection)
        {
            // Visited edges, shared by all seeds, so a seed already reached from an earlier seed
            // adds nothing new.
            var helper = new List<int>();
            foreach (var faceIndex in faceIndexCollection)
            {
                // Work queue of edge indices still to visit for this seed; freeEdge is the edge
                // currently being processed.
                var faceOrder = new List<int>();
                faceOrder.Add(faceIndex);
                var freeEdge = faceIndex;
                while (faceOrder.Count > 0)
                {
                    // The edge is dequeued before the visited check, so an edge that was queued
                    // twice is simply dropped and the loop still shrinks toward empty.
                    faceOrder.Remove(freeEdge);
                    if (!helper.Contains(freeEdge))
                    {
                        helper.Add(freeEdge);

                        var edge = Edges.GetEdgeVertices(freeEdge);

                        // Absolute extent of the edge along each axis; used only to pick a
                        // comparison axis when both ends branch.
                        var dX = Math.Abs(Vertices[edge[0]].MPoint.X - Vertices[edge[1]].MPoint.X);
                        var dY = Math.Abs(Vertices[edge[0]].MPoint.Y - Vertices[edge[1]].MPoint.Y);
                        var dZ = Math.Abs(Vertices[edge[0]].MPoint.Z - Vertices[edge[1]].MPoint.Z);

                        // Neighbours of each endpoint, without the edge's own other endpoint.
                        var connVtxsList0 = new List<int>();
                        connVtxsList0.AddRange(Vertices.ConnectedVertexs[edge[0]]);
                        connVtxsList0.Remove(edge[1]);
                        var connVtxsList1 = new List<int>();
                        connVtxsList1.AddRange(Vertices.ConnectedVertexs[edge[1]]);
                        connVtxsList1.Remove(edge[0]);

                        // Removing the vertices of the faces on this edge leaves only the vertices
                        // that continue straight on. On a regular quad grid an interior vertex has
                        // 4 neighbours; dropping the other endpoint leaves 3, and the two side
                        // vertices of the adjacent faces are dropped, leaving exactly 1.
                        var listOfFaces = Faces.GetEdgeFaces(freeEdge);
                        var faceVertexsCollection = new List<int>();
                        foreach (var f in listOfFaces)
                        {
                            faceVertexsCollection.AddRange(Faces[f].Vertices);
                        }
                        var result = connVtxsList0.RemoveAll(faceVertexsCollection.Contains);

                        var result2 = connVtxsList1.RemoveAll(faceVertexsCollection.Contains);

                        // A single remaining candidate means an unambiguous continuation, so the
                        // edge to it is queued unless already queued or visited.
                        if (connVtxsList0.Count == 1)
                        {
                            bool test;
                            var edgeIndex = Edges.EdgeDirectory[new EdgeKey(edge[0], connVtxsList0[0], out test)];
                            if (!faceOrder.Contains(edgeIndex) && !helper.Contains(edgeIndex))
                            {
                                faceOrder.Add(edgeIndex);
                            }
                        }
                        if (connVtxsList1.Count == 1)
                        {
                            bool test;
                            var edgeIndex = Edges.EdgeDirectory[new EdgeKey(edge[1], connVtxsList1[0], out test)];
                            if (!faceOrder.Contains(edgeIndex))
                            {
                                if (!helper.Contains(edgeIndex))
                                {
                                    faceOrder.Add(edgeIndex);
                                }
                            }
                        }
                        // Several candidates remain at both ends, as at vertices of unusual
                        // valence. If only one end has several candidates, that end is not
                        // extended.
                        if (connVtxsList0.Count > 1)
                        {
                            if (connVtxsList1.Count > 1)
                            {
                                var listZ = connVtxsList1.Select(t => Vertices[t].MPoint).ToList();
                                var listA = connVtxsList0.Select(t => Vertices[t].MPoint).ToList();


                                // The axis along which the edge changes least is used for the
                                // comparison. Example: an edge from (0,0,0) to (0,5,2) has dX=0,
                                // dY=5, dZ=2, so X is used. Ties fall through to the Z branch.
                                if (dX < dY && dX < dZ)
                                {
                                    // Candidates are ranked by how close their X is to the edge
                                    // midpoint's X, picking the one that stays on the same X level
                                    // as the loop.
                                    var αX = (Vertices[edge[0]].MPoint.X + Vertices[edge[1]].MPoint.X) / 2;
                                    // int.MaxValue works as an initial distance larger than any
                                    // real δ. index then holds the position of the nearest
                                    // candidate in listA.
                                    double min = int.MaxValue;
                                    var index = -1;
                                    var j = 0;
                                    if (connVtxsList0.Count > 1)
                                    {
                                        foreach (var pt in listA)
                                        {
                                            var δ = Math.Abs(pt.X - αX);
                                            if (δ < min)
                                            {
                                                min = δ;
                                                index = j;
                                            }
                                            j++;
                                        }
                                        bool key2;
                                        // The chosen position is turned back into an edge index by
                                        // looking up the endpoint-candidate pair in EdgeDirectory.
                                        index = Edges.EdgeDirectory[new EdgeKey(edge[0], connVtxsList0[index], out key2)];
                                        if (!faceOrder.Contains(index))
                                        {
                                            if (!helper.Contains(index))
                                            {
                                                faceOrder.Add(index);
                                            }
                                        }
                                    }

                                    if (connVtxsList1.Count > 1)
                                    {
                                        // Same nearest-by-X selection for the other endpoint, over
                                        // its candidates in listZ.
                                        min = int.MaxValue;
                                        index = -1;
                                        j = 0;
                                        foreach (var pt in listZ)
                                        {
                                            var δ = Math.Abs(pt.X - αX);
                                            if (δ < min)
                                            {
                                                min = δ;
                                                index = j;
                                            }
                                            j++;
                                        }
                                        bool key2;
                                        index = Edges.EdgeDirectory[new EdgeKey(edge[1], connVtxsList1[index], out key2)];
                                        if (!faceOrder.Contains(index))
                                        {
                                            if (!helper.Contains(index))
                                            {
                                                faceOrder.Add(index);
                                            }
                                        }
                                    }
                                }
                                else if (dY < dX && dY < dZ)
                                {
                                    // Y variant of the same nearest-midpoint selection, used when
                                    // the edge varies least in Y.
                                    var αY = (Vertices[edge[0]].MPoint.Y + Vertices[edge[1]].MPoint.Y) / 2;
                                    double min = int.MaxValue;
                                    var index = -1;
                                    var j = 0;
                                    if (connVtxsList0.Count > 1)
                                    {
                                        foreach (var pt in listA)
                                        {
                                            var δ = Math.Abs(pt.Y - αY);
                                            if (δ < min)
                                            {
                                                min = δ;
                                                index = j;
                                            }
                                            j++;
                                        }
                                        bool key2;
                                        index = Edges.EdgeDirectory[new EdgeKey(edge[0], connVtxsList0[index], out key2)];
                                        if (!faceOrder.Contains(index))
                                        {
                                            if (!helper.Contains(index))
                                            {
                                                faceOrder.Add(index);
                                            }
                                        }
                                    }

                                    if (connVtxsList1.Count > 1)
                                    {
                                        min = int.MaxValue;
                                        index = -1;
                                        j = 0;
                                        foreach (var pt in listZ)
                                        {
                                            var δ = Math.Abs(pt.Y - αY);
                                            if (δ < min)
                                            {
                                                min = δ;
                                                index = j;
                                            }
                                            j++;
                                        }
                                        bool key2;
                                        index = Edges.EdgeDirectory[new EdgeKey(edge[1], connVtxsList1[index], out key2)];
                                        if (!faceOrder.Contains(index))
                                        {
                                            if (!helper.Contains(index))
                                            {
                                                faceOrder.Add(index);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Z variant, also taken when the smallest extents tie.
                                    var αZ = (Vertices[edge[0]].MPoint.Z + Vertices[edge[1]].MPoint.Z) / 2;
                                    double min = int.MaxValue;
                                    var index = -1;
                                    var j = 0;
                                    if (connVtxsList0.Count > 1)
                                    {
                                        foreach (var pt in listA)
                                        {
                                            var δ = Math.Abs(pt.Z - αZ);
                                            if (δ < min)
                                            {
                                                min = δ;
                                                index = j;
                                            }
                                            j++;
                                        }
                                        bool key2;
                                        index = Edges.EdgeDirectory[new EdgeKey(
                                                                            edge[0], connVtxsList0[index], out key2)];
                                        if (!faceOrder.Contains(index))
                                        {
                                            if (!helper.Contains(index))
                                            {
                                                faceOrder.Add(index);
                                            }
                                        }
                                    }

                                    if (connVtxsList1.Count > 1)
                                    {
                                        min = int.MaxValue;
                                        index = -1;
                                        j = 0;
                                        foreach (var pt in listZ)
                                        {
                                            var δ = Math.Abs(pt.Z - αZ);
                                            if (δ < min)
                                            {
                                                min = δ;
                                                index = j;
                                            }
                                            j++;
                                        }
                                        bool key2;
                                        index = Edges.EdgeDirectory[new EdgeKey(
                                                                            edge[1], connVtxsList1[index], out key2)];
                                        if (!faceOrder.Contains(index))
                                        {
                                            if (!helper.Contains(index))
                                            {
                                                faceOrder.Add(index);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The oldest queued edge is processed next, so each seed's loop is explored
                    // breadth first.
                    if (faceOrder.Count > 0)
                    {
                        freeEdge = faceOrder.First();
                    }
                }
            }
            return helper;
        }

        /// <summary>
        /// Collects edge rings for the given edges by walking a quad strip from the first face of
        /// each edge; results of all walks are concatenated.
        /// </summary>
        internal List<int> GetEdgeRings(IEnumerable<int> edges)
        {
            if (edges == null)
            {
                // A null collection is rejected before any work.
                throw new ArgumentNullException(StringResources.GetString(22691));
            }
            var helper = new List<int>();
            foreach (var faceIndex in edges)
            {
                // Only the seed is checked against edges already collected, so two overlapping
                // walks can still contribute the same edge twice.
                if (!helper.Contains(faceIndex))
                {
                    // Enumerable.First throws if GetEdgeFaces returns no faces, so each edge must
                    // border at least one face.
                    var firstFace = _mFaces.GetEdgeFaces(faceIndex).First();
                    helper.AddRange(WalkQuadStrip(firstFace, faceIndex, false));
                }
            }
            return helper;
        }

        /// <summary>
        /// Projects every vertex used by the given faces onto basePlane through ProjectVertices.
        /// </summary>
        internal void ProjectFaceVertices(Plane basePlane, IEnumerable<int> faceIndexCollection)
        {
            if (faceIndexCollection == null)
            {
                throw new ArgumentNullException(StringResources.GetString(22718));
            }
            // Distinct vertex indices in first-seen order, so a vertex shared by several faces is
            // projected once.
            var indexes = new List<int>();
            foreach (var faceIndex in faceIndexCollection)
            {
                var verts = new List<int>(Faces[faceIndex].Vertices);
                foreach (var v in verts)
                {
                    if (!indexes.Contains(v))
                    {
                        indexes.Add(v);
                    }
                }
            }
            ProjectVertices(basePlane, indexes);
        }

        /// <summary>
        /// Extrudes the given edges: each edge's endpoints are copied and a quad joins the edge to
        /// its copy. Returns the indices of the edges between copied vertices, or null for an empty
        /// input.
        /// </summary>
        public List<int> ExtrudeEdges(List<int> edges)
        {
            if (edges.Count == 0)
            {
                return null;
            }
            var prevIndexs = new List<int>();
            // The new faces inherit crease status only when every input edge is a crease edge.
            var isCrease = true;
            foreach (var index in edges)
            {
                if (!Edges.CreaseEdges.Contains(index))
                {
                    isCrease = false;
                }
            }
            // Copies are keyed by point position, so edges sharing an endpoint reuse one copy and
            // the new quads stay connected. Distinct vertices at an identical position also share
            // one copy.
            var vertsHelper = new Dictionary<Point3d, int>();
            foreach (var faceIndex in edges)
            {
                var edgeVertices = Edges.GetEdgeVertices(faceIndex);
                var ax = new int[2];
                if (!vertsHelper.ContainsKey(Vertices[edgeVertices[0]].MPoint))
                {
                    // The copy is added at the same position as the original; this method does not
                    // move it.
                    var i = Vertices.AddPoint(Vertices[edgeVertices[0]].MPoint, false, 0);
                    ax[0] = i;
                    vertsHelper.Add(Vertices[edgeVertices[0]].MPoint, i);
                }
                else
                {
                    ax[0] = vertsHelper[Vertices[edgeVertices[0]].MPoint];
                }

                if (!vertsHelper.ContainsKey(Vertices[edgeVertices[1]].MPoint))
                {
                    var i = Vertices.AddPoint(Vertices[edgeVertices[1]].MPoint, false, 0);
                    ax[1] = i;
                    vertsHelper.Add(Vertices[edgeVertices[1]].MPoint, i);
                }
                else
                {
                    ax[1] = vertsHelper[Vertices[edgeVertices[1]].MPoint];
                }
                // For an edge with exactly one face, the quad's winding is taken from that face so
                // both faces traverse the shared edge in opposite directions.
                var faces = Faces.GetEdgeFaces(faceIndex);
                List<int> newFace;
                if (faces.Count == 1)
                {
                    var indexCollection = Faces[faces[0]].Vertices;
                    var indexC200 = indexCollection.FindIndex(t => t == edgeVertices[0]);
                    var indexC201 = indexCollection.FindIndex(t => t == edgeVertices[1]);
                    // Face [a,b,c,d] with edge (b,c): positions 1 and 2, so the else branch gives
                    // [c,b,b',c'], which walks c→b while the face walks b→c.
                    if (indexC200 > indexC201)
                    {
                        var ay = new[] 
                        { 
                            edgeVertices[0], edgeVertices[1], ax[1], ax[0]
                        };
                        newFace = new List<int>(ay);
                    }
                    else
                    {
                        var ay = new[] 
                        { 
                            edgeVertices[1], edgeVertices[0], ax[0], ax[1]
                        };
                        newFace = new List<int>(ay);
                    }

                    // Wrap-around pairs need flipping. For edge (d,a) in [a,b,c,d], positions 3
                    // and 0 give [d,a,a',d'], which is reversed to [d',a',a,d] so it walks a→d
                    // against the face's d→a.
                    if (indexC200 == 0 && indexC201 != 1 
                        || indexC201 == 0 && indexC200 != 1)
                    {
                        newFace.Reverse();
                    }
                }
                else
                {
                    // Edges with zero or several faces get a fixed vertex order with no
                    // orientation check.
                    var ay = new[] { edgeVertices[0], edgeVertices[1], ax[1], ax[0] };
                    newFace = new List<int>(ay);
                }
                // FindAndAddNewFace returns the index of the face for this vertex list, which is
                // used below to read its edges.
                var faceIndex1 = _mFaces.FindAndAddNewFace(newFace);

                bool ser;
                // The edge between the two copies is added to the result only when the EdgeKey
                // constructor reports true through its out flag.
                var edgeKey = new EdgeKey(ax[0], ax[1], out ser);
                if (ser)
                {
                    prevIndexs.Add(Edges.EdgeDirectory[edgeKey]);
                }
                // Every edge of the new quad is marked as crease when all input edges were
                // creases.
                if (isCrease)
                {
                    foreach (var edgeIndex in Faces[faceIndex1].GetEdgeList())
                    {
                        if (!Edges.CreaseEdges.Contains(edgeIndex))
                        {
                            Edges.CreaseEdges.Add(edgeIndex);
                        }
                    }
                }
            }
            return prevIndexs;
        }

        /// <summary>
        /// Closes holes described by a set of border edges. When they form exactly two open runs,
        /// the runs are bridged by one face; otherwise each run is filled by TryCloseLoop.
        /// </summary>
        public bool TryMergeLoops(List<int> faceIndexs)
        {
            List<List<int>> borders;
            // SplitIntoLoops removes entries from faceIndexs, so the caller's list is empty
            // afterwards.
            SplitIntoLoops(faceIndexs, out borders);
            // Bridging is attempted only for exactly two runs and only when ClassifyFaceLoop
            // reports neither as Closed.
            if (borders.Count == 2)
            {
                if (ClassifyFaceLoop(borders[0]) != LoopKind.Closed)
                {
                    if (ClassifyFaceLoop(borders[1]) != LoopKind.Closed)
                    {
                        var b0 = OrderLoopVertices(borders[0], true);
                        var b1 = OrderLoopVertices(borders[1], true);

                        // If either run cannot be ordered into a vertex chain, nothing is created
                        // and false is returned.
                        if (b0 == null || b1 == null)
                        {
                            return false;
                        }

                        // Midpoint of each chain's two ends; their difference gives the direction
                        // across the gap between the runs.
                        var vec0 = new
                                   {
                                       Pt =
                                           (Vertices[b0.First()].MPoint
                                            + Vertices[b0.Last()].MPoint) / 2
                                   };
                        var vec1 = new
                                   {
                                       Pt =
                                           (Vertices[b1.First()].MPoint
                                            + Vertices[b1.Last()].MPoint) / 2
                                   };
                        var v = vec0.Pt - vec1.Pt;
                        // A line through the first vertex of b0, parallel to the gap direction,
                        // finds which end of b1 lies opposite that vertex.
                        var line = new Line(Vertices[b0.First()].MPoint, v);

                        var len0 = line.DistanceTo(
                            Vertices[b1.First()].MPoint, false);

                        var len1 = line.DistanceTo(
                            Vertices[b1.Last()].MPoint, false);

                        // This local list of vertex indices shadows the Faces property for the
                        // rest of this block.
                        var Faces = new List<int>();
                        // If b1's first vertex lies nearer the line, it pairs with b0's first
                        // vertex. Appending b1 reversed then ends the ring next to where it began.
                        // For b0=[1,2,3] and b1=[7,8,9] with 7 opposite 1, the face is
                        // [1,2,3,9,8,7].
                        if (len0 < len1)
                        {
                            Faces.AddRange(b0);
                            for (var i = b1.Count - 1; i >= 0; i--)
                            {
                                Faces.Add(b1[i]);
                            }
                        }
                        else
                        {
                            Faces.AddRange(b0);
                            Faces.AddRange(b1);
                        }

                        var index = _mFaces.FindAndAddNewFace(Faces);

                        var faceCollection = new List<int>();
                        faceCollection.Add(index);

                        // The first edge of the first run is dissolved against the new face.
                        DissolveEdge(faceCollection, borders[0].First());

                        return true;
                    }
                }
            }
            // With one run, more than two, or a closed run, each run is filled separately. The
            // first failure returns false, and faces already created for earlier runs remain.
            foreach (var border in borders)
            {
                if (!TryCloseLoop(border))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills one run of border edges with a single new face and dissolves the first crease edge
        /// found on that face. Runs of zero or one edge are rejected.
        /// </summary>
        private bool TryCloseLoop(List<int> border, bool test = false)
        {
            if (border.Count <= 1)
            {
                return false;
            }
            // With test set, the run must first be confirmed as one connected group.
            if (test)
            {
                if (!IsSingleLoop(border))
                {
                    return false;
                }
            }

            // Orders the run's edges into a vertex sequence that becomes the new face's outline.
            var edgeIndexes = OrderLoopVertices(border, true);

            var index = _mFaces.FindAndAddNewFace(edgeIndexes);

            var ff = Faces[index].GetEdgeList();

            // Only the first crease edge of the new face, if any, is dissolved.
            var cr = ff.Exists(CheckEdgeIsCrease) ? ff.Find(CheckEdgeIsCrease) : -1;
            if (cr != -1)
            {
                var nf = new List<int>();
                nf.Add(index);
                DissolveEdge(nf, cr);
            }
            return true;
        }

        /// <summary>
        /// Reports whether the given edges form exactly one connected group. SplitIntoLoops empties
        /// the list passed in.
        /// </summary>
        private bool IsSingleLoop(List<int> border)
        {
            if (border == null)
            {
                throw new ArgumentNullException(StringResources.GetString(22735));
            }

            List<List<int>> loops;
            SplitIntoLoops(border, out loops);
            if (loops.Count != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits edge indices into connected groups using Edges.GetAdjacentEdges, consuming
        /// vertexIndexs as edges are assigned. Example: input [1,7,2,3] where 1 touches 2 and 2
        /// touches 3 yields [[1,2,3],[7]].
        /// </summary>
        private void SplitIntoLoops(List<int> vertexIndexs, out List<List<int>> outBorder)
        {
            if (vertexIndexs == null)
            {
                throw new ArgumentNullException(StringResources.GetString(18179));
            }
            int vtxIndex;
            outBorder = new List<List<int>>();
            // Empty input yields no groups; a single edge yields one group that is the input list
            // itself.
            if (vertexIndexs.Count == 0)
            {
                return;
            }
            if (vertexIndexs.Count == 1)
            {
                outBorder.Add(vertexIndexs);
                return;
            }
            while (vertexIndexs.Count > 0)
            {
                vtxIndex = vertexIndexs[0];
                vertexIndexs.RemoveAt(0);
                var border = new List<int>();

                // Neighbours of the seed that are still unassigned form the initial frontier.
                var borderColl = Edges.GetAdjacentEdges(vtxIndex);

                foreach (var v in borderColl)
                {
                    if (vertexIndexs.Contains(v))
                    {
                        border.Add(v);
                    }
                }

                // The list returned by GetAdjacentEdges is cleared and reused as the group being
                // built, starting with the seed.
                borderColl.Clear();
                borderColl.Add(vtxIndex);

                // A seed with no unassigned neighbour becomes a group of its own.
                if (border.Count == 0)
                {
                    outBorder.Add(borderColl);
                    continue;
                }

                vtxIndex = border.First();

                // Grows the group breadth first. Each frontier edge is moved into the group and
                // removed from the input, and only its neighbours that are unassigned, not grouped
                // and not already waiting join the frontier, so no edge is added twice.
                while (border.Count > 0)
                {
                    border.Remove(vtxIndex);
                    borderColl.Add(vtxIndex);
                    vertexIndexs.Remove(vtxIndex);

                    var nextCon = Edges.GetAdjacentEdges(vtxIndex);
                    border.AddRange(nextCon.Where(t => vertexIndexs.Contains(t) && !borderColl.Contains(t) && !border.Contains(t)));
                    if (border.Count != 0)
                    {
                        vtxIndex = border.First();
                    }
                }
                outBorder.Add(borderColl);
            }
        }

        /// <summary>
        /// Both overloads delegate to OffsetAlongFaceNormals, the second restricting it to the
        /// given border indices.
        /// </summary>
        internal void ApplyRelaxation(double value)
        {
            OffsetAlongFaceNormals(value);
        }

        internal void ApplyRelaxation(double value, List<int> borderIndexCollection)
        {
            OffsetAlongFaceNormals(value, borderIndexCollection);
        }

        /// <summary>
        /// Builds a copy of loop with vertexIndex placed between the two members of edgeIndexPair;
        /// the input loop is not changed.
        /// </summary>
        private void InsertVertexIntoLoop(int vertexIndex, int[] edgeIndexPair, List<int> loop, out List<int> result)
        {
            result = new List<int>();
            var firstPos = loop.FindIndex(t => t == edgeIndexPair[0]);
            var secondPos = loop.FindIndex(t => t == edgeIndexPair[1]);
            // When the pair spans the last and first positions, the vertex goes at the front. For
            // loop [4,8,9,2] and pair (2,4), the result is [v,4,8,9,2].
            if (firstPos == 0 && secondPos == loop.Count - 1
                || secondPos == 0 && firstPos == loop.Count - 1)
            {
                result.Add(vertexIndex);
                result.AddRange(loop);
                return;
            }
            var inserted = false;
            // Otherwise the vertex goes right after whichever pair member comes first: pair (8,9)
            // gives [4,8,v,9,2]. If neither member is present, the result is a plain copy.
            foreach (var index in loop)
            {
                result.Add(index);
                if (index == edgeIndexPair[0] || index == edgeIndexPair[1])
                {
                    if (!inserted)
                    {
                        inserted = true;
                        result.Add(vertexIndex);
                    }
                }
            }
        }

        #endregion Get
        #endregion Public methods
    }
}
