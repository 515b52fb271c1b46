using System;
using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("b65e6e85-d961-40e6-96e7-4ba3eaf0f1c8")]
    public class ClayRingCommand : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayRing; } }
        public override string LocalName { get { return UiStrings._ClayRing; } }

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
                if (UC is SurfaceSettingsPanel)
                {
                    UC.ClearParentControls(true);
                    return Result.Success;
                }
                UC.ClearParentControls(false);
            }

            DockableControl.Controls.Add(new SurfaceSettingsPanel(doc));
            return Result.Success;
        }
    }
}
