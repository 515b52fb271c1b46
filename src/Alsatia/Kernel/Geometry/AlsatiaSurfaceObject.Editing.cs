/*
 * Editing operations for a surface object that Rhino shows as a mesh: replacing or appending the
 * underlying AlsatiaSurface, reading and writing the selection, storing the surface in mesh user
 * data, and topology edits such as loop filling, edge splitting, bridging, plane projection and
 * loop merging. Most edits change _mPrimitiveSurface, set _transformed and then call
 * RebuildDisplay. RebuildDisplay reinitializes _mDrawer from either the primitive surface or the
 * _mCatMull surface, refreshes the parent-to-son face map and checks the stored selection against
 * the new element counts. The SelectedItems setter turns selection indices into draw-mesh face
 * indices for _mDrawer, so it has to run after any rebuild that changes those maps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using DevComponents.DotNetBar;
using Rhino.DocObjects.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Rhino.Collections;
using SurfaceTools;

namespace Alsatia.Kernel.Geometry
{
    using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;
    /// <summary>
    /// CustomMeshObject to represent Alsatia Objects in Rhino Documents
    /// </summary>
    public partial class AlsatiaSurfaceObject : CustomMeshObject
    {
        #region special functions

        /// <summary>
        /// Sets a new AlsatiaSurface into the object
        /// </summary>
        /// <param name="cs">new AlsatiaSurface to be used by this object</param>
        /// <param name="selectedItems">
        /// list with the items to be selected (will only select the items that are possible to select)
        /// </param>
        internal void MergeSurface(AlsatiaSurface cs, List<int> selectedItems)
        {
            // A null surface is rejected with a resource message before anything is changed.
            if (cs == null) {
                throw new Exception(StringResources.GetString(17202));
            }

            // A null or empty list uses the plain Set overload; otherwise the overload that also
            // tries to select the given items is used.
            if (selectedItems == null || selectedItems.Count == 0) {
                _mPrimitiveSurface.Set(cs);
            } else {
                _mPrimitiveSurface.Set(cs, selectedItems);
            }
            // The selection is cleared before the display is rebuilt from the new surface, with
            // both rebuild flags set so the _mCatMull surface is recomputed when smoothing is
            // shown.
            ClearSelection();
            bool t = RebuildDisplay(true, true);
        }

        #endregion

        #region getters

        /// <summary>
        /// Returns the point of the current selection
        /// (in case more than one item is selected, the
        /// returned point is the average point of the selection
        /// </summary>
        public Point3d GetSelectionCenter()
        {
            // With nothing selected, Point3d.Unset is returned without asking the surface for a
            // center.
            if (SelectedItems == null || SelectedItems.Count == 0) {
                return Point3d.Unset;
            }

            Point3d point = _mPrimitiveSurface.GetCenterPoint(_mSelectionMode, SelectedItems);
            // If the surface cannot compute a center for the current mode and items, Select(false)
            // is called and Unset is still returned.
            if (point == Point3d.Unset) {
                Select(false);
                return Point3d.Unset;
            }
            return point;
        }

        /// <summary>
        /// Returns the AlsatiaSurface generating the object
        /// </summary>
        public AlsatiaSurface PrimitiveSurface {
            get { return _mPrimitiveSurface; }
        }

        public double EdgeSelectionThreshold {
            set { _mEdgeSelectionThreshold = value; }
        }

        /// <summary>
        /// Returns or Sets the flag indicating that the object is being scaled
        /// </summary>
        public bool OnScale {
            get { return _mOnScale; }
            set {
                _mOnScale = value;
                // Turning scaling on snapshots a deep copy of the surface and a clone of
                // _mCatMull; the clone flag is true only when IsWholeSelected holds. Turning it
                // off drops both snapshots.
                if(value)
                {
                    _scaleSurface = _mPrimitiveSurface.DeepCopy();
                    _scaleCatmull = IsWholeSelected ? _mCatMull.Clone(true) : _mCatMull.Clone(false);
                }
                else
                {
                    _scaleSurface = null;
                    _scaleCatmull = null;
                }
            }
        }
        
        /// <summary>
        /// Returns/Sets the list of seleceted items
        /// </summary>
        public List<int> SelectedItems {
            get { 
                // The getter returns a fresh copy, so callers can change the returned list without
                // touching the stored selection; a null field gives an empty list.
                return _mSelectedItems != null ? new List<int>(_mSelectedItems) : new List<int>();
            }
            private set {
                // The setter stores the given list itself, not a copy, and then rebuilds
                // _mDrawer's selection for the current mode: Maximum copies the list, Edge2 adds
                // each edge index, Face2 maps faces to draw-mesh faces, and Light selects every
                // drawn face when any item is given.
                _mSelectedItems = value; 
                _mDrawer.SelectedItems.Clear();
                switch (SelectionMode) {
                    case SelectionMode2.Maximum:
                        _mDrawer.SelectedItems = new List<int>(value);
                        break;
                    case SelectionMode2.Edge2:
                        foreach (int selectedEdge in value)
                        {
                            _mDrawer.SelectedItems.Add(selectedEdge);
                        }
                        break;
                    case SelectionMode2.Face2:
                    foreach (int index in value) 
                    {
                        // When a parent-to-son map exists and the display is not JustMesh, each
                        // selected face is expanded to its son faces and then to their draw-mesh
                        // faces. For example, face 3 with sons {10,11}, where 10 maps to {20,21}
                        // and 11 to {22}, gives drawer selection 20,21,22. Indices missing from
                        // either map are skipped.
                        if ((_mPaToSonFaces != null) && (_mPaToSonFaces.Count != 0) && _mVisualizationMode != VisualizationMode2.JustMesh)
                        {
                            if (!_mPaToSonFaces.ContainsKey(index))
                            {
                                continue;
                            }
                            List<int> aSonsFaces = _mPaToSonFaces[index];
                            foreach (int i in aSonsFaces.Where(c => _mAlsatiaSurfaceToDrawMesh.ContainsKey(c)))
                            {
                                _mDrawer.SelectedItems.AddRange(_mAlsatiaSurfaceToDrawMesh[i]);
                            }
                        } else {
                            if (!_mAlsatiaSurfaceToDrawMesh.ContainsKey(index))
                            {
                                continue;
                            }
                            _mDrawer.SelectedItems.AddRange(_mAlsatiaSurfaceToDrawMesh[index]);
                        }
                    }
                    break;
                    case SelectionMode2.Light:
                        if (value.Count != 0) {
                            _mDrawer.SelectAllFaces();
                        }
                        break;
                }
                // The redraw only happens when the object belongs to a document.
                if(Document != null)
                    Document.Views.Redraw();
            }
        }

        /// <summary>
        /// Returns/sets the list of mouse over items
        /// </summary>
        private List<int> MouseOver
        {
            get { return _mMouseOver;  }
            set
            {
                _mMouseOver = value;
                // In Face2 mode with smoothing shown, hovered faces are mapped to draw-mesh faces
                // the same way as the selection and the method returns early. In every other case
                // _mDrawer receives the same list reference as _mMouseOver.
                if (_mSelectionMode == SelectionMode2.Face2)
                {
                    if (VisualizationMode != VisualizationMode2.JustMesh)
                    {

                        _mDrawer.OverItems.Clear();
                        foreach (int i in value)
                        {
                            if (_mPaToSonFaces == null || _mPaToSonFaces.Count == 0)
                            {

                                if(_mAlsatiaSurfaceToDrawMesh != null)
                                    _mDrawer.OverItems.AddRange(_mAlsatiaSurfaceToDrawMesh[i]);
                                else
                                { _mDrawer.OverItems.Clear(); }
                            }
                            else
                            {
                                foreach (int sonIndex in _mPaToSonFaces[i])
                                {
                                    if ( _mAlsatiaSurfaceToDrawMesh != null )
                                        _mDrawer.OverItems.AddRange(_mAlsatiaSurfaceToDrawMesh[sonIndex]);
                                }
                            }
                        }
                        return;
                    }
                }
                _mDrawer.OverItems = _mMouseOver; 
            }
        }

        /// <summary>
        /// Returns the current mesh to be shown
        /// </summary>
        public Mesh Basic
        {
            get
            {
                // A duplicate is returned, so callers cannot change the mesh _mDrawer draws.
                return _mDrawer.DrawMesh.DuplicateMesh();
            }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                // The box comes from the drawn mesh with the non-accurate option, so it follows
                // the displayed geometry rather than the primitive surface.
                return(_mDrawer.DrawMesh.GetBoundingBox(false));
            }
        }

        /// <summary>
        /// Returns the AlsatiaSurface used to generate the object
        /// </summary>
        public AlsatiaSurface SurfaceGeometry
        {
            get { return _mPrimitiveSurface; }
        }

        /// <summary>
        /// Returns the faces of the object
        /// </summary>
        private Faces Faces
        {
            get { return _mPrimitiveSurface.Faces; }
        }

        /// <summary>
        /// Returns the edges of the object
        /// </summary>
        public Edges Edges
        {
            get { return _mPrimitiveSurface.Edges; }
        }

        /// <summary>
        /// Returns true if whole surface is selected
        /// </summary>
        public bool IsWholeSelected
        {
            get {
                // Only when the object reports selected subobjects, or when scaling is under way
                // with a non-empty selection, does the check go on to TryCollectVertices; its
                // collected list is discarded and only the bool is used.
                if (IsSelected(true) > 0 || (SelectedItems.Count > 0 && _mOnScale))
                {
                    List<int> dummyItems;
                    return _mPrimitiveSurface.TryCollectVertices(_mSelectionMode, new List<int>(SelectedItems), out dummyItems);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the list of Vertexs in the surface
        /// </summary>
        public List<Point3d> Vertexs
        {
            get
            {
                //if just mesh, return the ones in the primitive surface
                if (_mVisualizationMode == VisualizationMode2.JustMesh 
                    || _mSmoothingLevel == 0) {
                        // Without smoothing the primitive points are returned. Otherwise the first
                        // N points of the _mCatMull surface are taken, where N is the primitive
                        // vertex count: with 8 primitive vertices and 26 smoothed ones, points 0
                        // to 7 are returned. InsertBreak reads these by primitive vertex index.
                        return _mPrimitiveSurface.Vertices.GetPoints();
                }
                return _mCatMull.GetSurface().Vertices.GetPoints().GetRange(0, _mPrimitiveSurface.Vertices.Count);
            }
        }

        /// <summary>
        /// Tries to export the smoothed mesh.
        /// </summary>
        /// <param name="mesh">The mesh.</param>
        /// <returns></returns>
        internal bool TryExportMesh(out Mesh mesh)
        {
            // The mesh is built from the _mCatMull surface and tagged with the resource user
            // string only when creation succeeds; the result is true only for a non-null, valid
            // mesh.
            if (_mCatMull.GetSurface().CreateMesh(out mesh, false))
            {
                bool f = mesh.SetUserString(StringResources.GetString(3509), StringResources.GetString(3529));
            }
            return mesh != null && mesh.IsValid;
        }

        /// <summary>
        /// Marks this mesh as a AlsatiaMesh.
        /// </summary>
        /// <returns></returns>
        internal bool TryBuildMesh(out Mesh mesh)
        {
            // Basic is duplicated a second time here. The previous smoothing level is recorded
            // before the tag, the serialized surface bytes and the smoothing level are written
            // under resource keys.
            mesh = Basic.DuplicateMesh();
            if (mesh != null)
            {
                try
                {
                    _previousSmoothIndex = _mCatMull.SmoothingLevel;
                    bool setUserString = mesh.SetUserString(StringResources.GetString(3509), StringResources.GetString(3529));
                    bool success = mesh.UserDictionary.Set(StringResources.GetString(17293), SerializeSurface());
                    bool success1 = mesh.UserDictionary.Set(StringResources.GetString(17320), _mSmoothingLevel);
                }
                catch (Exception exception)
                {
                    // A failure while tagging or serializing is written to the command line rather
                    // than thrown, so a valid but untagged mesh can still make the method return
                    // true.
                    RhinoApp.WriteLine(StringResources.GetString(17349), exception.Message);
                }
            }
            return ((mesh != null) && mesh.IsValid);
        }

        /// <summary>
        /// Sets the byte array in CommonObject.
        /// </summary>
        internal void SaveUserData()
        {
            // The same three entries as in TryBuildMesh are written onto the object's own
            // Geometry. There is no catch here, so a serialization failure reaches the caller.
            bool setUserString = Geometry.SetUserString(StringResources.GetString(3509), StringResources.GetString(3529));
            bool success = Geometry.UserDictionary.Set(StringResources.GetString(17293), SerializeSurface());
            bool success1 = Geometry.UserDictionary.Set(StringResources.GetString(17320), _mSmoothingLevel);
        }
        
        /// <summary>
        /// Gets the byte array.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<byte> SerializeSurface()
        {
            // BinaryFormatter needs the AlsatiaSurface and everything it refers to to be
            // serializable. Otherwise Serialize throws.
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, _mPrimitiveSurface);
            // The whole stream content is returned as a byte array for the user dictionary.
            return ms.ToArray();
        }

        #endregion

        #region AlsatiaSurface functions
        /// <summary>
        /// Divides the faces of the AlsatiaObject
        /// </summary>
        /// <returns>
        /// List with the items in the AlsatiaObject that were not
        /// possible to divide
        /// </returns>
        internal List<int> FillSelectedLoops()
        {
            // In Light mode the edge list from GetFaceRegionEdges(false) becomes the result; in
            // Edge2 mode CollapseLoop fills it. An empty selection in either mode returns early
            // without a rebuild, while any other mode still marks the object transformed and
            // rebuilds.
            List<int> itemsNotDivided = new List<int>();

            if (_mSelectionMode == SelectionMode2.Light)
            {
                if (SelectedItems.Count == 0)
                {
                    return itemsNotDivided;
                }
                itemsNotDivided = _mPrimitiveSurface.GetFaceRegionEdges(false);
            }
            else if (_mSelectionMode == SelectionMode2.Edge2)
            {
                if (SelectedItems.Count == 0)
                {
                    return itemsNotDivided;
                }
                _mPrimitiveSurface.CollapseLoop(SelectedItems, out itemsNotDivided);
            }
            _transformed = true;
            bool t = RebuildDisplay(true, true);
            if (Document != null)
            {
                Document.Views.Redraw();
            }
            return itemsNotDivided;
        }

        /// <summary>
        /// Moves the whole shell.
        /// </summary>
        internal void MoveShell()
        {
            // The shell face list is reset to an empty, non-null list even when the mode check
            // below fails. OffsetSelection will therefore take its per-face overload until
            // updatePrevious is passed.
            _facesToMoveShell = new List<int>();

            if (_mSelectionMode != SelectionMode2.Face2)
            {
                return;
            }

            // MoveWholeShell fills _facesToMoveShell by reference; the faces it could not move
            // become the new selection after the rebuild.
            List<int> facesNotMoved = _mPrimitiveSurface.MoveWholeShell(SelectedItems, true, ref _facesToMoveShell, -1d);
            _transformed = true;
            bool t = RebuildDisplay(true, true);
            SelectedItems = facesNotMoved;
        }

        /// <summary>
        /// Dissapears the selected items.
        /// </summary>
        internal void SplitSelectedEdges()
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
            {
                return;
            }

            // The edges are copied and the selection is cleared through the setter before the
            // surface changes, so _mDrawer holds no stale edge indices. A single edge uses
            // SplitEdge; several use SplitEdgesByVertices.
            List<int> selectedEdges = new List<int>(SelectedItems);
            SelectedItems = new List<int>();
            if (selectedEdges.Count == 0)
            {
                return;
            }
            if(selectedEdges.Count == 1)
                _mPrimitiveSurface.SplitEdge(selectedEdges.First());
            else{
                _mPrimitiveSurface.SplitEdgesByVertices(selectedEdges);
            }

            _transformed = true;
            RebuildDisplay(true, true);
        }

        private bool RebuildDisplay(bool recalculateCatmull = true, bool recreateMR = false)
        {
            // With JustMesh or smoothing level 0, _mDrawer is built from the primitive surface
            // with empty face and edge dictionaries.
            if (_mVisualizationMode == VisualizationMode2.JustMesh || _mSmoothingLevel == 0) {
                _mDrawer.Reinitialize(_mPrimitiveSurface, new SortedDictionary<int, int>(), new SortedDictionary<int, List<int>>(), _mPrimitiveSurface.Vertices.Count, _mPrimitiveSurface.Edges.CreaseEdges, _mPrimitiveSurface.Faces.GetBorderEdges());
            } else {
                // The _mCatMull surface is recomputed when either flag is true; with both false
                // the existing one is reused. A failed recompute returns false before _mDrawer or
                // the selection are touched.
                if(recalculateCatmull || recreateMR)
                {
                    _mCatMull.ResetSurface(ref _mPrimitiveSurface);
                    if (!_mCatMull.TryRecompute())
                        return false;
                }
                _mDrawer.Reinitialize(_mCatMull.GetSurface(), _mCatMull.FaceDictionary, _mCatMull.EdgeDictionary, _mPrimitiveSurface.Vertices.Count, _mPrimitiveSurface.Edges.CreaseEdges, _mPrimitiveSurface.Faces.GetBorderEdges());
            }
            // The son-to-parent map is set from _mCatMull.FaceDictionary in both branches,
            // including the primitive one.
            SetSonToParentFaces(_mCatMull.FaceDictionary);

            if (_mUndoObjects == null) {
                _mUndoObjects = new Dictionary<uint, AlsatiaSurface>();
            }
            _mDrawer.CreaseEdges = _mPrimitiveSurface.Edges.CreaseEdges;
            // A false result means ValidateSelection cleared an out-of-range selection, so nothing
            // is reapplied. Otherwise document-controlled objects go through the SelectedItems
            // setter, which updates _mDrawer and redraws, and other objects go through
            // SetSelection.
            bool wasUndo = ValidateSelection();
            if (!wasUndo)
            {
                if (Attributes.IsDocumentControlled)
                {
                    SelectedItems = _mSelectedItems;
                }
                else
                {
                    SetSelection(_mSelectedItems);
                }
            }
            return true;
        }

        /// <summary>
        /// Fixes the selected items when the surface changes
        /// </summary>
        /// <returns></returns>
        private bool ValidateSelection()
        {
            // Light mode keeps at most one item, replacing a longer list with {1}, and always
            // counts as valid.
            switch (_mSelectionMode)
            {
                case SelectionMode2.Light:
                    {
                        if (_mSelectedItems.Count > 1)
                        {
                            _mSelectedItems = new List<int>() { 1 };
                        }
                    }
                    return true;
                case SelectionMode2.Face2:
                    // Any face, edge or vertex index at or past the new count clears the
                    // selection. For example, Face2 selection {2,7} on a surface shrunk to 5 faces
                    // fails because 7 >= 5.
                    if (_mSelectedItems.Any(index => index >= _mPrimitiveSurface.Faces.Count))
                    {
                        ClearSelection();
                        return false;
                    }
                    break;
                case SelectionMode2.Edge2:
                    if (_mSelectedItems.Any(index => index >= _mPrimitiveSurface.Edges.Count))
                    {
                        ClearSelection();
                        return false;
                    }
                    break;
                case SelectionMode2.Maximum:
                    if (_mSelectedItems.Any(index => index >= _mPrimitiveSurface.Vertices.Count))
                    {
                        ClearSelection();
                        return false;
                    }
                    break;
            }
            
            return true;
        }

        internal void BridgeSelectedLoops(out List<List<int>> innerRings, List<int> selectedFaces, ref int sourceVertex, ref int sourceDirectionVertex, ref int targetVertex, ref int targetDirectionVertex, out Plane loopPlane, int divisions = 1)
        {
            // The plane is set to Unset first, so it holds a value even on the early return, where
            // innerRings comes back null.
            loopPlane = Plane.Unset;

            if (selectedFaces.Count < 1)
            {
                innerRings = null;
                return;
            }

            // After bridging, the display is fully rebuilt and the selection is emptied.
            List<int> facesToDrag = _mPrimitiveSurface.BridgeLoops(out innerRings, selectedFaces, ref sourceVertex, ref sourceDirectionVertex, ref targetVertex, ref targetDirectionVertex, out loopPlane, divisions);
            bool success = RebuildDisplay(true, true);
            SelectedItems = new List<int>();
        }

        /// <summary>
        /// Adds the geometry to the current geometry.
        /// </summary>
        /// <param name="cs"> </param>
        /// <param name="newSelectionIndexs">
        /// The new selection indexs.
        /// </param>
        internal void AppendSurface(AlsatiaSurface cs, List<int> newSelectionIndexs)
        {
            // The caller's index list is shifted in place, so the caller sees the offsets
            // afterwards.
            if (newSelectionIndexs == null)
            {
                throw new ArgumentNullException(StringResources.GetString(17370));
            }

            // The old selection and face count are read before cs is appended, because both
            // change afterwards.
            List<int> oldSelectedItems = new List<int>(SelectedItems);
            // These indices are shifted by the old face count, which matches faces of cs placed
            // after the existing ones. For example, with 12 old faces, new indices {0,2} become
            // {12,14} and are appended to the old selection.
            int oldTotalFaces = _mPrimitiveSurface.Faces.Count;

            _mPrimitiveSurface.Combine(cs);
            // The rebuild passes recalculateCatmull true and recreateMR false; either flag alone
            // triggers the recompute.
            bool success = RebuildDisplay(true, false);
            
            for (int i = 0; i < newSelectionIndexs.Count; ++i)
            {
                newSelectionIndexs[i] += oldTotalFaces;
            }

            oldSelectedItems.AddRange(newSelectionIndexs);

            SelectedItems = oldSelectedItems;
        }

        /// <summary>
        /// Vectors the normal mapping.
        /// </summary>
        /// <returns></returns>
        internal Vector3d GetSelectionVector()
        {
            // With nothing selected, Vector3d.Unset is returned. Exceptions from ComputeNormal are
            // rethrown as a plain Exception whose message has the resource text prefixed.
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return Vector3d.Unset;
            }
            try
            {
                List<int> selectedItems = new List<int>(SelectedItems);
                return _mPrimitiveSurface.ComputeNormal(selectedItems, _mSelectionMode);
            }
            catch (Exception e)
            {
                throw new Exception(StringResources.GetString(17379) +
                    e.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Vectors the normal mapping.
        /// </summary>
        /// <param name="selectedItems">The selected items.</param>
        /// <returns></returns>
        internal Vector3d GetSelectionVector(List<int> selectedItems)
        {
            // This overload uses the given items with the current mode and does not wrap
            // exceptions.
            if (selectedItems == null || selectedItems.Count == 0) {
                return Vector3d.Unset;
            }
            return _mPrimitiveSurface.ComputeNormal(selectedItems, _mSelectionMode);
        }

        /// <summary>
        /// Duplicates the main AlsatiaSurface
        /// </summary>
        /// <returns>The new AlsatiaSurface</returns>
        public AlsatiaSurface ExtractSurface()
        {
            // Vertex normals on the primitive surface are updated first. Light mode returns a deep
            // copy of the whole surface, Face2 extracts the selected faces and discards the index
            // map, and any other mode returns null.
            _mPrimitiveSurface.UpdateVertexNormals();
            if (_mSelectionMode == SelectionMode2.Light)
            {
                AlsatiaSurface newCs = _mPrimitiveSurface.DeepCopy();
                newCs.UpdateVertexNormals();
                return newCs;
            }
            else if (_mSelectionMode == SelectionMode2.Face2)
            {
                Dictionary<int, int> oldPositionToNewPositionDictionary;
                AlsatiaSurface newCs = _mPrimitiveSurface.ExtractFaces(GetSelectedItemIndices(), out oldPositionToNewPositionDictionary, false);
                newCs.UpdateVertexNormals();
                return newCs;
            }
            return null;
        }

        /// <summary>
        /// Scales the Vertecis by applying the transformation matrix to all the vertices
        /// </summary>
        /// <param name="_factor">Factor.</param>
        /// <param name="updatePrevious"></param>
        internal void OffsetSelection(double _factor, bool updatePrevious = false)
        {
            // Passing updatePrevious drops the stored shell faces. Relaxation then runs on the
            // whole surface when the list is null, and only on those faces otherwise.
            if (updatePrevious) {
                _facesToMoveShell = null;
            }
            if (_facesToMoveShell == null)
            {
                _mPrimitiveSurface.ApplyRelaxation(_factor);
            }
            else
                _mPrimitiveSurface.ApplyRelaxation(_factor, _facesToMoveShell);
            
            _transformed = true;
            bool t = RebuildDisplay(true, true);
        }

        /// <summary>
        /// Cuts a face using a junction between two edges
        /// </summary>
        /// <param name="cutData"></param>
        /// <returns>Null if no cut data</returns>
        internal EdgeBreakInfo InsertBreak( EdgeBreakInfo cutData)
        {
            // The display is rebuilt before Vertexs is read, so PBreak1 gets the rebuilt position
            // of the new vertex, which is the smoothed position when smoothing is shown.
            EdgeBreakInfo newCutData = _mPrimitiveSurface.CutFaceAtPoint(cutData);
            if (newCutData != null)
            {
                _transformed = true;
                bool t = RebuildDisplay(true, true);
                newCutData.PBreak1 = Vertexs[newCutData.VertexIndex1];

                return newCutData;
            }
            return null;
        }
    
        /// <summary>
        /// Interect plane and alsatia surface
        /// </summary>
        /// <param name="plane">Plane.</param>
        public void TransformSelectionByPlane(Plane plane)
        {
            // Each Apply method checks the mode again itself, except ApplyObjectPlane, which is
            // reached only from the Light case.
            switch(SelectionMode)
            {
                case SelectionMode2.Light:
                    ApplyObjectPlane(plane);
                    break;
                case SelectionMode2.Face2:
                    ApplyFacePlane(plane);
                    break;
                case SelectionMode2.Edge2:
                    ApplyEdgePlane(plane);
                    break;
                case SelectionMode2.Maximum:
                    ApplyShellPlane(plane);
                    break;
            }
        }

        /// <summary>
        /// Planes the slices alsatia surface merge vertex.
        /// </summary>
        /// <param name="plane">The plane.</param>
        private void ApplyShellPlane(Plane plane)
        {
            if (_mSelectionMode != SelectionMode2.Maximum)
            {
                return;
            }
            _mPrimitiveSurface.ProjectVertices(plane, SelectedItems);
            _transformed = true;
            RebuildDisplay(true, true);
        }
        /// <summary>
        /// Planes the slices alsatia surface merge faces.
        /// </summary>
        /// <param name="plane">The plane.</param>
        private void ApplyFacePlane(Plane plane)
        {
            if (_mSelectionMode != SelectionMode2.Face2)
            {
                return;
            }
            _mPrimitiveSurface.ProjectFaceVertices(plane, SelectedItems);
            _transformed = true;
            bool t = RebuildDisplay(true, true);
        }
        /// <summary>
        /// Planes the slices alsatia surface merge edges.
        /// </summary>
        /// <param name="plane">The plane.</param>
        private void ApplyEdgePlane(Plane plane)
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
            {
                return;
            }
            _mPrimitiveSurface.ProjectEdgeVertices(plane, SelectedItems);
            _transformed = true;
            bool t = RebuildDisplay(true, true);
        }
        /// <summary>
        /// Planes the slices alsatia surface merge vertices.
        /// </summary>
        /// <param name="plane">The plane.</param>
        private void ApplyObjectPlane(Plane plane)
        {
            // The single-item list {1} is converted from the current mode to Face2 indices, and
            // the vertices of those faces are projected onto the plane.
            List<int> items = ResolveSelection(SelectionMode, SelectionMode2.Face2, new List<int>() { 1 }, false);
            _mPrimitiveSurface.ProjectFaceVertices(plane, items);
            _transformed = true;
            bool t = RebuildDisplay(true, true);
        }

        /// <summary>
        /// Movings the edge shell to fit smooth normal dirrection.
        /// </summary>
        /// <returns></returns>
        public bool TryRemoveEdges()
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
            {
                return false;
            }
            // Outside Edge2 mode, or when TryMergeLoops fails, false is returned with the surface,
            // selection and display left as they were. On success the selection is cleared before
            // the rebuild.
            if (!_mPrimitiveSurface.TryMergeLoops(SelectedItems))
                return false;
            ClearSelection();
            _transformed = true;
            bool t = RebuildDisplay(true, true);
            return true;
        }

        internal void ClearCache()
        {
            // Clearing only nulls _cachedData; nothing is rebuilt here.
            _cachedData = null;
        }
        #endregion
    }
}
