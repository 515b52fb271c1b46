using System;
using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("b9ce9a5d-5e89-4565-a550-d074a18707db")]
    public class ClaySphereCommand : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClaySphere; } }
        public override string LocalName { get { return UiStrings._ClaySphere; } }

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
                if (UC is SphereEditorPanel)
                {
                    UC.ClearParentControls(true);
                    return Result.Success;
                }
                UC.ClearParentControls(false);
            }

            DockableControl.Controls.Add(new SphereEditorPanel(doc, new SphereSettings()));
            return Result.Success;
        }
    }
}
