/*
 * Starts an interactive inset on the selected faces of the selected surface objects. If nothing is
 * selected, it first switches to face selection mode and asks the user to pick faces. Each object
 * is wrapped in a SurfaceSelection that holds its Id, a duplicate and the selected indices. The
 * selections are staged as replacements and committed through CommitSmoothedCommand. The gizmo is
 * then set to Inset mode on a plane built from the averaged selection centers and vectors.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("4d8ca085-2a26-409d-82cb-ddafbfd10ff4")]
    public class InsetCommand : Rhino.Commands.Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayInset; } }

        public override string LocalName { get { return UiStrings._ClayInset; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            //===================================
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                // A restricted license ends the command with Success rather than Failure, so only
                // the restriction message is shown.
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }

            //===================================
            if (MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Face2)
                MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;

            //===================================
            List<AlsatiaSurfaceObject> objects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            if (objects.Count == 0)
            {
                // Reselected is raised only around the interactive pick and lowered on both exits;
                // the selection is then read again from the document, not taken from objRefs.
                MainPlugIn.Instance.Documents.Reselected = true;
                ObjRef[] objRefs;
                Result rc = RhinoGet.GetMultipleObjects(UiStrings.Select_faces, true, ObjectType.None, out objRefs);
                if (rc == Result.Cancel)
                {
                    MainPlugIn.Instance.Documents.Reselected = false;
                    return Result.Nothing;
                }

                MainPlugIn.Instance.Documents.Reselected = false;
                objects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
                if (objects.Count == 0) { return Result.Nothing; }
            }

            //===================================
            Vector3d averageVector = new Vector3d();
            Point3d averagePoint = new Point3d();

            List<SurfaceSelection> selections = new List<SurfaceSelection>();
            foreach (AlsatiaSurfaceObject o in objects)
            {
                // Face selection is applied to the duplicate, and its center and vector are read
                // after that.
                SurfaceSelection data = new SurfaceSelection(o.Id, o.Duplicate(true));
                data.surface.ApplyFaceSelection();
                // Centers and vectors are summed here and divided by the object count after the
                // commit; for example, centers (0,0,0) and (2,0,0) give a plane origin of (1,0,0).
                averagePoint += data.surface.GetSelectionCenter();
                averageVector += data.surface.GetSelectionVector();

                // The List constructor copies SelectedItems, so later changes to the surface's
                // selection leave the recorded indices as they are.
                data.SelectedIndices = new List<int>(data.surface.SelectedItems);
                selections.Add(data);
            }

            // Update data
            MainPlugIn.Instance.Documents.StageReplacements(selections);

            //===================================
            CommitSmoothedCommand.ApplySmoothedResults(doc, mode);

            //===================================
            averageVector /= objects.Count;
            averagePoint /= objects.Count;
            // The averaged vector serves as the plane normal at the averaged point.
            Plane plane = new Plane(averagePoint, averageVector);
            GizmoController.GetInstance().SetMode(GumballMode.Inset);
            GizmoController.GetInstance().SetGizmoPlane(plane);
            return Result.Success;
        }
    }
}
