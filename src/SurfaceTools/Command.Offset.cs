/*
 * Offsets the selected surface objects and adds the results to the document as new objects. It
 * first keeps Face2 or Object selection mode; any other mode is switched to Face2 and the
 * selection is cleared. With nothing selected, the gizmo is disabled while the user picks, then
 * re-enabled. PreviewCommand then produces the processed objects, and UpdateObjects refreshes the
 * plugin's data whatever the outcome.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Input;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("76455699-7702-4e5b-9da2-0ba0b5cf7128")]
    public class OffsetCommand : Rhino.Commands.Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayOffset; } }

        public override string LocalName { get { return UiStrings._ClayOffset; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            //===================================
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }

            //===================================
            if (MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Face2)
            {
                // Both Face2 and Object modes are kept as they are; only other modes force Face2
                // and drop the current selection.
                if (MainPlugIn.Instance.Documents.SelectionMode2 != SelectionMode2.Object)
                {
                    MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
                    MainPlugIn.Instance.Documents.ClearSelection();
                }
            }

            //===================================
            // Select object
            List<AlsatiaSurfaceObject> objects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            if (objects.Count == 0)
            {
                // The gizmo is turned off only during the pick, and it is re-enabled on both the
                // cancel path and the normal path.
                GizmoController.GetInstance().SetEnabled(false);
                MainPlugIn.Instance.Documents.Reselected = true;
                ObjRef[] objRefs;
                Result rc = RhinoGet.GetMultipleObjects(StringResources.GetString(4445), true, ObjectType.None, out objRefs);
                if (rc == Result.Cancel)
                {
                    GizmoController.GetInstance().SetEnabled(true);
                    MainPlugIn.Instance.Documents.Reselected = false;
                    return Result.Nothing;
                }

                GizmoController.GetInstance().SetEnabled(true);
                MainPlugIn.Instance.Documents.Reselected = false;
                // The selection is read again from the document after the pick, not taken from
                // objRefs.
                objects = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
                if (objects.Count == 0) { return Result.Nothing; }
            }            

            //===================================
            // Run the offset
            PreviewCommand oData = new PreviewCommand(objects);
            List<AlsatiaSurfaceObject> processedObjects;
            // When TryGetSurfaces returns false, nothing is added, but the command still returns
            // Success.
            bool suc = oData.TryGetSurfaces(out processedObjects);
            
            // Add object to document if result is succeed
            if (suc)
            {
                foreach (AlsatiaSurfaceObject o in processedObjects)
                {
                    // Each result is added with its own Basic value as the object attributes.
                    doc.Objects.AddRhinoObject(o, o.Basic);
                }
            }

            // Update data
            MainPlugIn.Instance.Documents.UpdateObjects();
            return Result.Success;
        }
    }
}
