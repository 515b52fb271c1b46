/*
 * Turns an AlsatiaSurface polygon mesh into a Rhino Mesh and draws it in the viewport, colouring
 * edges, faces or vertices by hover, selection, boundary and crease state. The constructor and
 * Reinitialize set up edge groupings, then call Convert, which builds DrawMesh and two face index
 * maps and then calls ExtractBasicEdges to build one polyline per edge group. DrawOverlay and
 * DrawConduit read the selection mode and the SelectedItems, OverItems, CreaseEdges and boundary
 * lists to choose colours and materials. Both drawing methods restore the display's depth and
 * z-bias state after drawing. DrawConduit always changes that state; DrawOverlay changes it only
 * while something is hovered or selected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using System.Diagnostics.CodeAnalysis;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using ApplicationSettings = Rhino.ApplicationSettings;
using Rhino.Geometry;
using SurfaceTools;

namespace Alsatia.Kernel.Geometry {
    using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;
    /// <summary>
    /// Provides functionality to draw a AlsatiaSurface (without smoothing) in the Rhino viewport.
    /// </summary>
    [Serializable]
    internal class AlsatiaSurfaceDrawer : IDisposable {
        // Attributes

        internal readonly SortedDictionary<int, int> DMfaceToNgM;
        /// <summary>
        /// This map and DMfaceToNgM above link the two meshes. DMfaceToNgM maps a DrawMesh face
        /// index to its source surface face. This map sends a surface face index to every DrawMesh
        /// face built from it: one face for a triangle or quad, several for a larger polygon.
        /// </summary>
        internal readonly Dictionary<int, List<int>> NgMfaceToDM;
        /// <summary>
        /// Built in ascending key order of _edgeDict, so position i holds the polyline for the i-th
        /// edge group. In Edge2 mode the selection, hover, crease and boundary lists are read as
        /// positions in this list.
        /// </summary>
        private readonly List<PolylineCurve> _basicEdges;
        private readonly DisplayMaterial _matOver;
        private readonly DisplayMaterial _matSelected;
        /// <summary>
        /// Cached DrawMesh face indices that are not in SelectedItems, built lazily by DrawConduit;
        /// null means it must be rebuilt.
        /// </summary>
        private List<int> _conduitNonSelectedFaces;
        public Mesh DrawMesh;
        private RhinoDoc _doc;
        /// <summary>
        /// Maps an edge group key to the surface edge indices drawn together as one polyline; by
        /// default each edge forms its own group.
        /// </summary>
        private SortedDictionary<int, List<int>> _edgeDict;

        /// <summary>
        /// Filled with an identity face mapping (i to i) unless Reinitialize receives a non-empty
        /// one.
        /// </summary>
        private SortedDictionary<int, int> _faceDict;
        /// <summary>
        /// Number of leading surface vertices drawn as points in Maximum mode: the full vertex
        /// count at construction, or the size passed to Reinitialize.
        /// </summary>
        private int _firstVerts;
        /// <summary>
        /// Edge positions drawn in the boundary colour; replaced from crvOnSurfaceEdges on each
        /// Reinitialize.
        /// </summary>
        private List<int> _mBoundaryEdges;
        private AlsatiaSurface _mNgMesh;
        private List<int> _mOverItems;
        private List<int> _mSelectedItems;

        #region Properties

        /// <summary>
        /// Indices whose meaning depends on the mode: edge positions in Edge2, DrawMesh face
        /// indices in Face2, and surface vertex indices in Maximum. The setter stores the caller's
        /// list itself, so later changes made outside are seen when drawing.
        /// </summary>
        public List<int> SelectedItems {
            get { return _mSelectedItems; }
            set { _mSelectedItems = value; }
        }

        /// <summary>
        /// Hovered items, using the same index meaning as SelectedItems; wherever the drawing code
        /// checks both, hover wins.
        /// </summary>
        public List<int> OverItems {
            get { return _mOverItems; }
            set { _mOverItems = value; }
        }

        /// <summary>
        /// Only this class reads the mode; callers can only set it.
        /// </summary>
        public SelectionMode2 MSelectionMode {
            private get;
            set;
        }

        /// <summary>
        /// Edge positions drawn in the crease colour; Reinitialize replaces it with a copy of
        /// markedEdges.
        /// </summary>
        public List<int> CreaseEdges {
            private get;
            set;
        }

        [SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode")]
        public RhinoDoc Doc {
            get {
                return _doc;
            }
            set {
                _doc = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        ///     Initializes a new instance of the AlsatiaSurfaceDrawer class.
        /// </summary>
        public AlsatiaSurfaceDrawer(AlsatiaSurface sSurface, SelectionMode2 selMode, ref SortedDictionary<int, int> pDmFaceToNgM, ref Dictionary<int, List<int>> pNgMfaceToDM) {
            try {
                // The ref parameters receive the same dictionary instances as the readonly fields.
                // Convert clears and refills these instances rather than replacing them, so the
                // caller's references stay current after each rebuild.
                NgMfaceToDM = pNgMfaceToDM = new Dictionary<int, List<int>>();
                DMfaceToNgM = pDmFaceToNgM = new SortedDictionary<int, int>();
                _mNgMesh = sSurface;
                MSelectionMode = selMode;

                _basicEdges = new List<PolylineCurve>();
                // Captured before Convert runs, so it counts only the surface's own vertices and
                // not those added by planar patches.
                _firstVerts = _mNgMesh.Vertices.Count;

                _edgeDict = new SortedDictionary<int, List<int>>();
                // Identity grouping: edge i becomes group i containing just edge i.
                for (int i = 0; i < _mNgMesh.Edges.Count; i++) _edgeDict.Add(i, new List<int> {i});

                _faceDict = new SortedDictionary<int, int>();
                for (int i = 0; i < _mNgMesh.Faces.Count; i++) _faceDict.Add(i, i);

                // Materials come from the plug-in settings when the drawer is built; later changes
                // to those settings are not picked up here.
                _matOver = MainPlugIn.Instance.Documents.Settings.OverMaterial;
                _matSelected = MainPlugIn.Instance.Documents.Settings.SelectedMaterial;
                _mSelectedItems = new List<int>();
                _mOverItems = new List<int>();
                _mBoundaryEdges = new List<int>();
                CreaseEdges = new List<int>();

                // Must run last because ExtractBasicEdges, called from Convert, reads _edgeDict
                // and _basicEdges, which are created above.
                Convert();
            }
            catch (Exception ex) {
                // Any failure is rethrown as a plain Exception whose text is this prefix plus the
                // inner message.
                throw new Exception("Error while creating a AlsatiaSurfaceDrawer: " + ex.Message.ToString(CultureInfo.InvariantCulture));
            }
        }

        public void Dispose() {
            // The drawer disposes the surface it was given, so that object is also disposed for
            // any other holder of it.
            _mNgMesh.Dispose();
            _basicEdges.Clear();
            _edgeDict.Clear();
            _faceDict.Clear();
        }

        /// <summary>
        /// Creates the draw mesh from the alsatia surface.
        /// </summary>
        private void Convert() {
            // If there are no vertices, nothing is rebuilt; on the first call DrawMesh then stays
            // null.
            if(_mNgMesh.Vertices == null) {
                return;
            }
            // Cleared in place so the dictionaries handed out by the constructor stay the ones
            // that get filled.
            DMfaceToNgM.Clear();
            NgMfaceToDM.Clear();

            // Surface vertices are copied in order, so surface vertex i is DrawMesh vertex i and
            // triangles and quads can reuse surface indices directly.
            DrawMesh = new Mesh();

            // Create the vertices
            DrawMesh.Vertices.AddVertices(_mNgMesh.Vertices.GetPoints());

            // Create the faces
            // quads and tris are added directly, other faces are meshed or triangulated
            for(int i = 0; i < _mNgMesh.Faces.Count; i++) {
                // Faces with four vertices become one quad in the draw mesh.
                if(_mNgMesh.Faces[i].Count == 4) {
                    List<int> ind = _mNgMesh.Faces[i].Vertices;
                    int index = DrawMesh.Faces.AddFace(ind[0], ind[1], ind[2], ind[3]);
                    try {
                        // If either Add throws, a message is written and conversion goes on; the
                        // face already added to DrawMesh stays.
                        DMfaceToNgM.Add(index, i);
                        NgMfaceToDM.Add(i, new List<int> {index});
                    }
                    catch {
                        RhinoApp.Write("Double entry while converting faceInd:",
                            ind[0], ind[1], ind[2]);
                        RhinoApp.WriteLine("face:", ind[3]);
                    }
                }
                else if(_mNgMesh.Faces[i].Count == 3) {
                    // Faces with three vertices become one triangle.
                    List<int> ind = _mNgMesh.Faces[i].Vertices;
                    int index = DrawMesh.Faces.AddFace(ind[0], ind[1], ind[2]);
                    try {
                        DMfaceToNgM.Add(index, i);
                        NgMfaceToDM.Add(i, new List<int> {index});
                    }
                    catch {
                        RhinoApp.WriteLine("Double entry while converting faceInd:",
                            ind[0], ind[1], ind[2]);
                    }
                }
                else {
                    // Faces with any other vertex count are filled as a planar patch or
                    // triangulated, depending on whether their points are coplanar.
                    var curve = new Polyline();
                    List<int> pInd = _mNgMesh.Faces[i].Vertices;
                    List<Point3d> pts = pInd.Select(vertexIndex => new Point3d(_mNgMesh.Vertices[vertexIndex].MPoint)).ToList();

                    // The tolerance is very tight, so faces that are only nearly flat take the
                    // triangulation branch below.
                    bool planar = Point3d.ArePointsCoplanar(pts, 0.000000000001);
                    if(planar) {
                        foreach(int pInt in pInd) {
                            var pt = new Point3d(_mNgMesh.Vertices[pInt].MPoint);
                            curve.Add(pt);
                        }
                        // Close the polyline
                        curve.Add(new Point3d(_mNgMesh.Vertices[pInd[0]].MPoint));
                        Mesh patch = Mesh.CreateFromPlanarBoundary(curve.ToNurbsCurve(),
                            MeshingParameters.Minimal);
                        // Append adds the patch's faces after the existing ones, so faces in
                        // [start, end) belong to surface face i. For example, with 10 faces before
                        // and a 3-face patch, faces 10, 11 and 12 map to i. Append also adds the
                        // patch's own vertices after the surface vertices.
                        int start = DrawMesh.Faces.Count;
                        DrawMesh.Append(patch);
                        int end = DrawMesh.Faces.Count;
                        var integerList = new List<int>();
                        NgMfaceToDM.Add(i, integerList);
                        for(int c = start; c < end; c++) {
                            try {
                                // A duplicate key in DMfaceToNgM is ignored, but the face is still
                                // recorded in NgMfaceToDM.
                                DMfaceToNgM.Add(c, i);
                            }
                            catch(Exception) {
                                // ignored
                            }
                            NgMfaceToDM[i].Add(c);
                        }
                    }
                    else {
                        // The face is not planar
                        // first triangulate it
                        // compute plane that passes through the face center
                        Vector3d v = _mNgMesh.Faces[i].Center - _mNgMesh.ComputeBounds().Center;
                        var p = new Point3d(_mNgMesh.Faces[i].Center);
                        var plane = new Plane(p, v);
                        List<Point3d> myPoints = new List<Point3d>(_mNgMesh.Faces[i].Points);
                        var face2Tri = new FaceTriangulator(myPoints, plane);
                        // Each triangle holds positions in the face's own point list, which pInd
                        // below maps back to surface vertex indices.
                        List<List<int>> mTris = face2Tri.GetTriangles();
                        var integerList = new List<int>();
                        NgMfaceToDM.Add(i, integerList);
                        foreach(List<int> tri in mTris) {
                            List<int> l = tri;
                            // Triangle entries with fewer than three indices are skipped.
                            if(l.Count < 3)
                                continue;
                            int index = DrawMesh.Faces.AddFace(pInd[l[0]], pInd[l[1]], pInd[l[2]]);
                            try {
                                DMfaceToNgM.Add(index, i);
                            }
                            catch (Exception) {
                                // ignored
                            }
                            NgMfaceToDM[i].Add(index);
                        }
                    }
                }
            }
            // Vertex and face normals are computed after all faces exist so that shaded drawing
            // works on the finished mesh.
            bool fv = DrawMesh.Normals.ComputeNormals();
            DrawMesh.FaceNormals.ComputeFaceNormals();
            ExtractBasicEdges();
        }

        /// <summary>
        ///     Extracts the basic edges from the alsatia surface.
        ///     The basic edges define the visual appearance of the mesh.
        /// </summary>
        private void ExtractBasicEdges() {
            // Cleared first so that each Convert after Reinitialize rebuilds the list instead of
            // adding to it.
            _basicEdges.Clear();
            foreach(var list in _edgeDict) {
                var polyline = new Polyline();
                // Each edge in a group adds both of its endpoints, so edges (0,1) and (1,2) give
                // points v0, v1, v1, v2.
                foreach(int ind in list.Value) {
                    polyline.Add(_mNgMesh.Vertices[_mNgMesh.Edges[ind].I].MPoint);
                    polyline.Add(_mNgMesh.Vertices[_mNgMesh.Edges[ind].J].MPoint);
                }
                var pl = new PolylineCurve(polyline);
                _basicEdges.Add(pl);
            }
        }

        /// <summary>
        ///     Update the AlsatiaSurfaceConduit after changes happened on the surface.
        /// </summary>
        public void Reinitialize(AlsatiaSurface inputSurface, SortedDictionary<int, int> dicFace, SortedDictionary<int, List<int>> dicEdge, int actualVertsSize, IEnumerable<int> markedEdges, IEnumerable<int> crvOnSurfaceEdges) {
            try {
                _mNgMesh = inputSurface;
                // Copies are taken, so later changes to the caller's sequences do not affect
                // drawing.
                CreaseEdges = new List<int>(markedEdges);
                _mBoundaryEdges = new List<int>(crvOnSurfaceEdges);
                _firstVerts = actualVertsSize;
                // An empty dictionary means no grouping was supplied, so identity groups are
                // rebuilt. A non-empty one is kept by reference.
                if (dicEdge.Count == 0) {
                    _edgeDict = new SortedDictionary<int, List<int>>();
                    for (int i = 0; i < _mNgMesh.Edges.Count; i++) _edgeDict.Add(i, new List<int> { i });
                }
                else _edgeDict = dicEdge;

                if (dicFace.Count == 0) {
                    _faceDict = new SortedDictionary<int, int>();
                    for (int i = 0; i < _mNgMesh.Faces.Count; i++) _faceDict.Add(i, i);
                }
                else _faceDict = dicFace;
                // Rebuilds DrawMesh, both face maps and the edge polylines from the new surface
                // and groupings.
                Convert();
            }
            catch (Exception ex) {
                throw new Exception("Error while updating the AlsatiaSurfaceDrawer: " + ex.Message);
            }
        }

        /// <summary>
        ///     Draws the surface depending on selection mode.
        /// </summary>
        public void DrawOverlay(ObjectAttributes vObjAttr, DrawEventArgs e) {
            // Hidden objects draw nothing.
            if(vObjAttr.Visible == false)
                return;

            // Depth and z-bias changes are applied only while something is hovered or selected,
            // and are undone under the same condition at the end.
            bool hilite = (_mOverItems.Count != 0) || (_mSelectedItems.Count != 0);
            // Turn on depth testing & writing and set Z-bias so that the object shows up on top of itself

            var modeVal = e.Display.DepthMode;
            // The current modes are saved so they can be restored after the highlighted drawing.
            var biasVal = e.Display.ZBiasMode;

            if(hilite) {
                e.Display.PushDepthTesting(true);
                e.Display.PushDepthWriting(true);
                e.Display.DepthMode = DepthMode.Neutral;
                e.Display.ZBiasMode = ZBiasMode.TowardsCamera;
            }

            // Each edge takes one colour in priority order: hover, selection, boundary, crease,
            // then the object colour. An edge that is both hovered and selected shows as hovered.
            if(MSelectionMode == SelectionMode2.Edge2) {
                for(int i = 0; i < _basicEdges.Count; i++) {
                    PolylineCurve pCrv = _basicEdges[i];
                    if(_mOverItems.Contains(i)) {
                        e.Display.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorOver, MainPlugIn.Instance.Documents.Settings.EdgeOverSize);
                    }
                    else if(_mSelectedItems.Contains(i)) {
                        e.Display.DrawCurve(pCrv, ApplicationSettings.AppearanceSettings.SelectedObjectColor, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                    }
                    else if(_mBoundaryEdges.Contains(i)) {
                        e.Display.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorBoundary, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                    }
                    else if(CreaseEdges.Contains(i)) {
                        e.Display.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorCrease, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                    }
                    else {
                        // The default colour comes from the object attributes when a document is
                        // set, and black otherwise.
                        e.Display.DrawCurve(pCrv, _doc != null ? vObjAttr.DrawColor(_doc) : System.Drawing.Color.Black,
                            MainPlugIn.Instance.Documents.Settings.EdgeSize);
                    }
                }
            }
            else {
                // The other modes draw the plain wireframe first and then add shading or points
                // over it.
                DrawWireframe(vObjAttr, e);

                // Light mode shades the whole mesh: with the hover material if anything is
                // hovered, else with the selected material if anything is selected.
                if(MSelectionMode == SelectionMode2.Light) {
                    if (_mOverItems.Count != 0) {
                        e.Display.DrawMeshShaded(DrawMesh, _matOver);
                    }
                    else {
                        if (_mSelectedItems.Count != 0) {
                            e.Display.DrawMeshShaded(DrawMesh, _matSelected);
                        }
                    }
                }
                else if(MSelectionMode == SelectionMode2.Face2) {
                    // Selected faces are shaded first and hovered faces after, so a face that is
                    // both ends up in the hover material.
                    if(_mSelectedItems.Count != 0) {
                        e.Display.DrawMeshShaded(DrawMesh, _matSelected, _mSelectedItems.ToArray());
                    }
                    if(_mOverItems.Count != 0) {
                        e.Display.DrawMeshShaded(DrawMesh, _matOver, _mOverItems.ToArray());
                    }
                }
                else if(MSelectionMode == SelectionMode2.Maximum) {
                    // Only the first _firstVerts vertices are drawn, so vertices added by planar
                    // patches get no point.
                    for(int i = 0; i < _firstVerts; i++) {
                        if(_mOverItems.Contains(i)) {
                            e.Display.DrawPoint(_mNgMesh.Vertices[i].MPoint, 
                                PointStyle.ControlPoint, MainPlugIn.Instance.Documents.Settings.VertexSelectedSize, MainPlugIn.Instance.Documents.Settings.ColorOver);
                        }
                        else if(_mSelectedItems.Contains(i)) {
                            e.Display.DrawPoint(_mNgMesh.Vertices[i].MPoint, 
                                PointStyle.ControlPoint, MainPlugIn.Instance.Documents.Settings.VertexSelectedSize,
                                ApplicationSettings.AppearanceSettings.SelectedObjectColor);
                        }
                        else
                            e.Display.DrawPoint(_mNgMesh.Vertices[i].MPoint,
                                PointStyle.ControlPoint, MainPlugIn.Instance.Documents.Settings.VertexSize,
                                _doc != null ? vObjAttr.DrawColor(_doc) : System.Drawing.Color.Black);
                    }
                }
            }
            //Clean up
            if(hilite) {
                // These pops match the pushes made above under the same hilite test.
                e.Display.PopDepthTesting();
                e.Display.PopDepthWriting();

                e.Display.ZBiasMode = biasVal;
                e.Display.DepthMode = modeVal;
            }
        }

        /// <summary>
        /// Boundary edges are drawn first in priority, then crease edges, then the rest in the
        /// object colour; hover and selection are not shown.
        /// </summary>
        private void DrawWireframe(ObjectAttributes vObjAttr, DrawEventArgs e) {
            var color = _doc != null ? vObjAttr.DrawColor(_doc) : System.Drawing.Color.Black;

            for(int i = 0; i < _basicEdges.Count; i++) {
                PolylineCurve pCrv = _basicEdges[i];
                if(_mBoundaryEdges.Contains(i)) {
                    e.Display.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorBoundary, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                }
                else if(CreaseEdges.Contains(i)) {
                    e.Display.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorCrease, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                }
                else {
                    e.Display.DrawCurve(pCrv, color, MainPlugIn.Instance.Documents.Settings.EdgeSize);
                }
            }
        }

        /// <summary>
        /// Draws the wireframe.
        /// </summary>
        /// <param name="e">The DisplayPipeline for displaying the wireframe.</param>
        private void DrawWireframe(DisplayPipeline e) {
            // Unlike the overload above, the default colour is the active document's current layer
            // colour.
            System.Drawing.Color color = RhinoDoc.ActiveDoc.Layers.CurrentLayer.Color;
            for(int i = 0; i < _basicEdges.Count; i++) {
                PolylineCurve pCrv = _basicEdges[i];
                if(_mBoundaryEdges.Contains(i)) {
                    e.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorBoundary, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                }
                else if(CreaseEdges.Contains(i)) {
                    e.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorCrease, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                }
                else {
                    e.DrawCurve(pCrv, color, MainPlugIn.Instance.Documents.Settings.EdgeSize);
                }
            }
        }

        /// <summary>
        ///     Draws the surface in a display conduit.
        /// </summary>
        public void DrawConduit(DisplayPipeline e, int matID) {
            // The conduit material is made once and then reused, so the viewport mode on the first
            // call decides it. In a "Shaded" viewport it comes from the document material at
            // matID; otherwise it uses the current layer colour, with black replaced by light
            // grey.
            if (_matConduit == null) {
                _matConduit = e.Viewport.DisplayMode.EnglishName == "Shaded"
                    ? new DisplayMaterial(RhinoDoc.ActiveDoc.Materials[matID])
                    : new DisplayMaterial(RhinoDoc.ActiveDoc.Layers.CurrentLayer.Color == System.Drawing.Color.Black
                        ? System.Drawing.Color.LightGray
                        : RhinoDoc.ActiveDoc.Layers.CurrentLayer.Color);
            }

            DepthMode modeVal = e.DepthMode;
            ZBiasMode biasVal = e.ZBiasMode;
            // Depth testing and writing are pushed on every call and popped at the end.
            e.PushDepthTesting(true);
            e.PushDepthWriting(true);
            e.DepthMode = DepthMode.Neutral;
            e.ZBiasMode = ZBiasMode.TowardsCamera;

            if(MSelectionMode == SelectionMode2.Edge2) {
                // In edge mode the default edge colour is the current layer colour, not the
                // object's colour.
                System.Drawing.Color color = RhinoDoc.ActiveDoc.Layers.CurrentLayer.Color;
                for(int i = 0; i < _basicEdges.Count; i++) {
                    PolylineCurve pCrv = _basicEdges[i];
                    if(_mOverItems.Contains(i)) {
                        e.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorOver, MainPlugIn.Instance.Documents.Settings.EdgeOverSize);
                    }
                    else if (_mSelectedItems.Contains(i)) {
                        e.DrawCurve(pCrv, ApplicationSettings.AppearanceSettings.SelectedObjectColor, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                    }
                    else if (_mBoundaryEdges.Contains(i)) {
                        e.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorBoundary, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                    }
                    else if(CreaseEdges.Contains(i)) {
                        e.DrawCurve(pCrv, MainPlugIn.Instance.Documents.Settings.ColorCrease, MainPlugIn.Instance.Documents.Settings.EdgeSelectedSize);
                    }
                    else {
                        e.DrawCurve(pCrv, color, MainPlugIn.Instance.Documents.Settings.EdgeSize);
                    }
                }
                if (e.Viewport.DisplayMode.EnglishName != Constantes.wire_frame) {
                    // This list is built on first use and kept until a face-mode draw rebuilds it.
                    if (_conduitNonSelectedFaces == null) {
                        _conduitNonSelectedFaces = new List<int>();
                        for (int i = 0; i < DrawMesh.Faces.Count; i++) {
                            if (!_mSelectedItems.Contains(i)) {
                                _conduitNonSelectedFaces.Add(i);
                            }
                        }
                    }
                    // The whole DrawMesh is shaded under the edges; the face list built above is
                    // not used for this draw.
                    e.DrawMeshShaded(DrawMesh, _matConduit);
                }
            }
            else {
                DrawWireframe(e);

                if(MSelectionMode == SelectionMode2.Light) {
                    // In the conduit, Light mode shades the whole mesh with the selected material
                    // whether or not anything is selected.
                    e.DrawMeshShaded(DrawMesh, _matSelected);
                }
                else if(MSelectionMode == SelectionMode2.Face2) {
                    if (_mSelectedItems.Count != 0) {
                        e.DrawMeshShaded(DrawMesh, _matSelected, _mSelectedItems.ToArray());
                    }
                    if (e.Viewport.DisplayMode.EnglishName != Constantes.wire_frame) {
                        // Setting the cache to null forces a rebuild on every Face2 draw, so the
                        // list follows the current selection. For example, 6 faces with {1,4}
                        // selected give {0,2,3,5}.
                        _conduitNonSelectedFaces = null;
                        if (_conduitNonSelectedFaces == null) {
                            _conduitNonSelectedFaces = new List<int>();
                            for (int i = 0; i < DrawMesh.Faces.Count; i++) {
                                if (!_mSelectedItems.Contains(i)) {
                                    _conduitNonSelectedFaces.Add(i);
                                }
                            }
                        }
                        e.DrawMeshShaded(DrawMesh, _matConduit, _conduitNonSelectedFaces.ToArray());
                    }
                }
                else if(MSelectionMode == SelectionMode2.Maximum) {
                    // Here only selected vertices are drawn as points; other vertices get no
                    // point.
                    for(int i = 0; i < _firstVerts; i++) {
                        if(_mSelectedItems.Contains(i)) {
                            e.DrawPoint(_mNgMesh.Vertices[i].MPoint,
                                PointStyle.ControlPoint, MainPlugIn.Instance.Documents.Settings.VertexSelectedSize,
                                ApplicationSettings.AppearanceSettings.SelectedObjectColor);
                        }
                    }
                    if (e.Viewport.DisplayMode.EnglishName != Constantes.wire_frame) {
                        // The cached list is reused if present; it is rebuilt only when null,
                        // which the Face2 branch forces on each of its draws.
                        if (_conduitNonSelectedFaces == null) {
                            _conduitNonSelectedFaces = new List<int>();
                            for (int i = 0; i < DrawMesh.Faces.Count; i++) {
                                if (!_mSelectedItems.Contains(i)) {
                                    _conduitNonSelectedFaces.Add(i);
                                }
                            }
                        }
                        e.DrawMeshShaded(DrawMesh, _matConduit, _conduitNonSelectedFaces.ToArray());
                    }
                }
            }
            e.PopDepthTesting();
            e.PopDepthWriting();

            // The saved depth and z-bias modes are restored after the pops.
            e.ZBiasMode = biasVal;
            e.DepthMode = modeVal;
        }

        internal List<PolylineCurve> GetBasicEdges() {
            // Returns a new list, but the polyline objects in it are shared with the drawer.
            return new List<PolylineCurve>(_basicEdges);
        }

        internal List<PolylineCurve> GetBasicEdges(IEnumerable<int> indexList) {
            if(indexList == null) {
                throw new ArgumentNullException("indexList");
            }
            // Each index must be a valid position in _basicEdges, or the lookup throws
            // ArgumentOutOfRangeException.
            return indexList.Select(edgeIndex => _basicEdges[edgeIndex]).ToList();
        }

        internal void SelectAllFaces() {
            for(int i = 0; i < DrawMesh.Faces.Count; i++) {
                // Indices are added without checking for duplicates, so calling this twice lists
                // each face twice.
                SelectedItems.Add(i);
            }
        }

        public List<Point3d> ToPoint3dList(List<int> faceInd) {
            // Extract the given points from the draw mesh
            IEnumerable<Point3d> polyline = faceInd.Select(vertexIndex => DrawMesh.Vertices[vertexIndex]).Select(point => (Point3d) point);
            return polyline.ToList();
        }
#endregion

        #region CONDUIT
        /// <summary>
        /// Created lazily on the first DrawConduit call and kept for the drawer's lifetime.
        /// </summary>
        DisplayMaterial _matConduit;

        #endregion
    }
}
