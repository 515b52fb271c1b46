/*
 * Merges boundary edges of a surface object, using the edge selection the user makes. The command
 * switches the document into edge selection, asks for edges when none are selected, then lets a
 * `BoundaryPointPicker` confirm the pick. It then passes the first selected surface and the
 * confirmed object to `PrepareMerge` before calling `MergeSurfacesCommand.MergeSurfaces`. Every
 * exit path turns the gizmo back on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("b04d6338-850c-4557-8586-18ef9af9c3d6")]
    public class ClaySplitSidesCommand : Rhino.Commands.Command
    {
        #region Properties
        public override string EnglishName { get { return ResourceStrings._ClaySplitSides; } }
        public override string LocalName { get { return UiStrings._ClaySplitSides; } }
        #endregion

        #region Methods
        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The selection is cleared only when the mode actually changes, so an edge selection
            // made beforehand survives into this run.
            if (MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Edge2)
            {
                MainPlugIn.Instance.Documents.ClearSelection();
                MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Edge2;
            }

            // The gizmo stays off while edges are picked and confirmed. Every return, a cancelled
            // prompt included, turns it back on.
            GizmoController.GetInstance().SetEnabled(false);

            List<AlsatiaSurfaceObject> selectedSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

            // With nothing preselected, the user picks edges interactively and presses Enter; the
            // typed string itself is discarded.
            if (selectedSurfaces.Count == 0)
            {
                string ignoredInput = string.Empty;
                // The flag is raised only while the prompt is open, so edge picking is active just
                // during this wait.
                MainPlugIn.Instance.Documents.IsSelectingEdges = true;
                Rhino.Commands.Result result = RhinoGet.GetString(UiStrings.Select_edges_and_press_Enter,
                    true, ref ignoredInput);
                MainPlugIn.Instance.Documents.IsSelectingEdges = false;

                // A non-cancel result still leads to a re-read of the selection, because the picks
                // made during the prompt are what count.
                if (result == Result.Cancel)
                {
                    GizmoController.GetInstance().SetEnabled(true);
                    return Result.Cancel;
                }

                selectedSurfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);

                // Pressing Enter without picking any edges ends the command with `Nothing` rather
                // than `Failure`.
                if(selectedSurfaces.Count == 0)
                {
                    GizmoController.GetInstance().SetEnabled(true);
                    return Result.Nothing;
                }
            }

            // Only the first selected surface is used; any further selected surfaces are ignored.
            BoundaryPointPicker picker = new BoundaryPointPicker(selectedSurfaces[0]);
            AlsatiaSurfaceObject confirmed;
            // A result of 1 means confirmed, 0 means start over, and any other value fails the
            // command.
            int confirmResult = picker.ConfirmSelection(out confirmed);

            if (confirmResult != 1)
            {
                if (confirmResult == 0)
                {
                    MainPlugIn.Instance.Documents.ClearSelection();
                    GizmoController.GetInstance().SetEnabled(true);
                    // Starting over clears the selection and reruns the whole command recursively,
                    // so repeated 0 results keep nesting calls until another result comes back.
                    return RunCommand(doc, mode);
                }

                GizmoController.GetInstance().SetEnabled(true);
                return Result.Failure;
            }

            // The merge works on a one-element list holding the picked surface, together with the
            // object returned by the confirmation.
            MainPlugIn.Instance.Documents.PrepareMerge(new List<AlsatiaSurfaceObject> { selectedSurfaces[0] }, confirmed);
            MergeSurfacesCommand.MergeSurfaces(doc, mode);

            GizmoController.GetInstance().SetEnabled(true);
            return Result.Success;
        }
        #endregion
    }
}
