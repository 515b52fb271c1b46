/*
 * Edits the control mesh of a subdivided surface object: extruding and offsetting edges, splitting
 * quad faces, marking crease edges, converting selections between element kinds, duplicating the
 * object and grouping edges into loops. Most editing methods read SelectedItems and the selection
 * mode, hand the geometry work to _mPrimitiveSurface, then set _transformed and call
 * RebuildDisplay so the drawn mesh follows the change. The meaning of SelectedItems depends on the
 * mode: ResolveSelection treats Face2 indices as faces, Edge2 indices as edges and Maximum indices
 * as vertices. Duplicate builds fresh smoothing and drawing helpers around a deep copy of the
 * surface.
 */
namespace Alsatia.Kernel.Geometry
{
    using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;
    using Rhino;
    using Rhino.DocObjects;
    using Rhino.DocObjects.Custom;
    using Rhino.Geometry;
    using Rhino.Collections;
    using Alsatia.Kernel.Geometry.BaseGeometry;
    using Rhino.Display;
    using SurfaceTools;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Security.Permissions;

    public partial class AlsatiaSurfaceObject : CustomMeshObject
    {
        /// <summary>
        /// Works only in Edge2 mode and returns null in any other mode. It returns the list from
        /// ExtrudeEdges unchanged, after a full display rebuild, and ignores the rebuild's result.
        /// </summary>
        internal List<int> ExtrudeSelectedEdges()
        {
            if (SelectionMode != SelectionMode2.Edge2)
                return null;

            List<int> _lSyncItem;
            List<int> _lSelIndices = GetSelectedItemIndices();

            _lSyncItem = _mPrimitiveSurface.ExtrudeEdges(_lSelIndices);

            _transformed = true;

            var drawOk = RebuildDisplay(true, true);

            return _lSyncItem;
        }

        /// <summary>
        /// Only the second argument of RebuildDisplay follows reset. Unlike the editing methods,
        /// this does not set _transformed.
        /// </summary>
        internal void RefreshMesh(bool reset = false)
        {
            if (reset == false)
            {
                var toDrawOk = RebuildDisplay(true, false);
            }
            else
            {
                var toDrawOk = RebuildDisplay(true, true);
            }
        }

        /// <summary>
        /// Splits quad faces along a direction and then rebuilds the unsplit faces that touch the
        /// new edges, so that neighbouring faces also take in those edges. New faces are added
        /// first, and every replaced face is removed in one batch at the end. This keeps the face
        /// indices held in edgesFoundFor and returned by GetEdgeFaces valid while they are still in
        /// use.
        /// </summary>
        internal void ApplyDirectedFaces(IEnumerable<FaceLineSet> iIds)
        {
            var visitedIds = new Dictionary<int, int>();
            var validEdges = new List<List<int>>();
            var edgesFoundFor = new List<int>();
            foreach (var id in iIds)
            {
                // Stays null for a Direction of -1, so that face is neither split nor removed.
                var validEdge = null as IEnumerable<List<int>>;
                if (id.Direction != -1)
                {
                    FaceDirection dir;

                    // A Direction of 1 maps to Horizontal and 0 maps to Vertical. Any other value
                    // except -1, for example 2, falls through to Equal.
                    if (id.Direction == 1)
                        dir = FaceDirection.Horizontal;
                    else if (id.Direction == 0)
                        dir = FaceDirection.Vertical;
                    else
                        dir = FaceDirection.Equal;

                    // The same visitedIds dictionary goes by ref to every split and later to
                    // BuildFaceLoop, so whatever one call records is seen by the later calls. Its
                    // keys are read afterwards as edge indices.
                    validEdge = _mPrimitiveSurface.SplitQuadFace(id.FaceIndex, dir, ref visitedIds);
                }
                if (validEdge != null)
                {
                    validEdges.AddRange(validEdge);
                    edgesFoundFor.Add(id.FaceIndex);
                }
            }

            foreach (var validEdge in validEdges)
            {
                var eFi = Faces.AddFace(validEdge);
            }

            //Adding extra edges
            var extraEdgeIds = new List<int>(visitedIds.Keys);
            var proDict = new Dictionary<int, List<int>>();
            // Collects, for each face that was not split, the recorded edges it borders. Example:
            // if edge 7 was recorded and lies between split face 3 and unsplit face 5, face 3 is
            // skipped and proDict[5] becomes [7].
            foreach (var k in extraEdgeIds)
            {
                var fIds = Faces.GetEdgeFaces(k);
                foreach (var fId in fIds)
                {
                    if (edgesFoundFor.Contains(fId))
                        continue;

                    if (!proDict.ContainsKey(fId))
                    {
                        proDict.Add(fId, new List<int>());
                    }

                    // An edge is listed only once per face, even if GetEdgeFaces repeats it.
                    if (!proDict[fId].Contains(k))
                        proDict[fId].Add(k);
                }
            }

            foreach (var pK in proDict)
            {
                // Each rebuilt face is also queued for removal, because BuildFaceLoop produces a
                // replacement face.
                edgesFoundFor.Add(pK.Key);
                var vs = _mPrimitiveSurface.BuildFaceLoop(pK.Key, pK.Value, ref visitedIds);
                _mPrimitiveSurface.Faces.AddFace(vs);
            }

            // If nothing was split or rebuilt, the selection, the faces and the display are left
            // untouched.
            if (edgesFoundFor.Count > 0)
            {
                // Entries come from two passes in no fixed order, so the list is sorted ascending
                // before the batch removal.
                edgesFoundFor.Sort();
                _mPrimitiveSurface.RemoveFaces(edgesFoundFor);
                SetSelection(new List<int>());
                _transformed = true;
                var toDrawOk = RebuildDisplay(true, true);

            }
        }

        /// <summary>
        /// Works only in Edge2 mode. The edges found at offset u become the new selection, and with
        /// delete they are removed and the selection is cleared. The display is rebuilt even when
        /// FindOffsetEdges returns null.
        /// </summary>
        public void OffsetSelection2(double u, bool delete)
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
                return;

            var selIds = SelectedItems;

            var retId = _mPrimitiveSurface.FindOffsetEdges(selIds, u);
            if (retId != null)
                SelectedItems = retId;

            if (delete && retId != null)
            {
                _mPrimitiveSurface.RemoveEdgeSet(retId);
                ClearSelection();
            }

            _transformed = true;
            var toDrawOk = RebuildDisplay(true, true);
        }

        /// <summary>
        /// Returns null outside Edge2 mode. Otherwise it returns the selected edges' vertices as
        /// ordered by OrderLoopVertices.
        /// </summary>
        public IEnumerable<int> GetSelectedLoopVertices()
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
                return null;

            return _mPrimitiveSurface.OrderLoopVertices(SelectedItems, true);
        }

        /// <summary>
        /// Passes a copy of the selection, so the callee cannot change SelectedItems through it. It
        /// does not check the selection mode.
        /// </summary>
        internal List<Polyline> GetSelectionOutlines(double val)
        {
            var selectedIds = new List<int>(SelectedItems);
            return _mPrimitiveSurface.CreateOffsetPolylines(selectedIds, val);
        }

        /// <summary>
        /// Treats the selected items as face indices and gathers the union of their edges into
        /// valEdges. Without deleteAdditionalEdges, every one of those edges becomes a crease. With
        /// it, the edges of the dissolve regions become creases, and the remaining selected-face
        /// edges are removed from the crease list. Example: face edges {1,2,3,4} with dissolve
        /// edges {2} leave 2 creased and take 1, 3 and 4 out of the crease list.
        /// </summary>
        internal void SetCreaseEdges(bool deleteAdditionalEdges)
        {
            var selItems = new List<int>(SelectedItems);
            List<List<int>> oDissolve;
            List<List<int>> oUnder;
            _mPrimitiveSurface.FindFaceRegions(out oUnder, out oDissolve, selItems);

            var valEdges = new List<int>();

            foreach (var v in SelectedItems)
            {
                var fEdges = _mPrimitiveSurface.Faces[v].GetEdgeList();
                foreach (var e in fEdges)
                {
                    if (!valEdges.Contains(e))
                        valEdges.Add(e);
                }
            }

            if (deleteAdditionalEdges)
            {
                var allAdditionalEdges = new List<int>();
                foreach (var dE in oDissolve)
                {
                    allAdditionalEdges.AddRange(dE);
                }

                foreach (var aE in allAdditionalEdges)
                {
                    if (!_mPrimitiveSurface.Edges.CreaseEdges.Contains(aE))
                    {
                        _mPrimitiveSurface.Edges.CreaseEdges.Add(aE);
                    }
                }

                // This step must come first: removing the dissolve edges from valEdges keeps the
                // next line from stripping the creases that were just added.
                var removed = valEdges.RemoveAll(allAdditionalEdges.Contains);
                var removed1 = _mPrimitiveSurface.Edges.CreaseEdges.RemoveAll(valEdges.Contains);
            }
            else
            {
                foreach (var v in valEdges)
                {
                    if (!_mPrimitiveSurface.Edges.CreaseEdges.Contains(v))
                    {
                        _mPrimitiveSurface.Edges.CreaseEdges.Add(v);
                    }

                }
            }

            _transformed = true;
            var toDrawOk = RebuildDisplay(true, true);
        }

        /// <summary>
        /// Removes from the crease list every edge of each selected face. Edges that belong only to
        /// unselected faces keep their crease state.
        /// </summary>
        internal void ClearCreaseEdges()
        {
            var allAdditionalEdges = new List<int>();

            foreach (var v in SelectedItems)
            {
                var fEdges = _mPrimitiveSurface.Faces[v].GetEdgeList();
                foreach (var e in fEdges)
                {
                    if (!allAdditionalEdges.Contains(e))
                    {
                        allAdditionalEdges.Add(e);
                    }
                }
            }

            var removed1 = _mPrimitiveSurface.Edges.CreaseEdges.RemoveAll(allAdditionalEdges.Contains);

            _transformed = true;
            var toDrawOk = RebuildDisplay(true, true);
        }

        /// <summary>
        /// Converts an index list from one element kind to another. A null dIds falls back to a
        /// copy of the current selection, or to an empty list if there is no selection. When the
        /// modes match, or the list is empty, dIds itself is returned rather than a copy. Source
        /// modes without a case, such as Object, give an empty list.
        /// </summary>
        public List<int> ResolveSelection(SelectionMode2 oSourceMode, SelectionMode2 oTargetMode, List<int> dIds, bool bUseLowEdges = false)
        {
            int i;

            if (dIds == null)
            {
                if (SelectedItems == null)
                    return new List<int>();
                else
                    dIds = new List<int>(SelectedItems);
            }

            if (oSourceMode == oTargetMode)
                return dIds;

            if (dIds.Count == 0)
                return dIds;

            var retIds = new List<int>();

            switch (oSourceMode)
            {
                // The content of dIds is ignored here. Each target returns every face, edge or
                // vertex index, and any other target gives an empty list.
                case SelectionMode2.Light:
                    if (oTargetMode == SelectionMode2.Face2)
                    {
                        for (i = 0; i < _mPrimitiveSurface.Faces.Count; i++)
                        {
                            retIds.Add(i);
                        }
                    }
                    if (oTargetMode == SelectionMode2.Edge2)
                    {
                        for (i = 0; i < _mPrimitiveSurface.Edges.Count; i++)
                        {
                            retIds.Add(i);
                        }
                    }
                    if (oTargetMode == SelectionMode2.Maximum)
                    {
                        for (i = 0; i < _mPrimitiveSurface.Vertices.Count; i++)
                        {
                            retIds.Add(i);
                        }
                    }

                    break;
                case SelectionMode2.Face2:
                    // For the Object target the result is always the single entry 1.
                    if (oTargetMode == SelectionMode2.Object)
                    {
                        retIds.Add(1);
                    }
                    else if (oTargetMode == SelectionMode2.Edge2)
                    {
                        foreach (var expFaceIndex in dIds)
                        {
                            var expEdgeIndices = _mPrimitiveSurface.Faces[expFaceIndex].GetEdgeList();
                            foreach (var expEdgeIndex in expEdgeIndices)
                            {
                                if (!retIds.Contains(expEdgeIndex))
                                    retIds.Add(expEdgeIndex);
                            }
                        }
                    }
                    else
                    {
                        // Every target except Object and Edge2 reaches this vertex branch. The set
                        // removes duplicates while retIds keeps the order in which vertices are
                        // first seen.
                        var vertDict = new HashSet<int>();
                        foreach (var expFaceIndex in dIds)
                        {
                            foreach (var expVertIndex in _mPrimitiveSurface.Faces[expFaceIndex].Vertices)
                            {
                                if (!vertDict.Contains(expVertIndex))
                                {
                                    vertDict.Add(expVertIndex);
                                    retIds.Add(expVertIndex);
                                }
                            }
                        }
                    }
                    break;
                case SelectionMode2.Edge2:
                    if (oTargetMode == SelectionMode2.Object)
                    {
                        retIds.Add(1);
                    }
                    else if (oTargetMode == SelectionMode2.Maximum)
                    {
                        // Each edge adds both of its end vertices, skipping any vertex already in
                        // the list.
                        foreach (var expEdgeIndex in dIds)
                        {
                            var vertIds = _mPrimitiveSurface.Edges.GetEdgeVertices(expEdgeIndex);
                            if (!retIds.Contains(vertIds[0]))
                                retIds.Add(vertIds[0]);
                            if (!retIds.Contains(vertIds[1]))
                                retIds.Add(vertIds[1]);

                        }
                    }
                    else if (!bUseLowEdges)
                    {
                        // This strict branch keeps only the faces whose MEdges are all selected.
                        // Example: a face with edges {0,1,2,3} and dIds {0,1,2} is left out.
                        for (i = 0; i < _mPrimitiveSurface.Faces.Count; i++)
                        {
                            var meshMeshEdges = _mPrimitiveSurface.Faces[i].MEdges;
                            var valid = meshMeshEdges.All(ri => dIds.Contains(ri));
                            if (valid)
                            {
                                retIds.Add(i);
                            }
                        }
                    }
                    else
                    {
                        // This loose branch keeps every face touching any selected edge. The query
                        // runs lazily, so its Contains check sees the faces added so far and skips
                        // repeats.
                        foreach (var faceIndex in from val in dIds from faceIndex in GetFaceIndices(val) where !retIds.Contains(faceIndex) select faceIndex)
                        {
                            retIds.Add(faceIndex);
                        }
                    }
                    break;
                case SelectionMode2.Maximum:
                    if (oTargetMode == SelectionMode2.Object)
                    {
                        // Without bUseLowEdges, every vertex must be selected to yield the Object
                        // entry. Otherwise the result is an empty list.
                        if (!bUseLowEdges && dIds.Count != _mPrimitiveSurface.Vertices.Count)
                            break;

                        retIds.Add(1);
                    }
                    else if (oTargetMode == SelectionMode2.Face2)
                    {
                        // Strict by default: a face counts only when all its vertices are
                        // selected. With bUseLowEdges, any face touching a selected vertex counts.
                        if (!bUseLowEdges)
                        {
                            for (i = 0; i < _mPrimitiveSurface.Faces.Count; i++)
                            {
                                var vertexValid = _mPrimitiveSurface.Faces[i].Vertices.All(VertIndex => dIds.Contains(VertIndex));
                                if (vertexValid)
                                    retIds.Add(i);
                            }
                        }
                        else
                        {
                            foreach (var faceIndex in from vertIndex in dIds from faceIndex in GetVertexFaces(vertIndex) where !retIds.Contains(faceIndex) select faceIndex)
                            {
                                retIds.Add(faceIndex);
                            }
                        }
                    }
                    else
                    {
                        // Keeps the edges whose two end vertices are both selected.
                        for (i = 0; i < _mPrimitiveSurface.Edges.Count; i++)
                        {
                            var expVertIds = _mPrimitiveSurface.Edges.GetEdgeVertices(i);
                            if (dIds.Contains(expVertIds[0]) && dIds.Contains(expVertIds[1]))
                            {
                                retIds.Add(i);
                            }
                        }
                    }
                    break;
            }

            return retIds;
        }

        /// <summary>
        /// The surface is deep-copied, but the undo entries are shared. The smoothing and drawing
        /// helpers are rebuilt around the copy's own surface and lookup dictionaries. The selection
        /// is copied only when clone is true.
        /// </summary>
        public AlsatiaSurfaceObject Duplicate(bool clone = false)
        {
            try
            {
                var retMesh = new AlsatiaSurfaceObject(_mPrimitiveSurface.DeepCopy(), SelectionMode, VisualizationMode, _mSmoothingLevel);
                if (_mUndoObjects != null)
                {
                    // Only the dictionary is new. The AlsatiaSurface values are the same instances
                    // that the original holds.
                    retMesh._mUndoObjects = new Dictionary<uint, AlsatiaSurface>(_mUndoObjects);
                }

                retMesh._mCatMull = new CatmullClark(ref retMesh._mPrimitiveSurface);
                retMesh._mCatMull.SetSmoothingLevel(retMesh._mSmoothingLevel);

                // These fields are reassigned here after construction, so the copy matches the
                // source even if the constructor set them differently.
                retMesh._mSelectionMode = _mSelectionMode;
                retMesh._mVisualizationMode = _mVisualizationMode;


                retMesh._mDrawer = new AlsatiaSurfaceDrawer(retMesh._mPrimitiveSurface, retMesh.SelectionMode, ref retMesh._mDrawMeshToAlsatiaSurface, ref retMesh._mAlsatiaSurfaceToDrawMesh);

                // Only in Object visualization is the drawer filled with the smoothed surface
                // right away.
                if (VisualizationMode == VisualizationMode2.Object)
                {
                    retMesh._mDrawer.Reinitialize(retMesh._mCatMull.GetSurface(), retMesh._mCatMull.FaceDictionary, retMesh._mCatMull.EdgeDictionary, retMesh._mPrimitiveSurface.Vertices.Count, retMesh._mPrimitiveSurface.Edges.CreaseEdges, _mPrimitiveSurface.Faces.GetBorderEdges());
                }

                if (_materialIndex != -1)
                {
                    retMesh._materialIndex = _materialIndex;
                }
                else
                {
                    // If this object has no material index of its own (-1), the index is taken
                    // from Attributes. An exception or a value of -1 falls back to 0, so the copy
                    // never ends with -1.
                    try
                    {
                        retMesh._materialIndex = this.Attributes.MaterialIndex;
                    }
                    catch
                    {
                        retMesh._materialIndex = 0;
                    }
                    if (retMesh._materialIndex == -1)
                    {
                        retMesh._materialIndex = 0;
                    }
                }
                
                if (clone)
                {
                    retMesh.SelectedItems = new List<int>(SelectedItems);
                }

                return retMesh;

            }
            catch (Exception exp)
            {
                // Any failure is rethrown as a plain Exception that carries only the prefix and
                // the message. The original exception type and stack trace are lost.
                throw new Exception(StaticContent.ExceptionOperation0 + exp.Message);
            }
        }

        /// <summary>
        /// A null selItems falls back to a copy of the current selection. An empty list throws
        /// outside the try, so that message is not prefixed. Loops are grouped only in Edge2 or
        /// Maximum mode. Other modes return an empty list, and errors from grouping are rethrown
        /// with a prefix.
        /// </summary>
        internal void GetSelectionLoops(List<int> selItems, out List<List<int>> edgesLoops)
        {
            if (selItems == null)
                selItems = new List<int>(SelectedItems);
            if (selItems.Count == 0)
                throw new Exception(StaticContent.SelItemListEmptyForBridging);
            try
            {
                edgesLoops = new List<List<int>>();
                if (SelectionMode == SelectionMode2.Edge2 || SelectionMode == SelectionMode2.Maximum)
                {
                    edgesLoops = _mPrimitiveSurface.GroupConnectedEdges(selItems);
                }
            }
            catch (Exception exp)
            {
                throw new Exception(StaticContent.SelMoveProblem + exp.Message.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
