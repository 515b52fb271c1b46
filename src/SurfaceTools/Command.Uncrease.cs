/*
 * Removes crease edges from the selected surface objects and commits the change through
 * CommitSmoothedCommand. The gizmo is disabled while the selection is gathered. A pick is
 * requested only in face or edge selection mode. In any other mode a message is printed, and the
 * current selection, even an empty one, still goes to RemoveCreaseEdges.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Input;
using Rhino.Display;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("830f6d41-834b-4ac1-af78-62669f8aff83")]
    public class UncreaseCommand : Rhino.Commands.Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayUncrease; } }

        public override string LocalName { get { return UiStrings._ClayUncrease; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            //===================================
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }

            //===================================
            GizmoController.GetInstance().SetEnabled(false);
            List<AlsatiaSurfaceObject> objects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            // Only Face2 and Edge2 modes lead to a prompt for edges or faces.
            if (MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Face2 || MainPlugIn.Instance.Documents.SelectionMode2 == SelectionMode2.Edge2)
            {
                if (objects.Count == 0)
                {
                    MainPlugIn.Instance.Documents.Reselected = true;
                    ObjRef[] objRefs;
                    // A cancelled pick is not handled apart from other outcomes; the selection is
                    // simply read again, and an empty result returns Nothing.
                    Result rc = RhinoGet.GetMultipleObjects(UiStrings.Select_edges_or_faces, true, ObjectType.None, out objRefs);
                    MainPlugIn.Instance.Documents.Reselected = false;

                    // Re selection
                    objects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
                    // The gizmo is re-enabled before the early return, so it is back on for every
                    // exit after the license check.
                    GizmoController.GetInstance().SetEnabled(true);
                    if (objects.Count == 0) { return Result.Nothing; }
                }
            }
            else
            {
                // This path only prints a message; the command then continues with whatever
                // objects were selected.
                RhinoApp.WriteLine(UiStrings.Selection_mode_must_be_in_face_or_edge_mode);
            }

            //===================================
            GizmoController.GetInstance().SetEnabled(true);
            // The crease edges of the objects are removed first; the smoothed results are
            // committed only after that.
            MainPlugIn.Instance.Documents.RemoveCreaseEdges(objects);
            CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
            return Result.Success;
        }
    }
}
