/*
 * Projects the selected items of each selected surface object onto a plane the user draws.
 * ConstructionPlaneCommand gathers the plane while DrawPlanePrevious is off. Each object is
 * duplicated, and its selection is transformed by the plane. The results are staged as
 * replacements under the original Ids and committed through CommitSmoothedCommand.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;

using System.Windows.Forms;
using Rhino.DocObjects.Tables;
using Rhino.Input;
using Rhino.Render;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("24c660b9-45db-4f53-b87a-c8d927b8127a")]
    public class ProjectToPlaneCommand : Rhino.Commands.Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayProjectToPlane; } }

        public override string LocalName { get { return UiStrings._ClayProjectToPlane; } }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            //===================================
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }

            //===================================
            // Select object
            List<AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            // There is no interactive pick here; an empty selection prints a message and returns
            // Nothing.
            if (surfaces.Count == 0)
            {
                RhinoApp.WriteLine(UiStrings.Any_Alsatia_object_is_selected_);
                return Result.Nothing;
            }

            // DrawPlanePrevious stays off only while the plane is drawn and is set back to true on
            // both the projected and the unset path.
            MainPlugIn.Instance.Documents.DrawPlanePrevious = false;
            ConstructionPlaneCommand v = new ConstructionPlaneCommand();

            /////////////
            // Draw plane
            /////////////
            v.Run();
            // Plane.Unset means no plane was given; nothing is staged and the command still
            // returns Success.
            if (v.Plane != Plane.Unset)
            {
                //===================================
                // Get data
                List<SurfaceSelection> selections = new List<SurfaceSelection>();
                foreach (AlsatiaSurfaceObject o in surfaces)
                {
                    SurfaceSelection data = new SurfaceSelection(o.Id, o.Duplicate(true));
                    // The transform is applied to the duplicate; StageReplacements later pairs it
                    // with the original object's Id.
                    data.surface.TransformSelectionByPlane(v.Plane);
                    selections.Add(data);
                }

                //=================================================
                // Commit data
                MainPlugIn.Instance.Documents.StageReplacements(selections);

                //=================================================
                Result rc = CommitSmoothedCommand.ApplySmoothedResultsChecked(doc, mode);
            }

            MainPlugIn.Instance.Documents.DrawPlanePrevious = true;
            return Result.Success;
        }
    }
}
