/*
 * Stitches matching edge loops on selected surfaces, lets the user toggle creases on the stitched
 * edges while edited copies are previewed, then stages those copies as replacements. Run collects
 * the selected surfaces, asking the user to pick if there are none. It then picks one of three
 * paths: a join of two surfaces, a stitch of two loops on one surface, or a fallback that takes
 * each surface's selected loops. Each path fills the shared selections list with document ids
 * paired to edited copies. EditCreases runs a toggle prompt that indexes the edge lists in step
 * with selections, while display handlers hide each original and draw its copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;


namespace SurfaceTools
{
    class JoinSurfaceCommand
    {
        /// <summary>
        /// Created once in the constructor and reused on every pass of the EditCreases loop, which
        /// clears its options before re-adding the toggle.
        /// </summary>
        readonly GetOption getOption;
        readonly RhinoDoc doc;
        /// <summary>
        /// Pairs each affected document object id with its edited copy, or with null for an object
        /// absorbed by a join. Reset at the start of each Run, and read by the display handlers and
        /// by StageReplacements.
        /// </summary>
        List<SurfaceSelection> selections;

        public JoinSurfaceCommand(RhinoDoc document)
        {
            doc = document;
            getOption = new GetOption();
            getOption.SetCommandPrompt(StringResources.GetString(18902));
        }

        public bool Run()
        {
            selections = new List<SurfaceSelection>();
            // With no surface objects in the active settings there is nothing to join, so the
            // command reports failure.
            if (MainPlugIn.Core.ActiveSettings.SurfaceObjects == null || MainPlugIn.Core.ActiveSettings.SurfaceObjects.Count == 0) return false;

            // Only the Object and Edge2 modes are kept as they are; any other mode is switched to
            // Edge2 and its old selection is cleared.
            if (MainPlugIn.Core.ActiveSettings.SelectionMode2 != SelectionMode2.Object && MainPlugIn.Core.ActiveSettings.SelectionMode2 != SelectionMode2.Edge2)
            {
                MainPlugIn.Core.ActiveSettings.SelectionMode2 = SelectionMode2.Edge2;
                MainPlugIn.Core.ActiveSettings.ClearSelection();
            }

            List<Alsatia.Kernel.Geometry.AlsatiaSurfaceObject> surfaceObjects = MainPlugIn.Core.ActiveSettings.GetSelectedSurfaces(doc);
            // With nothing selected the user is asked to pick. The gizmo is disabled and IsPicking
            // is set only for the pick, then both are restored. The selection is read back from
            // the active settings, so objRefs itself is not used.
            if (surfaceObjects.Count == 0)
            {
                GizmoController.GetInstance().SetEnabled(false);
                MainPlugIn.Core.ActiveSettings.IsPicking = true;
                ObjRef[] objRefs;
                Result result = RhinoGet.GetMultipleObjects(StringResources.GetString(18719), true, ObjectType.None, out objRefs);
                MainPlugIn.Core.ActiveSettings.IsPicking = false;
                GizmoController.GetInstance().SetEnabled(true);
                // Only Cancel aborts here; any other result re-reads the selection and gives up
                // only if it is still empty.
                if (result == Result.Cancel)
                {
                    return false;
                }

                surfaceObjects = MainPlugIn.Core.ActiveSettings.GetSelectedSurfaces(doc);
                if (surfaceObjects.Count == 0) return false;
            }

            List<List<int>> edgeLoops = new List<List<int>>();
            // Join path: each surface needs exactly one selected loop, and both loops need the
            // same edge count. If not, nothing is edited, edgeLoops stays empty, and Run still
            // returns true.
            if (surfaceObjects.Count == 2)
            {
                List<List<int>> loops;
                surfaceObjects[0].GetSelectionLoops(null, out loops);
                if (loops.Count == 1)
                {
                    // The first loop is copied out before the second query reassigns loops.
                    List<int> firstLoop = new List<int>(loops[0]);

                    surfaceObjects[1].GetSelectionLoops(null, out loops);
                    if (loops.Count == 1)
                    {
                        List<int> secondLoop = new List<int>(loops[0]);
                        if (firstLoop.Count == secondLoop.Count)
                        {
                            OffsetHelper offsetHelper = new OffsetHelper();

                            // The offset assumes the second surface's edges come after the first's
                            // in joined. For example, if the first surface has 40 edges, the
                            // second surface's edge 3 becomes index 43 in combined.
                            Alsatia.Kernel.Geometry.AlsatiaSurfaceObject joined = surfaceObjects[0].Duplicate(true);
                            surfaceObjects[0].ClearSelection();
                            offsetHelper.Offset = surfaceObjects[0].Edges.Count;

                            joined.ReplaceSurface(surfaceObjects[1].PrimitiveSurface, false);

                            List<int> combined = new List<int>(firstLoop);
                            // AddRange enumerates the Select at once, so the Offset set above is
                            // already in effect.
                            combined.AddRange(secondLoop.Select(offsetHelper.AddOffset));

                            selections.Add(new SurfaceSelection(surfaceObjects[0].Id, joined));
                            // The second object gets a null copy, so the preview hides it,
                            // bounding boxes skip it, and crease edits never touch it.
                            selections.Add(new SurfaceSelection(surfaceObjects[1].Id, null));
                            selections[0].SelectedIndices = new List<int>();
                            selections[1].SelectedIndices = new List<int>();

                            try
                            {
                                // Loops are re-queried on joined from the combined indices, and
                                // the first two are stitched together. Any exception shows a
                                // message on the panel and ends Run with false before EditCreases
                                // starts.
                                joined.GetSelectionLoops(combined, out loops);
                                joined.PrimitiveSurface.StitchLoops(loops[0], loops[1]);
                                joined.RefreshMesh(true);
                            }
                            catch (Exception ex)
                            {
                                RecentCommandsTracker
                                    .ShowPanel(StringResources.GetString(18830) +
                                     ex.Message.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                return false;
                            }

                            edgeLoops.Add(loops[0]);
                            // Both stitched loops are merged into one list at index 0, matching
                            // selections[0]. No list is added for selections[1]; its null surface
                            // keeps EditCreases from reading that index.
                            edgeLoops[0].AddRange(loops[1]);

                            EditCreases(edgeLoops);
                        }
                    }
                }
            }
            else
            {
                if (surfaceObjects.Count == 1)
                {
                    List<List<int>> loops;
                    surfaceObjects[0].GetSelectionLoops(null, out loops);
                    // One-surface path: exactly two selected loops of equal edge count are
                    // stitched on a copy.
                    if (loops.Count == 2)
                    {
                        if (loops[0].Count == loops[1].Count)
                        {
                            selections.Add(new SurfaceSelection(surfaceObjects[0].Id, surfaceObjects[0].Duplicate(true)));
                            selections[0].surface.PrimitiveSurface.StitchLoops(loops[0], loops[1]);
                            selections[0].surface.RefreshMesh(true);
                            selections[0].SelectedIndices = new List<int>();

                            edgeLoops.Add(loops[0]);
                            edgeLoops[0].AddRange(loops[1]);

                            EditCreases(edgeLoops);
                            // Returns here so the fallback below is not also run.
                            return true;
                        }
                    }
                }

                // In the fallback path, each surface is edited on a copy. Its crease list comes
                // from FillSelectedLoops at the same index as its selection entry.
                foreach (Alsatia.Kernel.Geometry.AlsatiaSurfaceObject surfaceObject in surfaceObjects)
                {
                    Alsatia.Kernel.Geometry.AlsatiaSurfaceObject copy = surfaceObject.Duplicate(true);
                    selections.Add(new SurfaceSelection(surfaceObject.Id, copy));
                    selections.Last().SelectedIndices = new List<int>();
                    edgeLoops.Add(copy.FillSelectedLoops());
                }

                EditCreases(edgeLoops);
            }

            return true;
        }

        /// <summary>
        /// Runs until Get returns anything other than Option. Each click of the toggle applies its
        /// new value to the crease edges of every non-null copy straight away. Once the loop ends,
        /// the selections are staged however it ended, and then the handlers are detached.
        /// </summary>
        void EditCreases(List<List<int>> edgeLists)
        {
            OptionToggle creaseToggle = new OptionToggle(false, StringResources.GetString(5027), StringResources.GetString(5020));

            bool running = true;
            GizmoController.GetInstance().SetEnabled(false);
            // These handlers are attached only for the duration of the prompt loop, so the copies
            // are shown only while it runs.
            DisplayPipeline.PreDrawObject += OnPreDrawObject;
            DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
            while (running)
            {
                // AddOptionToggle adds the option again on each pass, so old options are cleared
                // first; the returned index is not used.
                getOption.ClearCommandOptions();

                int index = getOption.AddOptionToggle(
                    StringResources.GetString(18867),
                    ref creaseToggle);


                GetResult getResult = getOption.Get();

                if (getResult == GetResult.Option)
                {
                    if (creaseToggle.CurrentValue)
                    {
                        // di keeps edgeLists in step with selections. Entries with a null surface
                        // still advance di, but their list is never read.
                        int di = 0;
                        foreach (SurfaceSelection selection in selections)
                        {
                            if (selection.surface != null)
                                selection.surface
                                    .AddCreaseEdges(edgeLists[di]);
                            di++;
                        }
                    }
                    else
                    {
                        int di = 0;
                        foreach (SurfaceSelection selection in selections)
                        {
                            if (selection.surface != null)
                                selection.surface
                                    .RemoveCreaseEdges(edgeLists[di]);
                            di++;
                        }
                    }
                }
                else
                {
                    running = false;
                }
                doc.Views.Redraw();
            }

            MainPlugIn.Core.ActiveSettings.StageReplacements(selections);

            DisplayPipeline.PreDrawObject -= OnPreDrawObject;
            DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateBoundingBox;
            DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
            GizmoController.GetInstance().SetEnabled(true);
        }

        /// <summary>
        /// Adds each non-null copy's box, so zoom extents and view bounds cover the edited
        /// geometry.
        /// </summary>
        void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            foreach (SurfaceSelection selection in selections)
            {
                if (selection.surface != null)
                    e.IncludeBoundingBox(selection.surface.BoundingBox);
            }
        }

        /// <summary>
        /// Hides the document object of each selection and draws its copy in its place. An entry
        /// with a null copy is only hidden.
        /// </summary>
        void OnPreDrawObject(object sender, DrawObjectEventArgs e)
        {
            foreach (SurfaceSelection selection in selections)
            {
                if (e.RhinoObject.Id == selection.Id)
                {
                    e.DrawObject = false;
                    if (selection.surface != null)
                    {
                        selection.surface.DrawMesh(e.Display);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Holds the edge count to add, so AddOffset can be passed to Select as a method group.
        /// </summary>
        sealed class OffsetHelper
        {
            public int Offset;

            public OffsetHelper() { }

            public int AddOffset(int index)
            {
                return index + Offset;
            }
        }
    }
}
