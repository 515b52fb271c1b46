using System;
using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("ce7791a3-8211-4efb-b62c-103591cdee55")]
    public class ClayPlaneCommand : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayPlane; } }
        public override string LocalName { get { return UiStrings._ClayPlane; } }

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
                if (UC is SubdivisionPanel2)
                {
                    UC.ClearParentControls(true);
                    return Result.Success;
                }
                UC.ClearParentControls(false);
            }

            DockableControl.Controls.Add(new SubdivisionPanel2(doc, new BoxSettings2()));
            return Result.Success;
        }
    }
}
