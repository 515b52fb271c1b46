/*
 * Turns viewport picks, hover lines and clicked points into selections of vertices, edges, faces
 * or the whole mesh of a custom mesh object, chosen by SelectionMode. OnPick answers Rhino's
 * point, window and crossing picks and applies Shift, Ctrl or both. HoverAlongLine follows a line
 * to set MouseOver and _mItemOver and can toggle an item. SelectAtPoint works from a point and a
 * known face. All three edit the same selection list, and faces move from drawn-mesh to surface
 * numbering through _mDrawMeshToAlsatiaSurface and _mSonToPaFaces, while PushSelectionToDrawer
 * maps the selection the other way into _mDrawer. HitTestLine and FindClosestCurveIndex share
 * closestLookupActive, which the first sets and the second clears.
 */
using SurfaceTools;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
namespace Alsatia.Kernel.Geometry
{
    /// <summary>
    /// Represents a customized version of a polygon mesh object.
    /// </summary>
    public partial class AlsatiaSurfaceObject : CustomMeshObject
    {
        /// <summary>
        /// Works in two passes. First it gathers the items under the pick into _mNewSelection
        /// according to the pick style and SelectionMode. Then it merges them into SelectedItems
        /// according to the modifier keys. The returned list holds this object's ObjRef when Rhino
        /// should treat the object as picked. When the list stays empty, SelectionChanged is raised
        /// instead, if it has subscribers.
        /// </summary>
        protected override IEnumerable<ObjRef> OnPick(PickContext context)
        {
            _mOnPick = true;
            // repeatCommand is set only by Ctrl and Shift together. It reuses Shift's add
            // behaviour but widens what is added, as in the edge tracing below.
            bool repeatCommand = false;
            var mode = PickAction.Normal;

            // The keys are compared for exact equality, so any extra modifier falls through to
            // Normal; for example Alt+Shift gives Normal, not Shift.
            if (Control.ModifierKeys == Keys.Shift)
            {
                mode = PickAction.Shift;
            }
            else if (Control.ModifierKeys == Keys.Control)
            {
                mode = PickAction.Ctrl;
            }
            else if (Control.ModifierKeys == (Keys.Control | Keys.Shift))
            {
                repeatCommand = true;
                mode = PickAction.Shift;
            }

            var rc = new List<ObjRef>();
            // newSelect decides at the end whether the object itself is returned as picked. It can
            // be true while _mNewSelection is empty, and false while items were still added.
            bool newSelect = false;

            // Recreated on every call, so items from an earlier pick never carry into this one.
            _mNewSelection = new List<int>();

            switch (context.PickStyle)
            {
                case PickStyle.PointPick:
                    switch (SelectionMode)
                    {
                        case SelectionMode2.Edge2:
                            {
                                // HitTestLine returns a position in the edge polylines from
                                // _mDrawer, or -1 when no edge is near or a lookup is already
                                // running.
                                int edgeIndex = HitTestLine(context.PickLine);

                                if (edgeIndex != -1)
                                {
                                    newSelect = true;
                                    _mNewSelection.Add(edgeIndex);

                                    // Only Ctrl+Shift replaces the single edge with every edge
                                    // TraceConnectedEdges reaches from it. When a selection
                                    // already exists, newSelect is cleared so the object is not
                                    // returned again, and the extended selection is reported
                                    // through SelectionChanged instead.
                                    if (mode != PickAction.Ctrl)
                                    {
                                        if (repeatCommand)
                                        {
                                            if (SelectedItems.Count > 0)
                                            {
                                                newSelect = false;
                                            }

                                            _mNewSelection = _mPrimitiveSurface.TraceConnectedEdges(new List<int> { edgeIndex });
                                        }
                                    }
                                }
                                break;
                            }
                        case SelectionMode2.Maximum:
                            {
                                Point3d intPoint;
                                double intPointParam0, intPointParam1;
                                Rhino.Input.Custom.PickContext.MeshHitFlag hit;
                                int meshIndex;
                                // Vertex-only picking against Basic. The last out value is taken
                                // as a vertex index and kept only if it lies within the vertex
                                // range of _mPrimitiveSurface, so Basic and _mPrimitiveSurface are
                                // expected to number those vertices the same way.
                                newSelect = context.PickFrustumTest(Basic, PickContext.MeshPickStyle.VertexOnlyPicking, out intPoint, out intPointParam0, out intPointParam1, out hit, out meshIndex);

                                // Any index out of range, including -1, turns the hit into no
                                // selection at all.
                                if (meshIndex < _mPrimitiveSurface.Vertices.Count && meshIndex > -1)
                                {
                                    _mNewSelection.Add(meshIndex);
                                }
                                else
                                {
                                    newSelect = false;
                                }

                                break;
                            }
                        case SelectionMode2.Face2:
                            {
                                Point3d intPoint;
                                double intPointParam0, intPointParam1;
                                Rhino.Input.Custom.PickContext.MeshHitFlag hit;
                                int meshIndex;
                                // Shaded picking yields a face of Basic, the drawn mesh, which
                                // must be translated to surface numbering before it is stored.
                                newSelect = context.PickFrustumTest(Basic, PickContext.MeshPickStyle.ShadedModePicking, out intPoint, out intPointParam0, out intPointParam1, out hit, out meshIndex);

                                if (newSelect)
                                {
                                    // While subdivided faces are shown, a drawn-mesh face maps
                                    // first to a surface face through _mDrawMeshToAlsatiaSurface
                                    // and then through _mSonToPaFaces. In Mesh visualization, or
                                    // with that map empty, only the first step applies. A drawn
                                    // face missing from the map adds nothing, yet newSelect stays
                                    // true.
                                    if (_mSonToPaFaces != null && _mSonToPaFaces.Count > 0 && VisualizationMode != VisualizationMode2.Mesh)
                                    {
                                        // Example: drawn face 7 maps to 3 in
                                        // _mDrawMeshToAlsatiaSurface and _mSonToPaFaces[3] is 1,
                                        // so face 1 is stored.
                                        if (_mDrawMeshToAlsatiaSurface.ContainsKey(meshIndex))
                                        {
                                            int paIndex = _mDrawMeshToAlsatiaSurface[meshIndex];
                                            // paIndex is read directly here, so every surface face
                                            // reached from a drawn face needs an entry in
                                            // _mSonToPaFaces.
                                            int sonIndex = _mSonToPaFaces[paIndex];
                                            _mNewSelection.Add(sonIndex);
                                        }
                                    }
                                    else
                                    {
                                        if (_mDrawMeshToAlsatiaSurface.ContainsKey(meshIndex))
                                        {
                                            int paIndex = _mDrawMeshToAlsatiaSurface[meshIndex];
                                            _mNewSelection.Add(paIndex);
                                        }

                                    }
                                }

                                break;
                            }
                        case SelectionMode2.Light:
                            {
                                Point3d intPoint;
                                double intPointParam0, intPointParam1;
                                Rhino.Input.Custom.PickContext.MeshHitFlag hit;
                                int meshIndex;
                                // In Light mode the whole mesh is one item, recorded as the number
                                // 1, and a hit on any shaded face counts.
                                newSelect = context.PickFrustumTest(Basic, PickContext.MeshPickStyle.ShadedModePicking, out intPoint, out intPointParam0, out intPointParam1, out hit, out meshIndex);

                                if (newSelect)
                                {
                                    _mNewSelection.Add(1);
                                }

                                break;
                            }
                    }
                    break;
                case PickStyle.WindowPick:
                    {
                        // Window and crossing picks both test every vertex point of Basic against
                        // the pick frustum. The loop bound comes from _mPrimitiveSurface, so
                        // vertex i of both meshes is taken as the same vertex.
                        List<int> pickedVertices = new List<int>();
                        for (int i = 0; i < _mPrimitiveSurface.Vertices.Count; i++)
                        {
                            double screenX, screenY;
                            bool vertexInWindow = context.PickFrustumTest(Basic.Vertices[i], out screenX, out screenY);

                            if (vertexInWindow)
                            {
                                pickedVertices.Add(i);
                            }
                        }
                        if (pickedVertices.Any())
                        {
                            // The gathered vertices go to ResolveSelection as
                            // SelectionMode2.Maximum items together with the current
                            // SelectionMode. The last argument is false here and true for
                            // crossing, which is the only difference between the two branches. If
                            // nothing comes back, newSelect stays false.
                            _mNewSelection = ResolveSelection(SelectionMode2.Maximum, SelectionMode, pickedVertices, false);
                            if (_mNewSelection.Count > 0)
                            {
                                newSelect = true;
                            }
                        }
                        break;
                    }
                case PickStyle.CrossingPick:
                    {
                        List<int> pickedVertices = new List<int>();
                        for (int i = 0; i < _mPrimitiveSurface.Vertices.Count; i++)
                        {
                            double screenX, screenY;
                            bool vertexInWindow = context.PickFrustumTest(Basic.Vertices[i], out screenX, out screenY);

                            if (vertexInWindow)
                            {
                                pickedVertices.Add(i);
                            }
                        }
                        if (pickedVertices.Any())
                        {
                            _mNewSelection = ResolveSelection(SelectionMode2.Maximum, SelectionMode, pickedVertices, true);
                            if (_mNewSelection.Count > 0)
                            {
                                newSelect = true;
                            }
                        }
                        break;
                    }
            }


            // selectedItems is edited in place and then assigned back through the SelectedItems
            // setter, so that setter runs once per pick.
            List<int> selectedItems = this.SelectedItems;

            if (SelectionMode != SelectionMode2.Light)
            {
                switch (context.PickStyle)
                {
                    case PickStyle.PointPick:

                        // An empty new selection leaves SelectedItems untouched, so a point pick
                        // on empty space under Normal does not clear it here.
                        if (_mNewSelection.Count == 0)
                        {
                            break;
                        }

                        // Point picks act on the first new item only, except the Ctrl+Shift path,
                        // which adds every traced edge.
                        int newIndex = _mNewSelection.First();

                        switch (mode)
                        {
                            // Example: with {2, 5} selected, Shift on 5 keeps {2, 5} and Shift on
                            // 9 gives {2, 5, 9}; an item already present is never added twice.
                            case PickAction.Shift:
                                {
                                    if (repeatCommand)
                                    {
                                        foreach (int i in _mNewSelection)
                                        {
                                            if (!selectedItems.Contains(i))
                                            {
                                                selectedItems.Add(i);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!selectedItems.Contains(newIndex))
                                        {
                                            selectedItems.Add(newIndex);
                                        }
                                    }
                                    break;
                                }
                            // Ctrl removes the item if present and never adds, so Ctrl on an
                            // unselected item changes nothing.
                            case PickAction.Ctrl:
                                {
                                    if (selectedItems.Contains(newIndex))
                                    {
                                        bool removed = selectedItems.Remove(newIndex);
                                    }
                                    break;
                                }
                            case PickAction.Normal:
                                {
                                    // Normal replaces the whole selection with the one item.
                                    selectedItems.Clear();
                                    selectedItems.Add(newIndex);
                                    break;
                                }
                        }

                        SelectedItems = selectedItems;
                        break;
                    case PickStyle.WindowPick:
                    case PickStyle.CrossingPick:
                        {
                            // Window and crossing follow the same rules as a point pick, applied
                            // to every item in _mNewSelection rather than the first.
                            switch (mode)
                            {
                                case PickAction.Shift:
                                    {
                                        foreach (int i in _mNewSelection)
                                        {
                                            if (!selectedItems.Contains(i))
                                            {
                                                selectedItems.Add(i);
                                            }
                                        }
                                        break;
                                    }
                                case PickAction.Ctrl:
                                    {

                                        foreach (int i in _mNewSelection)
                                        {
                                            if (selectedItems.Contains(i))
                                            {
                                                bool removed = selectedItems.Remove(i);
                                            }
                                        }

                                        break;
                                    }
                                case PickAction.Normal:
                                    {
                                        selectedItems.Clear();
                                        selectedItems.AddRange(_mNewSelection);
                                        break;
                                    }
                            }

                            SelectedItems = selectedItems;
                            break;
                        }
                }
            }
            else
            {
                //Entire mesh is picked
                if (_mNewSelection.Count > 0)
                {
                    // The single item 1 stands for the whole mesh, so these rules toggle it. Shift
                    // flips between selected and cleared, Ctrl only clears, and Normal always ends
                    // with it selected.
                    switch (mode)
                    {
                        case PickAction.Shift:
                            if (selectedItems.Count == 0)
                            {
                                selectedItems.Add(1);
                            }
                            else
                            {
                                selectedItems.Clear();
                            }
                            break;
                        case PickAction.Ctrl:
                            if (selectedItems.Count != 0)
                            {
                                selectedItems.Clear();
                            }
                            break;
                        case PickAction.Normal:
                            {
                                selectedItems.Clear();
                                selectedItems.Add(1);
                                break;
                            }
                    }
                    // Written back only when something was hit, so a Light-mode pick on empty
                    // space leaves the selection as it was.
                    SelectedItems = selectedItems;
                }
            }

            // The ObjRef is returned for a fresh hit without Ctrl, and for Ctrl whenever
            // SelectedItems ends up empty. In every other case, including a Ctrl removal that
            // leaves items behind, nothing is returned and SelectionChanged is raised with null as
            // its second argument.
            if (newSelect && mode != PickAction.Ctrl)
            {
                rc.Add(new Rhino.DocObjects.ObjRef(Attributes.ObjectId));
            }
            else
            {
                if (mode == PickAction.Ctrl && SelectedItems.Count == 0)
                {
                    rc.Add(new Rhino.DocObjects.ObjRef(Attributes.ObjectId));
                }
                else if (SelectionChanged != null)
                {
                    SelectionChanged(this, null);
                }
            }

            return rc;
        }

        /// <summary>
        /// Adds, or with repeatCommand removes, one item found near mousePoint on face closestFace
        /// and applies the result with SetSelection. closestFace is first translated through
        /// _mSonToPaFaces when that map has entries. Edges and vertices are then sought only on
        /// that face, each within _mEdgeSelectionThreshold of the point.
        /// </summary>
        public void SelectAtPoint(Point3d mousePoint, int closestFace, bool repeatCommand)
        {
            // Clears the hover list before the selection changes.
            MouseOver = new List<int>();

            List<int> selecteditems = SelectedItems;
            int item = (_mSonToPaFaces != null && _mSonToPaFaces.Count > 0) ? _mSonToPaFaces[closestFace] : closestFace;
            switch (SelectionMode)
            {
                case SelectionMode2.Light:
                    // Light mode toggles the whole mesh. With repeatCommand an existing selection
                    // is cleared, and without it an empty selection becomes SelectAll(false). Any
                    // other case falls through with no change.
                    if (repeatCommand && selecteditems.Count > 0)
                    {
                        ClearSelection();
                        return;
                    }

                    if (selecteditems.Count == 0)
                    {
                        SelectAll(false);
                        return;
                    }

                    break;
                case SelectionMode2.Face2:
                    // repeatCommand removes the face and otherwise adds it. SetSelection is called
                    // only when the list actually changed.
                    if (repeatCommand)
                    {
                        if (selecteditems.Contains(item))
                        {
                            selecteditems.Remove(item);
                            SetSelection(selecteditems);
                            return;
                        }
                    }
                    else
                    {
                        if (!selecteditems.Contains(item))
                        {
                            selecteditems.Add(item);
                            SetSelection(selecteditems);
                            return;
                        }
                    }

                    break;
                case SelectionMode2.Edge2:
                    {
                        // curves[i] must belong to curveFacesIndex[i], so GetFaceCurves has to
                        // return the face's edge curves in the order of GetPolylineEdges.
                        // ClosestPoint fails beyond _mEdgeSelectionThreshold, so only edges
                        // within that distance compete.
                        List<int> curveFacesIndex = Faces[item].GetEdgeList();
                        List<PolylineCurve> curves = GetFaceCurves(item);

                        // Example: if the face's curves lie 0.4 away, out of range, and 0.2 away
                        // from the point, curveIndex becomes curveFacesIndex[2], the edge number
                        // of the third curve.
                        int curveIndex = -1;
                        double minDistance = Double.MaxValue;

                        for (int i = 0; i < curveFacesIndex.Count; i++)
                        {
                            double parameter;
                            bool point = curves[i].ClosestPoint(mousePoint, out parameter, _mEdgeSelectionThreshold);

                            if (point)
                            {
                                double distance = (mousePoint - curves[i].PointAt(parameter)).Length;
                                if (distance < minDistance)
                                {
                                    minDistance = distance;
                                    curveIndex = curveFacesIndex[i];
                                }
                            }
                        }

                        // A miss on every edge falls through to break without calling
                        // SetSelection.
                        if (curveIndex != -1)
                        {
                            if (repeatCommand)
                            {
                                if (selecteditems.Contains(curveIndex))
                                {
                                    bool removed = selecteditems.Remove(curveIndex);
                                }
                            }
                            else
                            {
                                if (!selecteditems.Contains(curveIndex))
                                {
                                    selecteditems.Add(curveIndex);
                                }
                            }

                            SetSelection(selecteditems);
                            return;
                        }
                        break;
                    }
                case SelectionMode2.Maximum:
                    {
                        // The face's vertex indices are turned into points through _mDrawer, so
                        // points[i] matches Faces[item].Vertices[i], and pointIndex stores the
                        // vertex number rather than the position in the face. Example: for face
                        // vertices {4, 9, 12} with the second nearest and within the threshold,
                        // pointIndex is 9.
                        List<Point3d> points = _mDrawer.ToPoint3dList(Faces[item].Vertices);
                        int pointIndex = -1;
                        double minDistance = Double.MaxValue;

                        for (int i = 0; i < points.Count; i++)
                        {
                            double d = points[i].DistanceTo(mousePoint);
                            // A vertex must both lie nearer than _mEdgeSelectionThreshold and be
                            // the nearest so far.
                            if (d < _mEdgeSelectionThreshold && d < minDistance)
                            {
                                minDistance = d;
                                pointIndex = Faces[item].Vertices[i];
                            }
                        }

                        if (pointIndex != -1)
                        {
                            if (repeatCommand)
                            {
                                if (selecteditems.Contains(pointIndex))
                                {
                                    bool removed = selecteditems.Remove(pointIndex);
                                }
                            }
                            else
                            {
                                if (!selecteditems.Contains(pointIndex))
                                {
                                    selecteditems.Add(pointIndex);
                                }
                            }

                            SetSelection(selecteditems);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Updates the hover item for a line and, when pick is set, toggles that item in the
        /// selection. _mItemOver keeps the last hovered item so the view is redrawn only when the
        /// hover changes. The object itself is selected or deselected through Select as its item
        /// list becomes non-empty or empty.
        /// </summary>
        public void HoverAlongLine(Line line, bool pick = false)
        {
            // When IsNormal is false nothing is hit-tested, and only a leftover hover is cleared.
            if (IsNormal)
            {
                if (_mMouseOver == null)
                {
                    _mMouseOver = new List<int>();
                }

                try
                {
                    int[] intersections;

                    switch (SelectionMode)
                    {
                        case SelectionMode2.Light:
                            {
                                // MeshLine reports the faces the line crosses. Any face counts as
                                // a hit on the whole mesh, shown as MouseOver item 1 with
                                // _mItemOver set to 0.
                                Rhino.Geometry.Intersect.Intersection.MeshLine(Basic, line, out intersections);
                                if (intersections != null && intersections.Count() != 0)
                                {
                                    // The check on _mMouseOver.Count keeps repeated hovers over
                                    // the mesh from redrawing each time.
                                    if (_mMouseOver.Count == 0)
                                    {
                                        MouseOver.Add(1);
                                        this._mItemOver = 0;
                                        if (Document != null)
                                        {
                                            Document.Views.ActiveView.Redraw();
                                        }
                                    }
                                }
                                else
                                {
                                    if (_mMouseOver.Count > 0)
                                    {
                                        MouseOver = new List<int>();
                                        this._mItemOver = null;
                                        if (Document != null)
                                        {
                                            Document.Views.ActiveView.Redraw();
                                        }
                                    }
                                }

                                // Picking here does not look at the hit result. An empty selection
                                // becomes {1} with the object selected; otherwise the list is
                                // cleared and the object deselected.
                                if (pick)
                                {
                                    if (_mSelectedItems.Count == 0)
                                    {
                                        _mSelectedItems.Add(1);
                                        int value = Select(true);
                                        SelectedItems = _mSelectedItems;
                                    }
                                    else
                                    {
                                        _mSelectedItems.Clear();
                                        int value = Select(false);
                                    }
                                }
                                break;
                            }
                        case SelectionMode2.Face2:
                            {
                                // The ray starts at line.To and points back along the line, so
                                // faces are found from the end of the line toward its start. Only
                                // the first face index reported is used.
                                var z = Intersection.MeshRay(Basic, new Ray3d(line.To, -line.Direction), out intersections);
                                int index = -1;
                                if (intersections != null && intersections.Count() != 0)
                                {
                                    index = intersections.First();
                                    // Same two-step mapping as in OnPick, but every lookup is
                                    // checked. An unmapped face clears MouseOver and sets index to
                                    // -1, so nothing is picked.
                                    if (_mSonToPaFaces != null && _mSonToPaFaces.Count > 0 && _mVisualizationMode != VisualizationMode2.Mesh)
                                    {
                                        if (_mDrawMeshToAlsatiaSurface.ContainsKey(index))
                                        {
                                            if (_mSonToPaFaces.ContainsKey(_mDrawMeshToAlsatiaSurface[index]))
                                            {
                                                index = _mSonToPaFaces[_mDrawMeshToAlsatiaSurface[index]];
                                                MouseOver = new List<int>(new[] { index });

                                                if (Document != null)
                                                {
                                                    Document.Views.ActiveView.Redraw();
                                                }
                                            }
                                            else
                                            {
                                                MouseOver = new List<int>();
                                                index = -1;
                                            }
                                        }
                                        else
                                        {
                                            MouseOver = new List<int>();
                                            index = -1;
                                        }
                                    }
                                    else
                                    {
                                        if (_mDrawMeshToAlsatiaSurface.ContainsKey(index))
                                        {
                                            index = _mDrawMeshToAlsatiaSurface[index];
                                            MouseOver = new List<int>(new[] { index });
                                            if (Document != null)
                                            {
                                                Document.Views.ActiveView.Redraw();
                                            }
                                        }
                                        else
                                        {
                                            MouseOver = new List<int>();
                                            index = -1;
                                        }
                                    }
                                    // _mItemOver is updated only for a found face that differs
                                    // from the previous one, which avoids a second redraw for the
                                    // same face.
                                    if (index != -1 && (!this._mItemOver.HasValue || index != this._mItemOver))
                                    {
                                        this._mItemOver = index;
                                        MouseOver = new List<int>(new[] { index });
                                        if (Document != null)
                                        {
                                            Document.Views.ActiveView.Redraw();
                                        }
                                    }
                                }
                                else
                                {
                                    // On a miss MouseOver is cleared only if it held something, so
                                    // no redraw happens needlessly.
                                    if (_mMouseOver.Count > 0)
                                    {
                                        MouseOver = new List<int>();
                                        if (Document != null)
                                        {
                                            Document.Views.ActiveView.Redraw();
                                        }
                                    }
                                }

                                // Removing the last item also deselects the object. Adding to an
                                // object whose IsSelected(true) is 0 selects it first, so the
                                // object selection tracks whether any item is chosen.
                                // SelectedItems is then reassigned with the same list.
                                if (pick && index != -1)
                                {
                                    if (_mSelectedItems.Contains(index))
                                    {
                                        bool removed = _mSelectedItems.Remove(index);
                                        if (_mSelectedItems.Count == 0)
                                        {
                                            int value = Select(false);
                                        }

                                        SelectedItems = _mSelectedItems;
                                    }
                                    else
                                    {
                                        _mSelectedItems.Add(index);
                                        if (IsSelected(true) == 0)
                                        {
                                            int value = Select(true);
                                        }
                                        SelectedItems = _mSelectedItems;
                                    }
                                }

                                break;
                            }
                        case SelectionMode2.Edge2:
                            {
                                // A -1 from HitTestLine clears the hover. Any other index becomes
                                // the new hover, and the redraw is skipped when it is unchanged.
                                int i = HitTestLine(line);

                                if (i == -1)
                                {
                                    if (this._mItemOver.HasValue)
                                    {
                                        this._mItemOver = null;
                                        MouseOver = new List<int>();
                                        if (Document != null)
                                        {
                                            Document.Views.ActiveView.Redraw();
                                        }
                                    }
                                }
                                else
                                {
                                    if (!this._mItemOver.HasValue || i != this._mItemOver.Value)
                                    {
                                        this._mItemOver = i;
                                        MouseOver = new List<int>(new[] { i });
                                        if (Document != null)
                                        {
                                            Document.Views.ActiveView.Redraw();
                                        }
                                    }
                                }

                                // The toggle acts on _mItemOver, which the lines above have just
                                // updated, and follows the same rules as for faces.
                                if (pick && this._mItemOver.HasValue)
                                {
                                    int z = this._mItemOver.Value;

                                    if (_mSelectedItems.Contains(z))
                                    {
                                        bool removed = _mSelectedItems.Remove(z);
                                        if (_mSelectedItems.Count == 0)
                                        {
                                            int value = Select(false);
                                        }
                                        SelectedItems = _mSelectedItems;
                                    }
                                    else
                                    {
                                        _mSelectedItems.Add(z);
                                        if (IsSelected(true) == 0)
                                        {
                                            Select(true);
                                        }
                                        SelectedItems = _mSelectedItems;
                                    }
                                }

                                break;
                            }
                        case SelectionMode2.Maximum:
                            {
                                // The ray parameter x is turned into a point on Basic, and the
                                // nearest vertex to that point is hovered.
                                Ray3d ray = new Ray3d(line.To, -line.Direction);
                                double x = Intersection.MeshRay(Basic, ray);


                                if (x == -1)
                                {
                                    if (this._mItemOver.HasValue)
                                    {
                                        this._mItemOver = null;
                                        MouseOver = new List<int>();
                                        if (Document != null)
                                        {
                                            Document.Views.ActiveView.Redraw();
                                        }
                                    }
                                }
                                else
                                {
                                    var point = ray.PointAt(x);
                                    List<Point3d> vertices;

                                    // In Mesh mode the vertices come from _mPrimitiveSurface.
                                    // Otherwise they come from _mCatMull's surface, cut down to
                                    // the first _mPrimitiveSurface.Vertices.Count points so each
                                    // index names a vertex of _mPrimitiveSurface. Example: 8
                                    // primitive vertices and 26 surface points remove 18 points
                                    // starting at index 8, keeping indices 0 to 7.
                                    switch (VisualizationMode)
                                    {
                                        case VisualizationMode2.Mesh:
                                            vertices = _mPrimitiveSurface.Vertices.GetPoints();
                                            break;
                                            
                                        default:
                                                vertices = _mCatMull.GetSurface().Vertices.GetPoints();
                                                var numVertices = vertices.Count;
                                                var totRemove = numVertices - _mPrimitiveSurface.Vertices.Count;
                                                vertices.RemoveRange(_mPrimitiveSurface.Vertices.Count, totRemove);
                                            break;
                                    }
                                    

                                    int selItem = -1;

                                    double minDistance = Double.MaxValue;
                                    for (int index = 0; index < vertices.Count; index++)
                                    {
                                        var vertex = vertices[index];
                                        var d = vertex.DistanceTo(point);
                                        // The cutoff of 1 is in model units and does not follow
                                        // _mEdgeSelectionThreshold.
                                        if (d < 1 && d < minDistance)
                                        {
                                            minDistance = d;
                                            selItem = index;
                                        }
                                    }

                                    // No vertex in range clears the hover, a different vertex
                                    // replaces it, and the same vertex causes no redraw.
                                    if (selItem == -1)
                                    {
                                        if (this._mItemOver.HasValue)
                                        {
                                            this._mItemOver = null;
                                            MouseOver = new List<int>();
                                            if (Document != null)
                                            {
                                                Document.Views.ActiveView.Redraw();
                                            }
                                        }
                                    }
                                    else if (selItem != this._mItemOver)
                                    {
                                        this._mItemOver = selItem;
                                        MouseOver = new List<int>(new[] { selItem });
                                        if (Document != null)
                                        {
                                            Document.Views.ActiveView.Redraw();
                                        }
                                    }
                                }

                                // Same toggle as for edges, acting on the vertex just stored in
                                // _mItemOver.
                                if (pick && this._mItemOver.HasValue)
                                {
                                    int z = this._mItemOver.Value;

                                    if (_mSelectedItems.Contains(z))
                                    {
                                        bool removed = _mSelectedItems.Remove(z);
                                        if (_mSelectedItems.Count == 0)
                                        {
                                            int value = Select(false);
                                        }
                                        SelectedItems = _mSelectedItems;
                                    }
                                    else
                                    {
                                        _mSelectedItems.Add(z);
                                        if (IsSelected(true) == 0)
                                        {
                                            int value = Select(true);
                                        }
                                        SelectedItems = _mSelectedItems;
                                    }
                                }
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the hover logic is rethrown as a plain Exception whose
                    // message is a resource string followed by the original message text.
                    throw new Exception(StringResources.GetString(17993) + ex.Message.ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                try
                {
                    // Outside IsNormal only the hover state is reset, with no redraw.
                    if (this._mItemOver.HasValue)
                    {
                        this._mItemOver = null;
                        MouseOver = new List<int>();
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(StringResources.GetString(18082) + ex.Message.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Finds the edge polyline nearest to where the line's ray meets Basic. closestLookupActive
        /// blocks a nested lookup, which returns -1 at once. The flag is cleared here on a miss and
        /// by FindClosestCurveIndex on a hit.
        /// </summary>
        private int HitTestLine(Line line)
        {
            if (closestLookupActive)
            {
                return -1;
            }

            closestLookupActive = true;

            //Edges Polylines
            List<PolylineCurve> edgePolylines = _mDrawer.GetBasicEdges();

            // As in HoverAlongLine, the ray starts at line.To and runs back along the line.
            Ray3d r = new Ray3d(line.To, -line.Direction);

            double d = Intersection.MeshRay(Basic, r);

            if (d == -1)
            {
                // On a miss the test is retried on a copy of Basic offset by
                // -_mEdgeSelectionThreshold / 4 and kept in _mesh. A hit on that copy is moved
                // back onto Basic with ClosestPoint before curves are compared. Example: a
                // threshold of 2 gives an offset of -0.5.
                _mesh = Basic.Offset(-_mEdgeSelectionThreshold / 4);
                d = Intersection.MeshRay(_mesh, r);
                if (d == -1)
                {
                    closestLookupActive = false;
                    return -1;
                }
                else
                {
                    Point3d point = r.PointAt(d);
                    point = Basic.ClosestPoint(point);
                    return FindClosestCurveIndex(edgePolylines, ref point);
                }
            }
            else
            {
                Point3d point = r.PointAt(d);
                return FindClosestCurveIndex(edgePolylines, ref point);
            }
        }

        /// <summary>
        /// Returns the position in curves of the curve nearest to point, or -1 when none lies
        /// within a quarter of _mEdgeSelectionThreshold. count advances for every curve, hit or
        /// miss, so the result is the curve's place in the list. Example: distances of 0.3, out of
        /// range and 0.1 give 2.
        /// </summary>
        private int FindClosestCurveIndex(IEnumerable<PolylineCurve> curves, ref Point3d point)
        {
            //point is the ray cast intersection
            if (curves == null)
            {
                throw new ArgumentNullException(StringResources.GetString(18179));
            }

            int count = 0;
            int selected = -1;
            double minDistance = Double.MaxValue;

            foreach (PolylineCurve polylineCurve in curves)
            {
                double t;
                bool value = polylineCurve.ClosestPoint(point, out t, _mEdgeSelectionThreshold / 4);

                if (value)
                {
                    // Curves are compared by their distance to the point. The nearest wins, and an
                    // equal distance keeps the earlier curve. Curves farther than a quarter of the
                    // threshold never compete.
                    double distance = point.DistanceTo(polylineCurve.PointAt(t));
                    if (distance >= minDistance)
                    {
                        count++;
                        continue;
                    }

                    minDistance = distance;
                    selected = count;
                }

                count++;
            }

            // Releases the guard set by HitTestLine before the return below.
            closestLookupActive = false;

            return selected;
        }

        /// <summary>
        /// Copies the selection into _mDrawer in drawn-mesh numbering, the reverse of the
        /// drawn-to-surface mapping in OnPick and HoverAlongLine. Vertices and edges go across
        /// unchanged. Each surface face expands to all its drawn faces through
        /// _mAlsatiaSurfaceToDrawMesh, going first through _mPaToSonFaces when that map has entries
        /// and Mesh visualization is off. In Light mode _mDrawer is told to select every face when
        /// anything is selected.
        /// </summary>
        private void PushSelectionToDrawer()
        {
            // Cleared first so the drawer holds only the current selection. In Maximum mode the
            // list is then replaced by a copy of _mSelectedItems, so later edits to one do not
            // change the other.
            _mDrawer.SelectedItems.Clear();

            switch (SelectionMode)
            {
                case SelectionMode2.Maximum:
                    _mDrawer.SelectedItems = new List<int>(_mSelectedItems);
                    break;

                case SelectionMode2.Edge2:
                    foreach (int num in this._mSelectedItems)
                    {
                        int i = num;
                        _mDrawer.SelectedItems.Add(i);
                    }
                    break;

                case SelectionMode2.Face2:
                    foreach (int faceId in _mSelectedItems)
                    {
                        if (_mPaToSonFaces == null || _mPaToSonFaces.Count == 0 || _mVisualizationMode == VisualizationMode2.Mesh)
                        {
                            // Every faceId must be a key of _mAlsatiaSurfaceToDrawMesh, and under
                            // the other branch so must every id in _mPaToSonFaces[faceId].
                            // Example: face 2 mapped to drawn faces {4, 5} adds 4 and 5.
                            _mDrawer.SelectedItems.AddRange(_mAlsatiaSurfaceToDrawMesh[faceId]);
                        }
                        else
                        {
                            foreach (int face in _mPaToSonFaces[faceId])
                            {
                                _mDrawer.SelectedItems.AddRange(_mAlsatiaSurfaceToDrawMesh[face]);
                            }
                        }
                    }
                    break;
                case SelectionMode2.Light:
                    if (_mSelectedItems.Count != 0)
                    {
                        _mDrawer.SelectAllFaces();
                    }
                    break;
            }
        }

        /// <summary>
        /// Counts the items in SelectedItems with LINQ's Count.
        /// </summary>
        public int SelectedCount()
        {
            return SelectedItems.Count();
        }
    }
}
