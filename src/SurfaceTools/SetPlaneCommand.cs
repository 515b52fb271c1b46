/*
 * Lets the user pick a plane from a mesh and makes it the active viewport's construction plane.
 * The command checks the license first. It then marks the name-table state as initialized and
 * requires at least one object in the plugin's collection. The mbUsingSetPlane flag is false while
 * MeshPlanePicker runs and is set to true afterwards.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("16eba366-b3e5-47d3-9e6a-f36a2d0b2ac4")]
    public class SetPlaneCommand : Command
    {
        public SetPlaneCommand()
        {
            
        }

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {
            get { return ResourceStrings._ClaySetPlane; }
        }
        public override string LocalName
        {
            get { return UiStrings._ClaySetPlane; }
        }


        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            
            if(!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Rhino.Commands.Result.Success;
            }

            // The flag is only raised here, never lowered, so a later run leaves it true.
            if (!MainPlugIn.Instance.Documents.mbClayNameTableInfoInitialized )
            {
                MainPlugIn.Instance.Documents.mbClayNameTableInfoInitialized = true;
            }
            // At least one Alsatia object is required. An empty collection prints a message and
            // returns Failure.
            if (MainPlugIn.Instance.Documents.ClayoosCollection.Count == 0)
            {
                RhinoApp.WriteLine(UiStrings.The_document_must_contain_at_least_one_Alsatia_object);
                return Rhino.Commands.Result.Failure;
            }
            
            // Cleared for the duration of PickPlane and set back to true after it returns, whether
            // or not a plane was picked.
            MainPlugIn.Instance.Documents.mbUsingSetPlane = false;
            MeshPlanePicker picker = new MeshPlanePicker();
            
            picker.PickPlane();
 
            MainPlugIn.Instance.Documents.mbUsingSetPlane = true;

            // Plane.Unset means nothing was picked: the construction plane stays as it was and the
            // command still returns Success.
            if (picker.Plane != Plane.Unset)
            {
                doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(picker.Plane);
                doc.Views.Redraw();

            }

            return Result.Success;
        }
                 
    }
}
