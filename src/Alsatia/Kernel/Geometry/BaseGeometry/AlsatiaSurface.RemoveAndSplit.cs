/*
 * Removes faces from an indexed polygon surface while keeping its cross-referenced index tables
 * consistent, recomputes per-vertex normals and bounds, and splits edges by inserting a vertex.
 * RemoveFace detaches the face from the edge-to-face and vertex-to-face maps and deletes edges
 * that no face uses any more. It also deletes vertices left with no connections. After each
 * deletion it shifts every stored index above the deleted one down by one, across face edge and
 * vertex lists, edge endpoints, the crease list, the edge lookup dictionary and the adjacency
 * maps. Batch removal renumbers the pending face indices after each single removal. Edge splitting
 * appends the replacement faces first and only then removes the originals through RemoveFaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino;

namespace Alsatia.Kernel.Geometry.BaseGeometry
{
    public partial class AlsatiaSurface : IDisposable
    {
        /// <summary>
        /// 删除一个面
        /// </summary>
        public bool RemoveFace(int faceIndex)
        {
            // Valid indices run from 0 to Count - 1. Anything else throws before any table is
            // changed, so a failed call leaves the surface untouched.
            if (faceIndex < 0 || faceIndex > _mFaces.Count - 1)
                throw new Exception("索引超出范围！");

            //删除面索引
            foreach (var item in _mFaces.EdgeFaces)
            {
                // The face is detached from every adjacency list first, so the filter below sees
                // an empty face list exactly for edges that no remaining face shares. List.Remove
                // drops only the first matching entry.
                item.Value.Remove(faceIndex);
            }
            foreach (var vertexFace in _mVertexs.VertexFaces)
            {
                vertexFace.Value.Remove(faceIndex);
            }

            //删除边索引
            List<int> faceEdges = _mFaces[faceIndex].GetEdgeList().Where(e => e != -1 && _mFaces.GetEdgeFaces(e).Count == 0).OrderByDescending(e => e).ToList();
            // Only the edges of this face that no remaining face uses are removed, highest index
            // first. The -1 entries were filtered out above.
            for (int i = 0; i < faceEdges.Count; i++)
            {
                // After RemoveEdge, each edge index above the removed one names a slot one lower,
                // so every other face's edge list is decremented. The face being deleted is
                // skipped because its edge list is not read again once faceEdges has been built.
                _mEdges.RemoveEdge(faceEdges[i]);
                for (int j = 0; j < _mFaces.Count; j++)
                {
                    if (j != faceIndex)
                    {
                        for (int k = 0; k < _mFaces[j].MEdges.Count; k++)
                        {
                            if (_mFaces[j].MEdges[k] > faceEdges[i])
                            {
                                _mFaces[j].MEdges[k]--;
                            }
                        }
                    }
                }

                // EdgeFaces is keyed by edge index, so the removed key is dropped and the map is
                // rebuilt with larger keys shifted down. For example, with edge 4 removed, key 7
                // becomes 6 and key 3 stays 3. Building a new dictionary avoids key clashes that
                // shifting keys in place would cause.
                _mFaces.EdgeFaces.Remove(faceEdges[i]);
                Dictionary<int, List<int>> newEdgeFaces = new Dictionary<int, List<int>>();
                foreach (var item in _mFaces.EdgeFaces)
                {
                    int newKey;
                    if (item.Key > faceEdges[i])
                    {
                        newKey = item.Key - 1;
                    }
                    else
                    {
                        newKey = item.Key;
                    }
                    newEdgeFaces.Add(newKey, new List<int>(item.Value));
                }
                _mFaces.EdgeFaces = newEdgeFaces;

                // k1 remembers the position of the crease entry equal to the removed edge. That
                // entry is removed only after the loop, so the positions stay fixed while larger
                // crease indices are decremented.
                int k1 = -1;
                for (int j = 0; j < _mEdges.CreaseEdges.Count; j++)
                {
                    if (_mEdges.CreaseEdges[j] == faceEdges[i])
                    {
                        k1 = j;
                    }
                    else if (_mEdges.CreaseEdges[j] > faceEdges[i])
                    {
                        _mEdges.CreaseEdges[j]--;
                    }
                }
                if (k1 != -1)
                {
                    _mEdges.CreaseEdges.RemoveAt(k1);
                }

                //更改边索引
                for (int j = i + 1; j < faceEdges.Count; j++)
                {
                    if (faceEdges[j] > faceEdges[i])
                    {
                        faceEdges[j]--;
                    }
                }
            }

            //删除顶点索引
            for (int i = 0; i < _mFaces[faceIndex].MVertex.Count; i++)
            {
                // A vertex of the removed face is deleted only when its ConnectedVertexs list is
                // empty. Vertices still joined to other geometry keep their index.
                int currVertIndex = _mFaces[faceIndex].MVertex[i];
                if (_mVertexs.ConnectedVertexs[currVertIndex].Count == 0)
                {
                    // The removed vertex's key must be dropped before the rebuild below. Otherwise
                    // the shifted key currVertIndex + 1 would map onto currVertIndex, which would
                    // still be present, and Dictionary.Add would throw on the duplicate.
                    _mEdges.VertexEdges.Remove(currVertIndex);
                    _mVertexs.RemoveVertexAt(currVertIndex);
                    // Edge endpoints are vertex indices, so any endpoint above the removed vertex
                    // moves down by one to keep pointing at the same point.
                    for (int j = 0; j < _mEdges.Count; j++)
                    {
                        if (_mEdges[j].I > currVertIndex)
                        {
                            _mEdges[j].I--;
                        }

                        if (_mEdges[j].J > currVertIndex)
                        {
                            _mEdges[j].J--;
                        }
                    }

                    // The edge lookup is keyed by endpoint pairs and must be rebuilt with the same
                    // comparer. For example, with vertex 5 removed, key (2, 9) becomes (2, 8). The
                    // stored edge indices are unchanged because no edge is removed in this branch,
                    // and the reversed flag is not used here.
                    Dictionary<EdgeKey, int> newEdgeDic = new Dictionary<EdgeKey, int>(new EdgeKey.EqualityComparer());
                    foreach (var item in _mEdges.EdgeDirectory)
                    {
                        int m = item.Key.I;
                        int n = item.Key.J;

                        if (m > currVertIndex)
                        {
                            m--;
                        }
                        if (n > currVertIndex)
                        {
                            n--;
                        }

                        int index = item.Value;
                        bool reversed;
                        EdgeKey key = new EdgeKey(m, n, out reversed);
                        newEdgeDic.Add(key, index);
                    }
                    _mEdges.EdgeDirectory = newEdgeDic;

                    Dictionary<int, List<int>> newVertEdges = new Dictionary<int, List<int>>();
                    foreach (var item in _mEdges.VertexEdges)
                    {
                        List<int> oldList = new List<int>(item.Value);
                        
                        int newKey;
                        if (item.Key > currVertIndex)
                        {
                            newKey = item.Key - 1;
                        }
                        else
                        {
                            newKey = item.Key;
                        }
                        newVertEdges.Add(newKey, oldList);
                    }
                    _mEdges.VertexEdges = newVertEdges;
                    // This loop includes the face being removed, so the later iterations of the
                    // outer loop read already-shifted indices for that face's remaining vertices.
                    // For example, if the face holds [3, 7] and vertex 3 is removed, 7 becomes 6
                    // before it is read.
                    for (int j = 0; j < _mFaces.Count; j++)
                    {
                        for (int k = 0; k < _mFaces[j].MVertex.Count; k++)
                        {
                            if (_mFaces[j].MVertex[k] > currVertIndex)
                            {
                                _mFaces[j].MVertex[k]--;
                            }
                        }
                    }
                }
            }
            // Once the face leaves the list, face indices above it shift down in both adjacency
            // maps, while the keys stay as they are because they are edge and vertex indices. For
            // example, with face 2 removed, the list [1, 4] becomes [1, 3].
            _mFaces.RemoveAt(faceIndex);
            Dictionary<int, List<int>> newEdgeFaces_ = new Dictionary<int, List<int>>();
            foreach (var item in _mFaces.EdgeFaces)
            {
                int key = item.Key;
                List<int> newList = new List<int>();
                foreach (var item_ in item.Value)
                {
                    if (item_ > faceIndex)
                    {
                        newList.Add(item_ - 1);
                    }
                    else
                    {
                        newList.Add(item_);
                    }
                }
                newEdgeFaces_.Add(key, newList);
            }
            _mFaces.EdgeFaces = newEdgeFaces_;

            Dictionary<int, List<int>> newVertFaces = new Dictionary<int, List<int>>();
            foreach (var item in _mVertexs.VertexFaces)
            {
                int key = item.Key;
                List<int> newList = new List<int>();
                foreach (var item2 in item.Value)
                {
                    if (item2 > faceIndex)
                    {
                        newList.Add(item2 - 1);
                    }
                    else
                    {
                        newList.Add(item2);
                    }
                }
                newVertFaces.Add(key, newList);
            }
            _mVertexs.VertexFaces = newVertFaces;
            // The method only returns true; the range check is its only failure path, and that
            // path throws instead.
            return true;
        }

        /// <summary>
        /// 删除一个面
        /// </summary>
        private bool RemoveFace(int faceIndex, ref List<List<int>> facesIndex)
        {
            // This overload mirrors the public RemoveFace step for step. Its one addition is that
            // it remaps the caller's vertex-index lists inside the vertex-removal branch.
            if (faceIndex < 0 || faceIndex > _mFaces.Count - 1)
                throw new Exception("索引超出范围！");

            //删除面索引
            foreach (var item in _mFaces.EdgeFaces)
            {
                item.Value.Remove(faceIndex);
            }
            foreach (var vertexFace in _mVertexs.VertexFaces)
            {
                vertexFace.Value.Remove(faceIndex);
            }

            //删除边索引
            List<int> faceEdges = _mFaces[faceIndex].GetEdgeList().Where(e => e != -1 && _mFaces.GetEdgeFaces(e).Count == 0).OrderByDescending(e => e).ToList();
            for (int i = 0; i < faceEdges.Count; i++)
            {
                _mEdges.RemoveEdge(faceEdges[i]);
                for (int j = 0; j < _mFaces.Count; j++)
                {
                    if (j != faceIndex)
                    {
                        for (int k = 0; k < _mFaces[j].MEdges.Count; k++)
                        {
                            if (_mFaces[j].MEdges[k] > faceEdges[i])
                            {
                                _mFaces[j].MEdges[k]--;
                            }
                        }
                    }
                }

                _mFaces.EdgeFaces.Remove(faceEdges[i]);
                Dictionary<int, List<int>> newEdgeFaces = new Dictionary<int, List<int>>();
                foreach (var item in _mFaces.EdgeFaces)
                {
                    int newKey;
                    if (item.Key > faceEdges[i])
                    {
                        newKey = item.Key - 1;
                    }
                    else
                    {
                        newKey = item.Key;
                    }
                    newEdgeFaces.Add(newKey, new List<int>(item.Value));
                }
                _mFaces.EdgeFaces = newEdgeFaces;

                int k1 = -1;
                for (int j = 0; j < _mEdges.CreaseEdges.Count; j++)
                {
                    if (_mEdges.CreaseEdges[j] == faceEdges[i])
                    {
                        k1 = j;
                    }
                    else if (_mEdges.CreaseEdges[j] > faceEdges[i])
                    {
                        _mEdges.CreaseEdges[j]--;
                    }
                }
                if (k1 != -1)
                {
                    _mEdges.CreaseEdges.RemoveAt(k1);
                }

                //更改边索引
                for (int j = i + 1; j < faceEdges.Count; j++)
                {
                    if (faceEdges[j] > faceEdges[i])
                    {
                        faceEdges[j]--;
                    }
                }
            }

            //删除顶点索引
            for (int i = 0; i < _mFaces[faceIndex].MVertex.Count; i++)
            {
                int currVertIndex = _mFaces[faceIndex].MVertex[i];
                if (_mVertexs.ConnectedVertexs[currVertIndex].Count == 0)
                {
                    _mEdges.VertexEdges.Remove(currVertIndex);
                    _mVertexs.RemoveVertexAt(currVertIndex);
                    for (int j = 0; j < _mEdges.Count; j++)
                    {
                        if (_mEdges[j].I > currVertIndex)
                        {
                            _mEdges[j].I--;
                        }

                        if (_mEdges[j].J > currVertIndex)
                        {
                            _mEdges[j].J--;
                        }
                    }

                    Dictionary<EdgeKey, int> newEdgeDic = new Dictionary<EdgeKey, int>(new EdgeKey.EqualityComparer());
                    foreach (var item in _mEdges.EdgeDirectory)
                    {
                        int m = item.Key.I;
                        int n = item.Key.J;

                        if (m > currVertIndex)
                        {
                            m--;
                        }
                        if (n > currVertIndex)
                        {
                            n--;
                        }

                        int index = item.Value;
                        bool reversed;
                        EdgeKey key = new EdgeKey(m, n, out reversed);
                        newEdgeDic.Add(key, index);
                    }
                    _mEdges.EdgeDirectory = newEdgeDic;

                    Dictionary<int, List<int>> newVertEdges = new Dictionary<int, List<int>>();
                    foreach (var item in _mEdges.VertexEdges)
                    {
                        List<int> oldList = new List<int>(item.Value);

                        int newKey;
                        if (item.Key > currVertIndex)
                        {
                            newKey = item.Key - 1;
                        }
                        else
                        {
                            newKey = item.Key;
                        }
                        newVertEdges.Add(newKey, oldList);
                    }
                    _mEdges.VertexEdges = newVertEdges;
                    
                    for (int j = 0; j < _mFaces.Count; j++)
                    {
                        for (int k = 0; k < _mFaces[j].MVertex.Count; k++)
                        {
                            if (_mFaces[j].MVertex[k] > currVertIndex)
                            {
                                _mFaces[j].MVertex[k]--;
                            }
                        }
                    }

                    // Caller-held vertex index lists are shifted to match the vertex list, and their
                    // references to the removed vertex become -1. A null argument skips this step.
                    if (facesIndex != null)
                    {
                        // Only the contents of the lists are changed; the ref argument itself is
                        // never reassigned. An entry already set to -1 by an earlier removal stays
                        // -1, because it is neither greater than nor equal to any vertex index.
                        foreach (var faceIndexs in facesIndex)
                        {
                            for (int j = 0; j < faceIndexs.Count; j++)
                            {
                                if (faceIndexs[j] > currVertIndex)
                                {
                                    faceIndexs[j]--;
                                }
                                else if (faceIndexs[j] == currVertIndex)
                                {
                                    faceIndexs[j] = -1;
                                }
                            }
                        }
                    }
                }
            }
            _mFaces.RemoveAt(faceIndex);
            Dictionary<int, List<int>> newEdgeFaces_ = new Dictionary<int, List<int>>();
            foreach (var item in _mFaces.EdgeFaces)
            {
                int key = item.Key;
                List<int> newList = new List<int>();
                foreach (var item_ in item.Value)
                {
                    if (item_ > faceIndex)
                    {
                        newList.Add(item_ - 1);
                    }
                    else
                    {
                        newList.Add(item_);
                    }
                }
                newEdgeFaces_.Add(key, newList);
            }
            _mFaces.EdgeFaces = newEdgeFaces_;

            Dictionary<int, List<int>> newVertFaces = new Dictionary<int, List<int>>();
            foreach (var item in _mVertexs.VertexFaces)
            {
                int key = item.Key;
                List<int> newList = new List<int>();
                foreach (var item2 in item.Value)
                {
                    if (item2 > faceIndex)
                    {
                        newList.Add(item2 - 1);
                    }
                    else
                    {
                        newList.Add(item2);
                    }
                }
                newVertFaces.Add(key, newList);
            }
            _mVertexs.VertexFaces = newVertFaces;
            return true;
        }

        public void RemoveFaces(List<int> facesIndex)
        {
            // Unlike RemoveFacesAndRemap, a null or empty list is treated as an error and throws.
            if (facesIndex == null || facesIndex.Count == 0)
            {
                throw new Exception("待删除面不存在！");
            }
            for (int i = 0; i < facesIndex.Count; i++)
            {
                // The caller's list is renumbered in place after each removal, so every entry
                // keeps naming the same face. For example, [2, 5, 7] becomes [2, 4, 6] after face
                // 2 goes, then [2, 4, 5] after face 4 (originally 5) goes, and then face 5
                // (originally 7) is removed. A repeated index is not decremented, so its second
                // occurrence removes whichever face has moved into that slot.
                bool r = RemoveFace(facesIndex[i]);
                if (r)
                {
                    for (int j = i + 1; j < facesIndex.Count; j++)
                    {
                        if (facesIndex[j] > facesIndex[i])
                        {
                            facesIndex[j]--;
                        }
                    }
                }
            }
        }

        private void RemoveFacesAndRemap(List<int> facesIndex, List<int> pullrail, ref List<List<int>> railsIndex)
        {
            // A null list is a silent no-op here.
            if (facesIndex == null)
            {
                return;
            }

            if (pullrail == null)
            {
                // The replacement list is local to this method, so a null argument simply means
                // that no face indices are tracked or reported back.
                pullrail = new List<int>();
            }

            for (int i = 0; i < facesIndex.Count; i++)
            {
                // Vertex indices in railsIndex are shifted by RemoveFace itself. Entries that
                // named a deleted vertex come back as -1.
                bool r = RemoveFace(facesIndex[i],ref railsIndex);
                if (r)//删除了
                {
                    // The pullrail entries are face indices, so they shift against the deleted
                    // face index. For example, with face 2 deleted, [1, 4] becomes [1, 3]. An
                    // entry equal to the deleted index is left unchanged.
                    int deletedIndex = facesIndex[i];
                    for (int j = i + 1; j < facesIndex.Count; j++)
                    {
                        if (facesIndex[j] > facesIndex[i])
                        {
                            facesIndex[j]--;
                        }
                    }

                    for (int j = 0; j < pullrail.Count; j++)
                    {
                        if (pullrail[j] > deletedIndex)
                        {
                            pullrail[j]--;
                        }
                    }
                }
            }
        }

        public void UpdateVertexNormals()
        {
            if (_mFaces == null)
                return;

            // The face normals are refreshed first, because each vertex normal is built from them.
            _mFaces.CalcFaceNormals();

            for (int i = 0; i < _mVertexs.Count; i++)
            {
                Vector3d normal = new Vector3d();
                int numfaces = 0;
                // VertexFaces is indexed by vertex position, so every vertex 0..Count-1 needs an
                // entry here or the lookup throws.
                foreach (var faceIndex in _mVertexs.VertexFaces[i])
                {
                    normal += _mFaces[faceIndex].Normal;
                    numfaces++;
                }
                // The result is the arithmetic mean of the adjacent face normals and is not
                // rescaled to unit length. For example, two perpendicular unit normals average to
                // a vector of length about 0.707. A vertex with no faces divides 0 by 0, which
                // gives NaN components.
                normal /= (double)numfaces;
                _mVertexs[i].MNormal = normal;
            }
        }

        public BoundingBox ComputeBounds()
        {
            // Without a vertex list, the default BoundingBox value is returned instead of a box
            // built from points.
            if (_mVertexs == null)
            {
                return default(BoundingBox);
            }

            // The box is axis-aligned over every stored vertex position, including vertices that
            // no face uses.
            return new BoundingBox(_mVertexs.GetPoints());
        }

        private void SplitEdge(int edgeIndex, Point3d pt)
        {
            // Out-of-range edge indices are ignored without changing anything.
            if (edgeIndex < 0 || edgeIndex >= _mEdges.Count)
                return;

            // These are the faces that share the edge. Each one is replaced by a copy whose vertex
            // loop includes the new point.
            List<int> edgeFaces = _mFaces.GetEdgeFaces(edgeIndex);
            // The point is appended as a new vertex. Its index vfIndex is used for every
            // replacement face, so all of them share the same inserted vertex.
            int vfIndex = _mVertexs.AddPoint(pt, false, 0.0);
            int[] edgeVerts = _mEdges.GetEdgeVertices(edgeIndex);

            foreach (var item in edgeFaces)
            {
                List<int> oneFaceVerts = this.Faces[item].Vertices;
                List<int> newVerts;
                // InsertVertexIntoLoop receives the edge's two endpoints and the face's vertex
                // loop, and returns the loop with vfIndex placed between them. The result is
                // appended as a new face at the end of the face list.
                InsertVertexIntoLoop(vfIndex, edgeVerts, oneFaceVerts, out newVerts);
                this.Faces.AddFace(newVerts);
            }

            // The new faces were appended after the old ones, so the old indices in edgeFaces are
            // still valid when they are removed here. If the edge has no faces, RemoveFaces throws
            // on the empty list after the point has already been added.
            RemoveFaces(edgeFaces);
        }
        
        public void SplitEdge(int edgeIndex)
        {
            if (edgeIndex < 0 || edgeIndex >= _mEdges.Count)
            {
                return;
            }

            // The new point is the midpoint of the edge's two endpoints. For example, (0, 0, 0)
            // and (2, 4, 0) give (1, 2, 0).
            Point3d pt = (_mVertexs[_mEdges[edgeIndex].I].MPoint + _mVertexs[_mEdges[edgeIndex].J].MPoint) / 2.0;
            SplitEdge(edgeIndex, pt);
        }

        public void SplitEdgesByVertices(IEnumerable<int> edgesIndex)
        {
            // The endpoint pairs are captured before any split happens, because each split
            // renumbers faces and edges. The pairs are then looked up again through EdgeDirectory
            // to find the edge's current index.
            List<int[]> edges = edgesIndex.Select(i => _mEdges.GetEdgeVertices(i)).ToList();
            foreach (var edge in edges)
            {
                bool r;
                EdgeKey edgeKey = new EdgeKey(edge[0], edge[1], out r);
                // Only pairs for which the EdgeKey constructor sets its out flag to true are
                // split. The lookup below throws if the pair is no longer present in
                // EdgeDirectory.
                if (r)
                {
                    SplitEdge(_mEdges.EdgeDirectory[edgeKey]);
                }
            }
        }
    }
}
