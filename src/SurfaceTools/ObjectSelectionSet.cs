/*
 * Holds per-document state for the surface tools: the AlsatiaSurfaceObjects found in the RhinoDoc,
 * the selection and display modes, many editor flags, and two kinds of staged edit. SurfaceObjects
 * rescans the document on each read, while AddSurface and AddMergedMesh also append to the cached
 * list. Staged edits go through three steps: StageReplacements or PrepareMerge store them,
 * TryGetStagedReplacements and TryGetStagedMerge read them, and ClearStaged drops both. MergedMesh
 * goes through ReplaceObjects, which puts the result in place of the first original and deletes
 * the rest.
 */
using System;
using System.Collections.Generic;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Settings = Alsatia.Kernel.Settings;

namespace SurfaceTools
{
    /// <summary>
    /// One per document: keeps the document's surface objects, the selection mode and the edits
    /// staged for CommitSmoothedCommand and MergeSurfacesCommand.
    /// </summary>
    public partial class ObjectSelectionSet
    {
        /// <summary>
        /// Fixed at construction. When it is null, UpdateObjects leaves the list empty and IsActive
        /// is false.
        /// </summary>
        private readonly RhinoDoc _mDoc;

        /// <summary>
        /// UpdateObjects replaces this with a new list. Objects appended by AddSurface or
        /// AddMergedMesh reappear after a rescan because they are in the document too.
        /// </summary>
        private List<AlsatiaSurfaceObject> _mSurfaceObjects = new List<AlsatiaSurfaceObject>();

        // Staged replacements, written by CommitSmoothedCommand.
        private List<SurfaceSelection> _mStagedItems = new List<SurfaceSelection>();

        // Staged merge: the result replaces the first source, the other sources are deleted.
        private List<AlsatiaSurfaceObject> _mMergeSources;
        private AlsatiaSurfaceObject _mMergeResult;

        /// <summary>
        /// Starts in Light, which GetRemovableData treats as removing whole objects.
        /// </summary>
        private SelectionMode2 _mSelectionMode = SelectionMode2.Light;

        public ObjectSelectionSet(RhinoDoc doc)
        {
            _mDoc = doc;
            // Only the flags set below start true; every other bool property starts false.
            Settings = new Settings(true);
            SetManager = new SelectionSetManager();
            VisualizationMode = VisualizationMode2.Smooth;
            GumballMode = GumballMode.positionGumball;
            Enabled = true;
            SelectionEnabled = true;
            EdgeSelectionEnabled = true;
            EventsEnabled = true;
            ShowIsocurves = true;
            ShowSelection = true;
            // The list is filled at once, so surface objects the document already holds are known
            // from the start.
            UpdateObjects();
        }

        public Settings Settings { get; private set; }

        public SelectionSetManager SetManager { get; set; }

        public VisualizationMode2 VisualizationMode { get; set; }

        public VisualizationMode2 DisplayMode
        {
            get { return VisualizationMode; }
            set { VisualizationMode = value; }
        }

        public GumballMode GumballMode { get; set; }

        /// <summary>
        /// Disabled is an alias of gumballModeNone, so this is false only in the none mode.
        /// </summary>
        public bool GumballAvailable { get { return GumballMode != GumballMode.Disabled; } }

        public RhinoDoc GetActiveDocument()
        {
            return _mDoc;
        }

        /// <summary>
        /// Starts at 0. AddSurface takes its smooth level as an argument instead of reading this.
        /// </summary>
        public int SmoothLevel { get; set; }

        public bool IsActive { get { return _mDoc != null; } }

        /// <summary>
        /// True while the ClayPanel instance exists, whatever document this set belongs to.
        /// </summary>
        public bool isShownControlPanel { get { return ClayPanel.GetInstance() != null; } }

        public bool Enabled { get; set; }
        public bool IsEditing { get; set; }
        public bool IsEditMode { get; set; }
        public bool IsEditModeOn { get { return IsEditMode; } }
        public bool IsEditingMesh { get; private set; }
        public bool IsPicking { get; set; }
        public bool PickingObjects { get; set; }
        public bool IsGetObjectMode { get; set; }
        public bool IsNotPick { get; set; }
        public bool IsSelecting { get; set; }
        public bool IsSelectingEdges { get; set; }
        public bool Reselected { get; set; }
        public bool SelectionEnabled { get; set; }
        public bool IgnoreMouseMoveEvent { get; set; }
        public bool DrawPlanePrevious { get; set; }
        public bool NeedPreview { get; set; }
        public bool NeedsRefresh { get; set; }
        public bool UndoRedoActive { get; set; }
        public bool LockGumball3D { get; set; }
        public bool IsDeleteNode { get; set; }
        public bool IsDirty { get; set; }
        public bool HasChanged { get; set; }
        public bool HasChanges { get; set; }
        public bool Modified { get; set; }
        public bool ModifyGeometry { get; set; }
        public bool NeedsUpdate { get; set; }
        public bool EdgeSelectionEnabled { get; set; }
        public bool EventsEnabled { get; set; }
        public bool ShowIsocurves { get; set; }
        public bool ShowSelection { get; set; }

        /// <summary>
        /// Public fields, unlike the properties above; both start false.
        /// </summary>
        public bool mbUsingSetPlane;
        public bool mbClayNameTableInfoInitialized;

        /// <summary>
        /// The document's surface objects, read again from the document on each call.
        /// </summary>
        public List<AlsatiaSurfaceObject> SurfaceObjects
        {
            get
            {
                // Every read allocates a new list and walks all document objects, so a loop should
                // keep one result rather than read this again.
                UpdateObjects();
                return _mSurfaceObjects;
            }
        }

        public List<AlsatiaSurfaceObject> Surfaces { get { return SurfaceObjects; } }

        public List<AlsatiaSurfaceObject> AllAlsatiaObject { get { return SurfaceObjects; } }

        public List<AlsatiaSurfaceObject> ClayoosCollection { get { return SurfaceObjects; } }

        public List<AlsatiaSurfaceObject> Objects { get { return SurfaceObjects; } }

        /// <summary>
        /// A new list each time, so a list handed out earlier is not changed under its reader.
        /// </summary>
        public void UpdateObjects()
        {
            _mSurfaceObjects = new List<AlsatiaSurfaceObject>();
            if (_mDoc == null)
                return;
            foreach (RhinoObject obj in _mDoc.Objects)
            {
                AlsatiaSurfaceObject surface = obj as AlsatiaSurfaceObject;
                if (surface != null)
                    _mSurfaceObjects.Add(surface);
            }
        }

        public AlsatiaSurfaceObject AddSurface(AlsatiaSurface surface, int smoothLevel)
        {
            // The new object takes this set's current selection and display modes.
            AlsatiaSurfaceObject obj = new AlsatiaSurfaceObject(surface, SelectionMode2, VisualizationMode, smoothLevel);
            // The object is added to the document first and then to the cached list, so it appears
            // in both before the next rescan.
            _mDoc.Objects.AddRhinoObject(obj, obj.Basic);
            _mSurfaceObjects.Add(obj);
            return obj;
        }

        /// <summary>
        /// The replacement takes the first original's place; the other originals are deleted.
        /// </summary>
        public void ReplaceObjects(List<AlsatiaSurfaceObject> originals, AlsatiaSurfaceObject replacement)
        {
            // The mesh is refreshed before the swap, so the object enters the document already
            // refreshed.
            replacement.RefreshMesh();
            // If Replace fails the method returns before deleting anything, so all originals stay.
            // The list needs at least one entry.
            if (!_mDoc.Objects.Replace(new ObjRef(originals[0].Id), replacement))
                return;
            for (int i = 1; i < originals.Count; ++i)
                _mDoc.Objects.Delete(originals[i].Id, true);
        }

        /// <summary>
        /// Stages a merge for MergeSurfacesCommand: the result replaces the first source.
        /// </summary>
        public void PrepareMerge(List<AlsatiaSurfaceObject> sources, AlsatiaSurfaceObject result)
        {
            // The sources are copied, so later changes to the caller's list do not change the
            // staged merge; the result is stored as given.
            _mMergeSources = new List<AlsatiaSurfaceObject>(sources);
            _mMergeResult = result;
        }

        /// <summary>
        /// Stages replacements for CommitSmoothedCommand, keyed by the Id of the object each
        /// replaces.
        /// </summary>
        public void StageReplacements(List<SurfaceSelection> items)
        {
            // The list is copied, and anything staged before is replaced rather than added to.
            _mStagedItems = new List<SurfaceSelection>(items);
        }

        public bool TryGetStagedReplacements(out List<SurfaceSelection> items)
        {
            // A copy is handed out, so reading neither consumes nor exposes the staged list; the
            // items stay staged until ClearStaged.
            items = new List<SurfaceSelection>(_mStagedItems);
            return items.Count > 0;
        }

        public bool TryGetStagedMerge(out AlsatiaSurfaceObject result, out List<AlsatiaSurfaceObject> sources)
        {
            result = _mMergeResult;
            sources = _mMergeSources;
            // True only when merge sources exist; the result may still be null if PrepareMerge was
            // given null.
            return sources != null && sources.Count > 0;
        }

        public void ClearStaged()
        {
            // Resets both kinds of staged edit at once.
            _mStagedItems = new List<SurfaceSelection>();
            _mMergeSources = null;
            _mMergeResult = null;
        }

        /// <summary>
        /// Joins the surfaces into one object that takes the place of the first.
        /// </summary>
        public void MergedMesh(List<AlsatiaSurfaceObject> surfaces)
        {
            // Starts from a clone of the first surface, so Combine adds into the clone and not
            // into the first object's own surface. At least one surface is required.
            AlsatiaSurface merged = surfaces[0].CloneSurface();
            for (int i = 1; i < surfaces.Count; ++i)
                merged.Combine(surfaces[i].PrimitiveSurface);

            // The result uses the first surface's smooth level and this set's current modes.
            AlsatiaSurfaceObject result = new AlsatiaSurfaceObject(merged, SelectionMode2, VisualizationMode, surfaces[0].GetSmoothLevel());
            ReplaceObjects(surfaces, result);
        }

        /// <summary>
        /// Each entry pairs a selected surface with an edited copy that lacks the selected items,
        /// or with null when nothing of it would be left.
        /// </summary>
        public void GetRemovableData(RhinoDoc doc, out List<SurfaceSelection> selections)
        {
            selections = new List<SurfaceSelection>();
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(doc))
            {
                // In Light mode a selected surface is removed whole, so its entry carries a null
                // object.
                if (SelectionMode2 == SelectionMode2.Light)
                {
                    selections.Add(new SurfaceSelection(surface.Id, null));
                    continue;
                }
                AlsatiaSurfaceObject copy = surface.Duplicate(true);
                // RemoveSelectedItems returns true when the copy would be left empty; in that case
                // null is stored instead of the copy.
                bool empty = copy.RemoveSelectedItems();
                selections.Add(new SurfaceSelection(surface.Id, empty ? null : copy));
            }
        }

        public List<AlsatiaSurfaceObject> ExtractSelectedFaces(List<AlsatiaSurfaceObject> surfaces)
        {
            List<AlsatiaSurfaceObject> extracted = new List<AlsatiaSurfaceObject>();
            foreach (AlsatiaSurfaceObject surface in surfaces)
            {
                // Surfaces whose ExtractSurface gives null are skipped, so the result can be
                // shorter than the input. The new objects are not added to the document here.
                AlsatiaSurface part = surface.ExtractSurface();
                if (part != null)
                    extracted.Add(new AlsatiaSurfaceObject(part, SelectionMode2, VisualizationMode, surface.GetSmoothLevel()));
            }
            return extracted;
        }

        /// <summary>
        /// Turns the mesh object with the given Id into a surface object in place.
        /// </summary>
        public AlsatiaSurfaceObject AddMergedMesh(Mesh mesh, Guid id)
        {
            AlsatiaSurfaceObject obj = new AlsatiaSurfaceObject(mesh, SelectionMode2, VisualizationMode);
            // If the mesh object cannot be replaced, null is returned and the cached list is
            // unchanged.
            if (!_mDoc.Objects.Replace(new ObjRef(id), obj))
                return null;
            _mSurfaceObjects.Add(obj);
            return obj;
        }

        public int GenerateClayObject(Mesh mesh, Guid id)
        {
            // Returns 1 when the object was created and 0 when the replace failed.
            return AddMergedMesh(mesh, id) != null ? 1 : 0;
        }

        public void StartMeshEdit(Mesh mesh, Guid id)
        {
            // The flag is true only when the replace succeeded.
            IsEditingMesh = AddMergedMesh(mesh, id) != null;
        }

        public void ExitEditMode(RhinoDoc doc)
        {
            // The selection is cleared before the data is saved, and the editing flag is dropped
            // last.
            ClearSelection();
            SaveToGeometry();
            IsEditingMesh = false;
        }

        /// <summary>
        /// Writes each surface's data onto its own mesh, so the saved model can rebuild it.
        /// </summary>
        public void SaveToGeometry()
        {
            foreach (AlsatiaSurfaceObject surface in SurfaceObjects)
                surface.SaveUserData();
        }

        public void ToggleClayDisplayMode()
        {
            // Box turns into Smooth, and any other mode turns into Box; all surfaces then get the
            // new mode.
            VisualizationMode = VisualizationMode == VisualizationMode2.Box ? VisualizationMode2.Smooth : VisualizationMode2.Box;
            foreach (AlsatiaSurfaceObject surface in SurfaceObjects)
                surface.VisualizationMode = VisualizationMode;
        }
    }
}
