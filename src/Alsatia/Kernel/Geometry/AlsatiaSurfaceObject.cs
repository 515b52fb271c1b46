using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using SurfaceTools;

namespace Alsatia.Kernel.Geometry
{
    using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;
    using Rhino.DocObjects.Custom;

    [Serializable]
    public partial class AlsatiaSurfaceObject : CustomMeshObject
    {
        #region Declarations
        #region Public Properties

#if REPEAT
        public AlsatiaSurface PrimitiveSurface
        { get { return _mPrimitiveSurface; } }
#endif

        #endregion Public Properties

        #region Private Properties

        private double _mEdgeSelectionThreshold = 0.2;

        private int _materialIndex = -1;

        #endregion Private Properties

        #region Internal Properties

#if REPEAT
        public Mesh Basic { get { return _mesh; } }

        private Faces Faces { get { return _mPrimitiveSurface.Faces; } }

        public Edges Edges
        { get { return _mPrimitiveSurface.Edges; } }

        public List<Point3d> Vertexs
        { get { return _mPrimitiveSurface.Vertices; } }
#endif

        #endregion Internal Properties

        #region Events

        public static EventHandler SelectionChanged;

        #endregion Events

        #region Private Fields

        private bool _transformed;

        [NonSerialized]
        private SubdivisionBuilder _cachedData;

        private List<int> _facesToMoveShell;

        private CatmullClark _mCatMull;

        private Dictionary<int, List<int>> _mAlsatiaSurfaceToDrawMesh;

        private SortedDictionary<int, int> _mDrawMeshToAlsatiaSurface;

        private AlsatiaSurfaceDrawer _mDrawer;

        private List<int> _mLastUvSelection;

        private bool _mOnPick;
        private SortedDictionary<int, List<int>> _mPaToSonFaces;

        private AlsatiaSurface _mPrimitiveSurface;

        private bool _mRedoUvSel;

        private List<int> _mSelectedItems;

        private SelectionMode2 _mSelectionMode;

        private int _mSmoothingLevel;

        private SortedDictionary<int, int> _mSonToPaFaces;

        private Dictionary<uint, AlsatiaSurface> _mUndoObjects;

        private VisualizationMode2 _mVisualizationMode;

        private int? _mItemOver;

        private List<int> _mMouseOver;

        private List<int> _mNewSelection;

        private bool _mOnScale;

        private int _previousSmoothIndex;

        private CatmullClark _scaleCatmull;

        private AlsatiaSurface _scaleSurface;

        private Mesh _mesh;

        private static bool closestLookupActive;
        #endregion Private Fields

        #endregion Declarations

        #region Constructors

        public AlsatiaSurfaceObject()
        {
        }

        public AlsatiaSurfaceObject(Mesh meshToConvert, SelectionMode2 selmode, VisualizationMode2 vizmode)
            : base(meshToConvert)
        {
            _mSelectedItems = new List<int>();
            _mMouseOver = new List<int>();

            if (meshToConvert.GetUserString("mesh_type") == "alsatia")
            {
                try
                {
                    var bin = (byte[])meshToConvert.UserDictionary["surface"];
                    var format = new BinaryFormatter();
                    format.Binder = new SavedSurfaceBinder();
                    var stream = new MemoryStream(bin);
                    var surface = (Alsatia.Kernel.AlsatiaSurface)format.Deserialize(stream);
                    _mPrimitiveSurface = Alsatia.Kernel.AlsatiaSurface.RebuildFrom(surface);

                    _previousSmoothIndex = _mSmoothingLevel = (int)meshToConvert.UserDictionary["smooth_level"];
                    if (_mSmoothingLevel < 1)
                    {
                        _previousSmoothIndex = _mSmoothingLevel = 2;
                    }
                }
                catch { _mPrimitiveSurface = new AlsatiaSurface(meshToConvert); }
            }

            else if (meshToConvert.GetUserString("mesh_type") == "m5")
            {
                try
                {
                    var bin = (byte[])meshToConvert.UserDictionary["surface"];
                    var format = new BinaryFormatter();
                    format.Binder = new SavedSurfaceBinder();
                    var stream = new MemoryStream(bin);
                    _mPrimitiveSurface = (AlsatiaSurface)format.Deserialize(stream);
                    _previousSmoothIndex = _mSmoothingLevel = (int)meshToConvert.UserDictionary["smooth_level"];
                    if (_mSmoothingLevel < 1)
                    {
                        _previousSmoothIndex = _mSmoothingLevel = 2;
                    }
                }
                catch { _mPrimitiveSurface = new AlsatiaSurface(meshToConvert); }
            }
            else
            {
                _mPrimitiveSurface = new AlsatiaSurface(meshToConvert);
            }
            _mSelectionMode = selmode;
            _mVisualizationMode = vizmode;
            _mDrawer = new AlsatiaSurfaceDrawer(_mPrimitiveSurface, selmode, ref _mDrawMeshToAlsatiaSurface,
                                               ref _mAlsatiaSurfaceToDrawMesh);
            _mCatMull = new CatmullClark(ref _mPrimitiveSurface);

            if (_previousSmoothIndex > 0)
                _mCatMull.SubdivideLevels(_previousSmoothIndex);

            _mDrawer.Reinitialize(_mCatMull.GetSurface(), _mCatMull.FaceDictionary, _mCatMull.EdgeDictionary,
                                  _mPrimitiveSurface.Vertices.Count, _mPrimitiveSurface.Edges.CreaseEdges,
                                  _mPrimitiveSurface.Faces.GetBorderEdges());

            SetSonToParentFaces(_mCatMull.FaceDictionary);
            _mUndoObjects = new Dictionary<uint, AlsatiaSurface>();
        }

        public AlsatiaSurfaceObject(AlsatiaSurface primitiveSurface, SelectionMode2 selmode,
            VisualizationMode2 vizmode, int smoothLevel)
        {
            if (smoothLevel < 1) smoothLevel = 2;
            try
            {
                _mSelectedItems = new List<int>();
                _mMouseOver = new List<int>();
                if (!primitiveSurface.IsValid)
                {
                    throw new Exception("The mesh object is not valid");
                }
                _mPrimitiveSurface = primitiveSurface;
                _mSelectionMode = selmode;
                _mVisualizationMode = vizmode;
                _mDrawer = new AlsatiaSurfaceDrawer(_mPrimitiveSurface, selmode, ref _mDrawMeshToAlsatiaSurface,
                                                   ref _mAlsatiaSurfaceToDrawMesh);
                _mSmoothingLevel = smoothLevel;
                _mCatMull = new CatmullClark(ref _mPrimitiveSurface);
                if (smoothLevel > 0)
                    _mCatMull.SubdivideLevels(smoothLevel);

                _mDrawer.Reinitialize(_mCatMull.GetSurface(), _mCatMull.FaceDictionary, _mCatMull.EdgeDictionary,
                                      _mPrimitiveSurface.Vertices.Count, _mPrimitiveSurface.Edges.CreaseEdges,
                                      _mPrimitiveSurface.Faces.GetBorderEdges());

                SetSonToParentFaces(_mCatMull.FaceDictionary);
            }
            catch (Exception e)
            {
                throw new Exception("Alsatia: an error occurred while trying to create the primitive object. " +
                                    e.Message);
            }
        }

        #endregion Constructors

        #region Methods

        public void RefreshMesh()
        {
            SetMesh(Basic);
        }

        public void IncreaseSmoothLevel()
        {
            if (_mSmoothingLevel + 1 > MainPlugIn.Instance.Documents.Settings.MaxSmoothLevel) return;
            _mSmoothingLevel++;
            if (_mVisualizationMode == VisualizationMode2.Edit)
                return;
            if (_mSmoothingLevel - 1 == 0 && _transformed)
                _mCatMull.SetSurface(_mPrimitiveSurface);
            _mCatMull.SmoothOnce();
            bool update = RebuildDisplay(false, false);
        }

        public void DecreaseSmoothLevel()
        {
            if (_mSmoothingLevel == 1)
                return;
            _mSmoothingLevel--;
            if (_mVisualizationMode == VisualizationMode2.Edit)
                return;
            _mCatMull.Undo();
            bool update = RebuildDisplay(true, false);
        }

        public int GetSmoothLevel()
        {
            return _mSmoothingLevel;
        }

        public void AddCreaseEdgesFromSelection()
        {
            foreach (int edge in SelectedItems)
            {
                if (!_mPrimitiveSurface.Edges.CreaseEdges.Contains(edge))
                {
                    _mPrimitiveSurface.Edges.CreaseEdges.Add(edge);
                }
            }
            bool res = RebuildDisplay(true, true);
        }

        public void RemoveCreaseEdgesFromSelection()
        {
            foreach (int edge in SelectedItems)
            {
                if (_mPrimitiveSurface.Edges.CreaseEdges.Contains(edge))
                {
                    bool hello = _mPrimitiveSurface.Edges.CreaseEdges.Remove(edge);
                }
            }
            bool worked = RebuildDisplay(true, true);
        }

        public void AddCreaseEdges(IEnumerable<int> ids)
        {
            foreach (int edge in ids)
            {
                if (!_mPrimitiveSurface.Edges.CreaseEdges.Contains(edge))
                {
                    _mPrimitiveSurface.Edges.CreaseEdges.Add(edge);
                }
            }
            bool res = RebuildDisplay(true, true);
        }

        public void RemoveCreaseEdges(IEnumerable<int> ids)
        {
            foreach (int edge in ids)
            {
                if (_mPrimitiveSurface.Edges.CreaseEdges.Contains(edge))
                {
                    _mPrimitiveSurface.Edges.CreaseEdges.Remove(edge);
                }
            }
            RebuildDisplay(true, true);
        }

        #endregion Methods

        #region Public Properties

        public SelectionMode2 SelectionMode
        {
            private get { return _mSelectionMode; }
            set
            {
                _mItemOver = null;
                List<int> previousSel = GetSelectedItemIndices();
                var indexes = ResolveSelection(_mSelectionMode, value, previousSel, false);
                _mDrawer.MSelectionMode = value;
                _mSelectionMode = value;
                SetSelection(indexes);
            }
        }

        public VisualizationMode2 VisualizationMode
        {
            private get { return _mVisualizationMode; }
            set
            {
                if (_mVisualizationMode != value)
                {
                    bool wasSmoothed = (_mVisualizationMode == VisualizationMode2.Smoothed);
                    switch (value)
                    {
                        case VisualizationMode2.Edit:
                            _transformed = false;
                            _mVisualizationMode = value;
                            _mDrawer.Reinitialize(_mPrimitiveSurface, new SortedDictionary<int, int>(),
                                                  new SortedDictionary<int, List<int>>(),
                                                  _mPrimitiveSurface.Vertices.Count,
                                                  _mPrimitiveSurface.Edges.CreaseEdges,
                                                  _mPrimitiveSurface.Faces.GetBorderEdges());
                            _mPaToSonFaces = new SortedDictionary<int, List<int>>();
                            _mSonToPaFaces = new SortedDictionary<int, int>();
                            _mDrawMeshToAlsatiaSurface = _mDrawer.DMfaceToNgM;
                            _mAlsatiaSurfaceToDrawMesh = _mDrawer.NgMfaceToDM;
                            break;

                        default:
                            _mVisualizationMode = value;
                            if (wasSmoothed)
                            {
                                if (_mSmoothingLevel != _mCatMull.SmoothingLevel)
                                    _mCatMull.SetSmoothingLevel(_mSmoothingLevel);
                                RebuildDisplay(true, true);
                            }
                            _mDrawer.Reinitialize(_mCatMull.GetSurface(), _mCatMull.FaceDictionary, _mCatMull.EdgeDictionary,
                                                  _mPrimitiveSurface.Vertices.Count, _mPrimitiveSurface.Edges.CreaseEdges,
                                                  _mPrimitiveSurface.Faces.GetBorderEdges());
                            break;
                    }
                }
            }
        }

        #endregion Public Properties

        #region Internal Methods

        internal void ClearSelection()
        {
            int selmode = Select(false);
            SelectedItems = new List<int>();
        }

        internal void InvertSelection()
        {
            var newSelection = new List<int>();
            switch (_mSelectionMode)
            {
                case SelectionMode2.Light:
                    {
                        int select = Select(IsSelected(true) == 0);
                        break;
                    }

                case SelectionMode2.Face2:
                    {
                        for (var i = 0; i < Faces.Count; ++i)
                        {
                            if (!SelectedItems.Contains(i))
                                newSelection.Add(i);
                        }

                        SelectedItems = newSelection;
                        break;
                    }

                case SelectionMode2.Edge2:
                    {
                        for (var i = 0; i < Edges.Count; ++i)
                        {
                            if (!SelectedItems.Contains(i))
                                newSelection.Add(i);
                        }

                        SelectedItems = newSelection;
                        break;
                    }

                case SelectionMode2.Maximum:
                    {
                        for (var i = 0; i < Vertexs.Count; ++i)
                        {
                            if (!SelectedItems.Contains(i))
                                newSelection.Add(i);
                        }

                        SelectedItems = newSelection;
                        break;
                    }
            }

            if (IsSelected(true) == 0)
            {
                if (SelectedItems.Count != 0)
                {
                    int nselect = Select(true);
                }
            }

            if (SelectedItems.Count == 0)
            {
                if (IsSelected(true) != 0)
                {
                    int nselect = Select(false);
                }
            }

            if (SelectionChanged != null)
                SelectionChanged(this, null);
        }

        internal void SelectAll(bool skipSelect = false)
        {
            var newSelection = new List<int>();
            int i;
            int j;
            switch (_mSelectionMode)
            {
                case SelectionMode2.Light:
                    SelectedItems = new List<int> { 1 };
                    break;

                case SelectionMode2.Face2:
                    for (i = 0; i < Faces.Count; ++i)
                        newSelection.Add(i);

                    SelectedItems = newSelection;
                    break;

                case SelectionMode2.Edge2:
                    for (j = 0; j < Edges.Count; ++j)
                        newSelection.Add(j);

                    SelectedItems = newSelection;
                    break;

                case SelectionMode2.Maximum:
                    newSelection.AddRange(Vertexs.Select((t, k) => k));

                    SelectedItems = newSelection;
                    break;
            }

            if (!skipSelect)
            {
                try
                {
                    if (IsSelected(true) == 0)
                    {
                        Select(true);
                    }
                    else if (SelectionChanged != null)
                        SelectionChanged(this, null);
                }
                finally
                {
                    if (SelectionChanged != null)
                        SelectionChanged(this, null);
                }
            }
        }

        internal int SelectCreases(bool keepSelected = true)
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
                SelectionMode = SelectionMode2.Edge2;

            List<int> newSelection = new List<int>(SelectedItems);

            newSelection.RemoveAll(i => PrimitiveSurface.Edges.CreaseEdges.Contains(i));

            if (keepSelected == false)
            {
                if (newSelection.Count == 0)
                    return 0;
            }

            if (newSelection.Count > 0 && keepSelected == false)
            {
                var success = _mPrimitiveSurface.CollectConnectedEdges(newSelection, out newSelection);
                SelectedItems = success ? new List<int>(newSelection) : new List<int>();

                if (Document != null)
                    GizmoController.GetInstance().RefreshFromDocument(Document);
            }
            else
                SelectedItems = new List<int>(PrimitiveSurface.Edges.CreaseEdges);


            if (IsSelected(true) == 0)
            {
                if (SelectedItems.Count != 0)
                {
                    Select(true);
                }
            }

            if (SelectedItems.Count == 0)
            {
                if (IsSelected(true) != 0)
                {
                    int nselect = Select(false);
                }
            }

            return SelectedItems.Count;
        }

        internal void SelectUncreased()
        {
            SelectionMode = SelectionMode2.Edge2;
            SelectedItems = new List<int>(_mPrimitiveSurface.Edges.GetNonCreaseEdges());
            if (IsSelected(true) == 0)
            {
                if (SelectedItems.Count != 0)
                {
                    int nselect = Select(true);
                }
            }

            if (SelectedItems.Count == 0)
            {
                if (IsSelected(true) != 0)
                {
                    int nselect = Select(false);
                }
            }
        }

        internal int RemoveSelectedFaces(bool keepSelected = true)
        {
            if (_mSelectionMode != SelectionMode2.Edge2)
                SelectionMode = SelectionMode2.Edge2;
            List<int> newSelection = new List<int>(SelectedItems);

            var faceIndexes = PrimitiveSurface.Faces.GetBorderEdges();
            var removed = newSelection.RemoveAll(i => faceIndexes.Contains(i));

            if (keepSelected == false)
            {
                if (SelectedItems.Count == 0)
                    return 0;
            }

            if (newSelection.Count > 0 && keepSelected == false)
            {
                var success = _mPrimitiveSurface.CollectConnectedFaces(newSelection, out newSelection);
                SelectedItems = success
                                    ? new List<int>(newSelection)
                                    : new List<int>(faceIndexes);
                if (Document != null)
                    GizmoController.GetInstance().RefreshFromDocument(Document);
            }
            else
                SelectedItems = new List<int>(faceIndexes);

            if (IsSelected(true) == 0)
            {
                if (SelectedItems.Count != 0)
                {
                    Select(true);
                }
            }

            if ((SelectedItems.Count == 0) && (IsSelected(true) != 0))
            {
                int nselect = Select(false);
            }

            return SelectedItems.Count;
        }

        internal void GrowSelection()
        {
            switch (_mSelectionMode)
            {
                case SelectionMode2.Face2:
                    {
                        SelectedItems = _mPrimitiveSurface.GetAdjacentFaces(SelectedItems);
                        break;
                    }

                case SelectionMode2.Edge2:
                    {
                        SelectedItems = _mPrimitiveSurface.GetAdjacentEdges(SelectedItems);
                        break;
                    }

                case SelectionMode2.Maximum:
                    {
                        SelectedItems = _mPrimitiveSurface.GetNeighbourVertices(SelectedItems);
                        break;
                    }
            }

            if (SelectionChanged != null)
                SelectionChanged(this, null);
        }

        internal void ShrinkSelection()
        {
            switch (_mSelectionMode)
            {
                case SelectionMode2.Face2:
                    {
                        SelectedItems = _mPrimitiveSurface.PruneIsolatedFaces(SelectedItems);
                        break;
                    }

                case SelectionMode2.Edge2:
                    {
                        SelectedItems = _mPrimitiveSurface.RemoveBoundaryEdges(SelectedItems);
                        break;
                    }

                case SelectionMode2.Maximum:
                    {
                        SelectedItems = _mPrimitiveSurface.RemoveIsolatedEdges(SelectedItems);
                        break;
                    }
            }

            if (SelectionChanged != null)
                SelectionChanged(this, null);
        }

        internal void SetSelection(List<int> indexesSingleSelectedItemes)
        {
            try
            {
                SelectedItems = indexesSingleSelectedItemes;
                if (indexesSingleSelectedItemes.Count == 0)
                {
                    if (IsSelected(true) != 0)
                    {
                        int nselect = Select(false);
                        return;
                    }
                }
                if (indexesSingleSelectedItemes.Count != 0)
                {
                    if (IsSelected(true) == 0)
                    {
                        SelectedItems = indexesSingleSelectedItemes;
                        Select(true);
                        SelectionChanged(this, null);
                        return;
                    }
                }
                SelectionChanged(this, null);
            }
            catch (Exception e)
            {
                RhinoApp.WriteLine("Alsatia: an error occurred", e.ToString());
            }
        }
        #endregion Internal Methods

        #region Nested Types

        /// <summary>
        /// Binds the types named by a file's saved surface bytes, and only the types that a saved
        /// surface holds: this plug-in's own types, the host's Point3d and Vector3d, Guid and
        /// primitives, and the lists and dictionaries (with their entries and default comparer)
        /// of those. Any other type throws, so the bytes are not read.
        /// </summary>
        private sealed class SavedSurfaceBinder : SerializationBinder
        {
            private static readonly System.Reflection.Assembly[] Assemblies =
            {
                typeof(AlsatiaSurfaceObject).Assembly, typeof(Point3d).Assembly, typeof(object).Assembly
            };

            // Generic types are admitted only with admitted arguments.
            private static readonly Type[] Admitted =
            {
                typeof(Guid), typeof(Point3d), typeof(Vector3d), typeof(List<>), typeof(Dictionary<,>),
                typeof(KeyValuePair<,>), EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition()
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Assemblies are matched by simple name, as the formatter does by default, and
                // only among the three above; no other is loaded.
                Type type = Type.GetType(typeName + ", " + assemblyName,
                    name => Assemblies.FirstOrDefault(a => a.GetName().Name == name.Name), null, false);
                if (type == null || !IsAdmitted(type))
                {
                    throw new SerializationException("A saved surface holds no " + typeName + ", " + assemblyName);
                }
                return type;
            }

            private static bool IsAdmitted(Type type)
            {
                if (type.IsArray)
                {
                    return IsAdmitted(type.GetElementType());
                }
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    return IsAdmitted(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsAdmitted);
                }
                return type.IsPrimitive || Admitted.Contains(type) || type.Assembly == typeof(AlsatiaSurfaceObject).Assembly;
            }
        }

        #endregion Nested Types
    }
}
