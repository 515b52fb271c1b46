using System;
using System.Collections.Generic;
using Alsatia.Kernel.Geometry;
using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("33836612-773b-47b1-83ad-93376da0baa6")]
    public class ClayBridgeCommand : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayBridge; } }
        public override string LocalName { get { return UiStrings._ClayBridge; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));
            ClayPanel DockableControl = ClayPanel.GetInstance();
            if (DockableControl == null) return Result.Failure;

            // As in the other Clay commands, a second run commits the hosted editor and any other
            // editor is cleared first.
            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];
                if (UC is SurfaceDivisionPanel2)
                {
                    UC.ClearParentControls(true);
                    return Result.Success;
                }
                UC.ClearParentControls(false);
            }

            // Face mode first, as the face commands do, so the items read below are faces: the
            // editor bridges the faces selected on one surface or on two.
            MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
            List<AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            if (surfaces.Count == 0 || surfaces.Count > 2)
            {
                RhinoApp.WriteLine(UiStrings.Select_faces_to_bridge_and_press_enter);
                return Result.Nothing;
            }

            DockableControl.Controls.Add(new SurfaceDivisionPanel2(surfaces[0], surfaces.Count > 1 ? surfaces[1] : null));
            return Result.Success;
        }
    }
}
