/*
 * Selection half of ObjectSelectionSet: it finds which surface objects in the document are
 * selected and applies selection operations to them. Most operations call GetSelectedSurfaces,
 * which scans the document on each call and remembers the last non-empty result; ClearSelection
 * and SelectedValidObjectList rely on that memory. Changing the mode pushes it to every surface,
 * and ApplySelectionSet and the crease-selection methods change it before they act. Crease edits
 * do not touch the document: they stage edited copies through StageReplacements.
 */
using System.Collections.Generic;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.DocObjects;

namespace SurfaceTools
{
    public partial class ObjectSelectionSet
    {
        /// <summary>
        /// Written only by GetSelectedSurfaces when it finds at least one surface, so an empty scan
        /// leaves the earlier list in place.
        /// </summary>
        private List<AlsatiaSurfaceObject> _mLastValidSelection = new List<AlsatiaSurfaceObject>();

        /// <summary>
        /// The document-wide mode; setting it carries each surface's selection over to the new mode.
        /// </summary>
        public SelectionMode2 SelectionMode2
        {
            get { return _mSelectionMode; }
            set
            {
                // SurfaceObjects rescans the document, so every surface object present now gets
                // the new mode, including objects added since the last scan.
                _mSelectionMode = value;
                foreach (AlsatiaSurfaceObject surface in SurfaceObjects)
                    surface.SelectionMode = value;
            }
        }

        /// <summary>
        /// Alias of SelectionMode2 with no state of its own.
        /// </summary>
        public SelectionMode2 SelectionMode
        {
            get { return SelectionMode2; }
            set { SelectionMode2 = value; }
        }

        /// <summary>
        /// Surfaces of the document that are selected or hold selected items.
        /// </summary>
        public List<AlsatiaSurfaceObject> GetSelectedSurfaces(RhinoDoc doc)
        {
            List<AlsatiaSurfaceObject> selected = new List<AlsatiaSurfaceObject>();
            if (doc == null)
                return selected;
            foreach (RhinoObject obj in doc.Objects)
            {
                AlsatiaSurfaceObject surface = obj as AlsatiaSurfaceObject;
                // A surface counts when it is selected as a whole object or holds at least one
                // selected item; either test is enough.
                if (surface != null && (surface.IsSelected(true) > 0 || surface.SelectedCount() > 0))
                    selected.Add(surface);
            }
            if (selected.Count > 0)
                _mLastValidSelection = new List<AlsatiaSurfaceObject>(selected);
            return selected;
        }

        public List<AlsatiaSurfaceObject> GetSelected()
        {
            return GetSelectedSurfaces(_mDoc);
        }

        /// <summary>
        /// GetSelected and both of these properties rescan the document on every read, so a result
        /// that is needed several times should be kept in a local.
        /// </summary>
        public List<AlsatiaSurfaceObject> SelectedSurfaces { get { return GetSelectedSurfaces(_mDoc); } }

        public List<AlsatiaSurfaceObject> SelectedSurfaceObjs { get { return GetSelectedSurfaces(_mDoc); } }

        /// <summary>
        /// The surfaces found selected the last time any were, as the document holds them now.
        /// </summary>
        public List<AlsatiaSurfaceObject> SelectedValidObjectList
        {
            // Each remembered surface is looked up again by Id; objects that were deleted, or are
            // no longer surface objects, drop out, so the list can be empty.
            get { return _mLastValidSelection.ConvertAll(s => _mDoc.Objects.Find(s.Id) as AlsatiaSurfaceObject).FindAll(s => s != null); }
        }

        /// <summary>
        /// Rescans the whole document on each read.
        /// </summary>
        public bool HasSelection { get { return GetSelectedSurfaces(_mDoc).Count > 0; } }

        /// <summary>
        /// Each deselect reaches the gizmo controller, which reads the selection again, so the last
        /// valid selection is kept across the clear.
        /// </summary>
        public void ClearSelection()
        {
            // Restoring the saved reference undoes any replacement of the list made while the loop
            // runs; if nothing replaced it, the restore changes nothing.
            List<AlsatiaSurfaceObject> lastValid = _mLastValidSelection;
            foreach (AlsatiaSurfaceObject surface in SurfaceObjects)
                surface.ClearSelection();
            _mLastValidSelection = lastValid;
        }

        /// <summary>
        /// Selects every item of the selected surfaces, or of all surfaces when none is selected.
        /// </summary>
        public void SelectAll()
        {
            List<AlsatiaSurfaceObject> surfaces = GetSelectedSurfaces(_mDoc);
            if (surfaces.Count == 0)
                surfaces = SurfaceObjects;
            foreach (AlsatiaSurfaceObject surface in surfaces)
                surface.SelectAll();
        }

        public void InvertSelection()
        {
            // Only surfaces that already hold a selection are inverted; a surface with nothing
            // selected is skipped rather than becoming fully selected.
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(_mDoc))
                surface.InvertSelection();
        }

        public void GrowSelection()
        {
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(_mDoc))
                surface.GrowSelection();
        }

        public void ShrinkSelection()
        {
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(_mDoc))
                surface.ShrinkSelection();
        }

        public void SelectEdgeLoop()
        {
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(_mDoc))
                surface.SelectEdgeLoop();
        }

        public void SelectRingEdges()
        {
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(_mDoc))
                surface.SelectRingEdges();
        }

        public void SelectUncreased()
        {
            // The surfaces are collected under the current mode, before the switch to edge mode in
            // which the crease selection then runs.
            List<AlsatiaSurfaceObject> surfaces = GetSelectedSurfaces(_mDoc);
            SelectionMode2 = SelectionMode2.Edge2;
            foreach (AlsatiaSurfaceObject surface in surfaces)
                surface.SelectUncreased();
        }

        public void SelectCreases(bool keepSelected)
        {
            List<AlsatiaSurfaceObject> surfaces = GetSelectedSurfaces(_mDoc);
            SelectionMode2 = SelectionMode2.Edge2;
            foreach (AlsatiaSurfaceObject surface in surfaces)
                surface.SelectCreases(keepSelected);
        }

        public void ToggleUvSelection(bool dontRedo)
        {
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(_mDoc))
                surface.ToggleUvSelection(dontRedo);
        }

        public void ToggleUvSelectionAlternate(bool dontRedo)
        {
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(_mDoc))
                surface.ToggleUvSelectionAlternate(dontRedo);
        }

        /// <summary>
        /// Stages a copy of each surface with its selected edges (or the edges of its selected
        /// faces) creased, for CommitSmoothedCommand.
        /// </summary>
        public void AddCreaseEdges(List<AlsatiaSurfaceObject> surfaces)
        {
            List<SurfaceSelection> items = new List<SurfaceSelection>();
            foreach (AlsatiaSurfaceObject surface in surfaces)
            {
                // The edit runs on a duplicate, so the document object stays as it is until the
                // staged copy replaces it.
                AlsatiaSurfaceObject copy = surface.Duplicate(true);
                // Edge indices are read from the copy itself, which is then edited in place.
                copy.AddCreaseEdges(SelectedEdges(copy));
                items.Add(new SurfaceSelection(surface.Id, copy));
            }
            // StageReplacements replaces everything staged before, so adding and removing creases
            // overwrite each other's staged items.
            StageReplacements(items);
        }

        public void RemoveCreaseEdges(List<AlsatiaSurfaceObject> surfaces)
        {
            List<SurfaceSelection> items = new List<SurfaceSelection>();
            foreach (AlsatiaSurfaceObject surface in surfaces)
            {
                AlsatiaSurfaceObject copy = surface.Duplicate(true);
                copy.RemoveCreaseEdges(SelectedEdges(copy));
                items.Add(new SurfaceSelection(surface.Id, copy));
            }
            StageReplacements(items);
        }

        private List<int> SelectedEdges(AlsatiaSurfaceObject surface)
        {
            List<int> items = surface.GetSelectedItemIndices();
            // In edge mode the selected indices are already edges; in other modes ResolveSelection
            // turns them into edge indices, so one selected face yields the edges around it.
            if (SelectionMode2 == SelectionMode2.Edge2)
                return items;
            return surface.ResolveSelection(SelectionMode2, SelectionMode2.Edge2, items);
        }

        /// <summary>
        /// The selected items of each surface, under the next free set name.
        /// </summary>
        public SelectionSet GetCurrentSelection()
        {
            // Surfaces with no selection are left out of the map; a surface that is only selected
            // as a whole object still gets an entry, which may be empty.
            SelectionSet current = new SelectionSet(SetManager.GetNextSetName(), SelectionMode2);
            foreach (AlsatiaSurfaceObject surface in GetSelectedSurfaces(_mDoc))
                current.FaceIndexMap[surface.Id] = surface.GetSelectedItemIndices();
            return current;
        }

        public void ApplySelectionSet(SelectionSet set)
        {
            // The mode is set first and the selection cleared after it, so the stored indices are
            // applied on clean surfaces in the mode the set was saved in.
            SelectionMode2 = set.SelectionMode;
            ClearSelection();
            foreach (AlsatiaSurfaceObject surface in SurfaceObjects)
            {
                List<int> indices;
                // Surfaces missing from the set stay cleared; the index list is copied so that the
                // surface cannot change the stored set.
                if (set.FaceIndexMap.TryGetValue(surface.Id, out indices))
                    surface.SetSelection(new List<int>(indices));
            }
        }
    }
}
