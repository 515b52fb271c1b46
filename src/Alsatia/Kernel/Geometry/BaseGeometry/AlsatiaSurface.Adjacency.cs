/*
		CLASS SUMMARY:
		==============
		This class is base structure of Alsatia mesh structure. A mesh contains three components,
		edges, faces and vertices.
	*/

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using Rhino.Geometry;
using System.Resources;
using System.Globalization;
using SurfaceTools;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        #region Methods
        /// <summary>
        /// Order a chain of edges into a list of vertices.
        /// </summary>
        /// <returns>Ordered list</returns>
        public List<int> OrderEdgeChain(List<int> cBaseFaces)
        {
            // Any exception thrown in the body, such as an index error from an empty list or an
            // out-of-range edge index, is caught below and rethrown as a plain Exception whose
            // message is Strings.MethodException followed by the original message.
            try
            {
                List<int> cResult = new List<int>();
                cResult.Add(_mEdges[cBaseFaces[0]].I);

                // Each edge is attached at whichever end of the chain holds one of its vertices.
                // Example with edges (0,1), (1,2), (3,0): [0] becomes [0,1], then [0,1,2]; for
                // (3,0) vertex 0 sits at index 0, not the tail index 2, so 3 is inserted at the
                // front, giving [3,0,1,2].
                foreach (int edgeIndex in cBaseFaces)
                {
                    // resultNumber is the chain length before this edge is added, so index
                    // resultNumber - 1 is the current tail.
                    int resultNumber = cResult.Count;
                    int edgeIStart = _mEdges[edgeIndex].I;
                    int edgeIEnd = _mEdges[edgeIndex].J;

                    // When both endpoints are already in the chain, the edge closes the loop, so
                    // the walk stops and any later edges are ignored.
                    if (cResult.Contains(edgeIStart))
                    {
                        if (cResult.Contains(edgeIEnd))
                        {
                            break;
                        }
                    }

                    if (cResult.Contains(edgeIStart))
                    {
                        int count = cResult.FindIndex(i =>
                           {
                               return i == edgeIStart;
                           });

                        // With a single vertex in the chain there is no separate head or tail yet,
                        // so the new vertex is appended; otherwise a shared vertex at the tail
                        // appends and any other position prepends.
                        if (resultNumber == 1 || count == resultNumber - 1)
                        {
                            cResult.Add(edgeIEnd);
                        }
                        else
                        {
                            cResult.Insert(0, edgeIEnd);
                        }
                    }
                    else
                    {
                        int count = cResult.FindIndex(i =>
                            {
                                return i == edgeIEnd;
                            });

                        if (resultNumber == 1 || count == resultNumber - 1)
                        {
                            cResult.Add(edgeIStart);
                        }
                        else
                        {
                            cResult.Insert(0, edgeIStart);
                        }
                    }
                }
                return cResult;
            }
            catch (Exception e)
            {
                throw new Exception(Strings.MethodException + e.Message.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Check if a list of edges in the ring are all boundary, non-boundary or partial.
        /// </summary>
        /// <param name="list">Input edge list</param>
        /// <returns>Type of the list</returns>
        public LoopKind ClassifyFaceLoop(List<int> list)
        {
            if (list == null)
                throw new ArgumentNullException(Strings.List);
            // A single entry rejected by IsEdgeIndexOutOfRange makes the whole list Invalid before
            // any adjacency is read.
            if (list.Count(IsEdgeIndexOutOfRange) > 0)
            {
                return LoopKind.Invalid;
            }
            int count = list.Count;
            // edgesOfFacesRingsAdjEdges gathers the faces of every edge in the list so that two
            // list edges sharing a face can be detected; edgesConnectionCount keeps, per edge, how
            // many of its adjacent edges are themselves in the list.
            List<int> edgesOfFacesRingsAdjEdges = new List<int>();
            List<int> edgesConnectionCount = new List<int>();
            bool hasBoundary = false;
            for (int i = 0; i < count; i++)
            {
                List<int> temp = new List<int>(_mEdges.GetAdjacentEdges(list[i]));
                // Only adjacent edges that are also in the list count. An edge with none is
                // detached from the rest, and one with more than two means the list branches, so
                // both cases are Invalid. Example: each of the three edges of a closed triangle
                // sees two list neighbours.
                List<int> edgenumber = temp.FindAll(list.Contains);
                edgesConnectionCount.Add(edgenumber.Count);
                if (edgenumber.Count > 2 || edgenumber.Count < 1)
                {
                    return LoopKind.Invalid;
                }
                // An edge with exactly one list neighbour is an end of an open chain.
                if (edgenumber.Count == 1)
                {
                    hasBoundary = true;
                }
                List<int> temp1 = Faces.GetEdgeFaces(list[i]);
                // A face reached from two different list edges returns Invalid, so no face may
                // border the loop twice.
                foreach (int item in temp1)
                {
                    if (edgesOfFacesRingsAdjEdges.Contains(item))
                    {
                        return LoopKind.Invalid;
                    }
                    edgesOfFacesRingsAdjEdges.Add(item);
                }
            }
            // Without any chain end, every edge has two list neighbours and the loop is Closed;
            // with ends present, more than two connection counts passing IsFirstIndex make it
            // Invalid, otherwise it is OpenBoundary.
            if (hasBoundary)
            {
                if (edgesConnectionCount.Count(IsFirstIndex) > 2)
                {
                    return LoopKind.Invalid;
                }
                return LoopKind.OpenBoundary;
            }
            return LoopKind.Closed;
        }

        /// <summary>
        /// Get the edges of the face regions.
        /// </summary>
        /// <param name="addToCreases">If the result edges are also added to the crease edges</param>
        /// <returns>Indices of the edges</returns>
        internal List<int> GetFaceRegionEdges(bool addToCreases = false)
        {
            List<List<int>> allComponents, borderEdgeGroups;
            // Get components and rings
            FindAllFaceRegions(out allComponents, out borderEdgeGroups);

            List<List<int>> result = new List<List<int>>();
            // FloodFill
            foreach (List<int> borderEdges in borderEdgeGroups)
            {
                // Each group is split into connected pieces: one piece is flooded from its first
                // remaining edge, its edges are removed from borderEdges, and the loop repeats
                // until the group is empty. The lists produced by FindAllFaceRegions are emptied
                // as a side effect.
                while (borderEdges.Count > 0)
                {
                    List<int> resultItem = new List<int>();
                    int tem = borderEdges[0];
                    List<int> stackList = new List<int>();
                    stackList.Add(tem);
                    // faceStackList is the same list object as stackList, not a copy; it serves as
                    // the flood-fill queue, read from the front.
                    List<int> faceStackList = stackList;
                    while (faceStackList.Count > 0)
                    {
                        tem = faceStackList.First();
                        faceStackList.Remove(tem);
                        borderEdges.Remove(tem);
                        resultItem.Add(tem);
                        // Neighbours come from _mEdges.GetAdjacentEdges. One is queued only if it
                        // belongs to the same border group, is not already queued and has not been
                        // collected, so each edge enters a piece once.
                        List<int> temp = new List<int>(_mEdges.GetAdjacentEdges(tem));
                        foreach (int item2 in temp)
                        {
                            if (!faceStackList.Contains(item2))
                            {
                                if (borderEdges.Contains(item2))
                                {
                                    if (!resultItem.Contains(item2))
                                    {
                                        faceStackList.Add(item2);
                                    }
                                }
                            }
                        }
                        // An empty queue means no more connected border edges remain, so the piece
                        // is complete and is stored.
                        if (faceStackList.Count == 0)
                        {
                            result.Add(resultItem);
                        }
                    }
                }
            }

            List<int> trueReturn = new List<int>();

            // The edges of every region are appended to trueReturn, so the returned list holds
            // the edges of all regions. When addToCreases is set, the edges of every region are added to
            // CreaseEdges without duplicates. With no regions, an empty list is returned.
            foreach (List<int> buffer in result)
            {
                List<int> regionEdges;
                // The edges that CollapseLoop produces from each collected piece, not the raw
                // piece, are what is appended to the result.
                CollapseLoop(buffer, out regionEdges);
                trueReturn.AddRange(regionEdges);
                if (addToCreases)
                {
                    foreach (int item2 in trueReturn)
                    {
                        if (!Edges.CreaseEdges.Contains(item2))
                        {
                            Edges.CreaseEdges.Add(item2);
                        }
                    }
                }
            }
            return trueReturn;
        }

        /// <summary>
        /// Get 1 ring faces.
        /// </summary>
        /// <param name="faceList">Initial faces</param>
        /// <returns>Return all 1 ring faces</returns>
        internal List<int> GetAdjacentFaces(List<int> faceList)
        {
            if (faceList == null)
                throw new ArgumentNullException("Base Faces can't be null!");

            // The result starts as a copy of the input, so the input faces keep their order at the
            // front and new faces follow in the order found; the caller's list is left unchanged.
            List<int> tempResult = new List<int>(faceList);

            foreach (int item in faceList)
            {
                // A face counts as a neighbour when it shares any vertex with an input face, not
                // just an edge, so the ring includes faces that touch only at a corner.
                foreach (int jtem in _mFaces[item].Vertices)
                {
                    List<int> ktem = Vertices.VertexFaces[jtem];
                    foreach (int t in ktem)
                    {
                        if (t != item)
                        {
                            // The Contains check keeps each added face unique; duplicates already
                            // present in faceList remain.
                            if (!tempResult.Contains(t))
                            {
                                tempResult.Add(t);
                            }
                        }
                    }
                }
            }

            return tempResult;
        }

        /// <summary>
        /// Line level 1 ring
        /// </summary>
        /// <param name="faceList">Edge list</param>
        /// <returns>Edges with their 1 ring edges</returns>
        internal List<int> GetAdjacentEdges(List<int> faceList)
        {
            // As in GetAdjacentFaces, the result begins with a copy of the input edges and grows
            // with edges that touch either endpoint.
            List<int> tempResult = new List<int>(faceList);
            foreach (int item in faceList)
            {
                List<int> tem = new List<int>(_mVertexs.ConnectedVertexs[_mEdges[item].I]);
                foreach (int jtem in tem)
                {
                    int conEdge = _mEdges.FindEdgeIndex(_mEdges[item].I, jtem);
                    if (conEdge != -1)
                    {
                        if (conEdge != item)
                        {
                            if (!tempResult.Contains(conEdge))
                            {
                                if (!tempResult.Contains(conEdge))
                                {
                                    tempResult.Add(conEdge);
                                }
                            }
                        }
                    }
                }
                // The same lookup is repeated around endpoint J, so edges meeting at either end
                // are found.
                tem = new List<int>(_mVertexs.ConnectedVertexs[_mEdges[item].J]);
                foreach (int ktem in tem)
                {
                    int conEdge = _mEdges.FindEdgeIndex(_mEdges[item].J, ktem);
                    if (conEdge != -1 && conEdge != item)
                    {
                        if (!tempResult.Contains(conEdge))
                        {
                            if (!tempResult.Contains(conEdge))
                            {
                                tempResult.Add(conEdge);
                            }
                        }
                    }
                }
            }

            return tempResult;
        }

        /// <summary>
        /// Expand selected vertex list by its connected vertices.
        /// </summary>
        /// <param name="cSelectedVertices">Selected vertices</param>
        /// <returns>Indices of expanded selected vertices</returns>
        internal List<int> GetNeighbourVertices(List<int> cSelectedVertices)
        {
            if (cSelectedVertices == null)
                throw new ArgumentNullException("Selected Edges can't be null!");
            // Input vertices stay first, in input order; each vertex joined to an input vertex and
            // not itself in the input is added once.
            List<int> tempResult = new List<int>(cSelectedVertices);
            foreach (int item in cSelectedVertices)
            {
                List<int> tem = new List<int>(_mVertexs.ConnectedVertexs[item]);
                foreach (int jtem in tem)
                {
                    if (!cSelectedVertices.Contains(jtem))
                    {
                        if (!tempResult.Contains(jtem))
                        {
                            tempResult.Add(jtem);
                        }
                    }
                }
            }
            return tempResult;
        }

        /// <summary>
        /// Remove faces that neighbour a face outside the list.
        /// </summary>
        /// <param name="cSelectedList">Selected faces list</param>
        /// <returns>Indices of other faces</returns>
        internal List<int> PruneIsolatedFaces(List<int> cSelectedList)
        {
            if (cSelectedList == null)
                throw new ArgumentNullException("Edge list can't be null!");

            // tempResult gathers the faces to drop. A face is marked once for each of its edges
            // that has another face outside the selection, so it can appear several times.
            List<int> tempResult = new List<int>();
            foreach (int item in cSelectedList)
            {
                foreach (int edge in _mFaces[item].GetEdgeList())
                {
                    List<int> faces = _mFaces.GetEdgeFaces(edge);
                    // Only faces on the edge other than the current one are checked, so an edge
                    // with no other face never marks the face.
                    List<int> otherFaces = faces.Where(f => f != item).ToList();
                    if (otherFaces.Any(f => !cSelectedList.Contains(f)))
                    {
                        tempResult.Add(item);
                    }
                }
            }

            // The removal edits the caller's list in place and returns that same object. Example:
            // selecting faces 0, 1, 2 where face 2 shares an edge with unselected face 5 leaves
            // [0, 1].
            foreach (int item in tempResult)
            {
                bool temp = cSelectedList.Remove(item);
            }

            return cSelectedList;
        }

        /// <summary>
        /// Remove items connected to items outside the list.
        /// </summary>
        /// <param name="cSelectedList">Selected list</param>
        /// <returns>Indices of remaining items</returns>
        internal List<int> RemoveIsolatedEdges(List<int> cSelectedList)
        {
            // Entries are used as face indices: a face is chosen for removal when any face listed
            // in its EdgeSharedFaces lies outside cSelectedList.
            var tt1 = from item in cSelectedList
                      select new KeyValuePair<int, List<int>>(item, _mFaces[item].EdgeSharedFaces.ToList()) into jtem
                      where jtem.Value.Any(f => !cSelectedList.Contains(f))
                      select jtem;

            // ToList runs the deferred query fully before any removal, so the where test sees the
            // original selection; evaluating it lazily while removing would change the result
            // midway and alter the list being enumerated.
            List<int> tt = tt1.Select(t => t.Key).ToList();
            // As in PruneIsolatedFaces, the caller's list is edited in place and returned.
            foreach (int ktem in tt)
            {
                bool temp = cSelectedList.Remove(ktem);
            }


            return cSelectedList;
        }

        /// <summary>
        /// Expand face list along quad strips.
        /// </summary>
        /// <param name="cFaceList">Face list</param>
        /// <param name="type">Type of search</param>
        /// <returns>Search results</returns>
        internal List<int> CollectQuadStripFaces(List<int> cFaceList, GrowDirection type)
        {
            if (cFaceList == null)
                throw new ArgumentNullException("Face List can't be null!");

            // Seeds stay in the result. Only quad seeds are grown, and non-quad seeds contribute
            // only themselves; strip faces found from different seeds are merged without repeats.
            List<int> tempResult = new List<int>(cFaceList);
            foreach (int item in cFaceList)
            {
                if (_mFaces[item].MIsQuad)
                {
                    List<int> temp = GetQuadStripFaces(item, type);
                    foreach (int jtem in temp)
                    {
                        if (!tempResult.Contains(jtem))
                        {
                            tempResult.Add(jtem);
                        }
                    }
                }
            }

            return tempResult;
        }
        // Expand
        private List<int> GetQuadStripFaces(int face, GrowDirection type)
        {
            List<int> cEdges = new List<int>(_mFaces[face].MEdges);
            int selectEdge = -1;
            // NextEdge starts from the face's second edge and PreviousEdge from its first; any
            // other GrowDirection value leaves selectEdge at -1.
            switch (type)
            {
                case GrowDirection.NextEdge:
                    selectEdge = cEdges[1];
                    break;
                case GrowDirection.PreviousEdge:
                    selectEdge = cEdges[0];
                    break;
            }
            // Only the face list is wanted here, so returnFaces is passed as true.
            return WalkQuadStrip(face, selectEdge, true);
        }
        // FloodFill
        private List<int> WalkQuadStrip(int face, int edge, bool returnFaces = true)
        {
            // result collects the faces visited, and crossedEdges collects the edges crossed.
            // faceStackList and edgeStackList form one queue of (face, entry edge) pairs. They are
            // always added to together and read from the front together, so they must stay the
            // same length.
            List<int> result = new List<int>();
            List<int> crossedEdges = new List<int>();
            List<int> stackList = new List<int>();
            stackList.Add(face);

            List<int> TempStackList = new List<int>();
            TempStackList.Add(edge);

            List<int> faceStackList = stackList;
            List<int> edgeStackList = TempStackList;
            while (faceStackList.Count > 0)
            {
                // The front face and its entry edge are read together; Remove then deletes the
                // first matching entry of each list, which is the front one just read.
                int tem = faceStackList.First();
                edge = edgeStackList.First();
                if (!crossedEdges.Contains(edge))
                {
                    crossedEdges.Add(edge);
                }
                result.Add(tem);
                bool Nt = faceStackList.Remove(tem);
                bool Et = edgeStackList.Remove(edge);
                // Every dequeued face is recorded, but only quads are expanded, so a non-quad face
                // ends the strip in that direction.
                if (_mFaces[tem].MIsQuad)
                {
                    List<int> cEdges = new List<int>(_mFaces[tem].MEdges);
                    int[] k = _mEdges.GetEdgeVertices(edge);
                    int orderEdge = -1;
                    // The edge opposite the entry edge is the one that shares no vertex with it.
                    // Example: in a quad a,b,c,d entered through a-b, edges b-c and d-a each share
                    // a vertex, so c-d is picked.
                    foreach (int item in cEdges)
                    {
                        if (item != edge)
                        {
                            int[] p = _mEdges.GetEdgeVertices(item);
                            if (k[0] != p[0] && k[0] != p[1] && k[1] != p[0] && k[1] != p[1])
                            {
                                orderEdge = item;
                                break;
                            }
                        }
                    }
                    // With no opposite edge found, the whole walk ends here, leaving any queued
                    // faces unvisited.
                    if (orderEdge == -1)
                    {
                        break;
                    }
                    // Faces across the opposite edge are queued with that edge as their entry,
                    // which carries the strip forward.
                    List<int> cFaces = _mFaces.GetEdgeFaces(orderEdge);
                    foreach (int item in cFaces)
                    {
                        if (!result.Contains(item))
                        {
                            if (!faceStackList.Contains(item))
                            {
                                faceStackList.Add(item);
                                edgeStackList.Add(orderEdge);
                                continue;
                            }
                        }

                        if (!crossedEdges.Contains(orderEdge))
                        {
                            crossedEdges.Add(orderEdge);
                        }
                    }
                    // Faces on the entry edge are queued too, keeping the entry edge as their
                    // entry, so the strip also grows back the other way from the seed face.
                    List<int> nCFaces = _mFaces.GetEdgeFaces(edge);
                    foreach (int item in nCFaces)
                    {
                        if (!result.Contains(item))
                        {
                            if (!faceStackList.Contains(item))
                            {
                                faceStackList.Add(item);
                                edgeStackList.Add(edge);
                                continue;
                            }
                        }

                        if (!crossedEdges.Contains(orderEdge))
                        {
                            crossedEdges.Add(orderEdge);
                        }
                    }
                }
            }

            // When returnFaces is false, the edges crossed during the walk are returned instead of
            // the faces.
            if (returnFaces)
            {
                return result;
            }

            return crossedEdges;
        }

        /// <summary>
        /// Remove edges that touch an edge outside the list.
        /// </summary>
        /// <param name="cSelectedList">Selected edges list</param>
        /// <returns>Indices of remaining edges</returns>
        internal List<int> RemoveBoundaryEdges(List<int> cSelectedList)
        {
            // tempResult collects the edges to drop; each edge is marked at most once because the
            // check breaks on the first outside neighbour.
            List<int> tempResult = new List<int>();

            foreach (int item in cSelectedList)
            {
                List<int> temp = new List<int>();
                // Neighbours are found as in GetAdjacentEdges: every vertex connected to an
                // endpoint is paired with it and looked up, skipping -1 and the edge itself.
                List<int> tempVertices = new List<int>(_mVertexs.ConnectedVertexs[_mEdges[item].I]);
                foreach (int titem in tempVertices)
                {
                    int con = _mEdges.FindEdgeIndex(_mEdges[item].I, titem);
                    if (con != -1 && con != item)
                    {
                        temp.Add(con);
                    }
                }
                tempVertices = new List<int>(_mVertexs.ConnectedVertexs[_mEdges[item].J]);
                foreach (int titem in tempVertices)
                {
                    int con = _mEdges.FindEdgeIndex(_mEdges[item].J, titem);
                    if (con != -1 && con != item)
                    {
                        temp.Add(con);
                    }
                }

                foreach (int titem in temp)
                {
                    if (!cSelectedList.Contains(titem))
                    {
                        tempResult.Add(item);
                        break;
                    }
                }
            }

            // The caller's list is changed in place and returned. Example: selecting edges a, b, c
            // in a row where c also meets an unselected edge d removes only c, provided a and b
            // touch no unselected edge.
            foreach (int item in tempResult)
            {
                bool temp = cSelectedList.Remove(item);
            }

            return cSelectedList;
        }
        #endregion
    }
}
