/*
 * Command that opens the plane editor with default box settings, after the licence check and the
 * panel lookup.
 */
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

            Result result;
            // A null panel ends the command with the result set by OpenForEditor.
            ClayPanel DockableControl = ClayPanel.OpenForEditor<SubdivisionPanel2>(out result);
            if (DockableControl == null) return result;

            // Each run starts from a fresh BoxSettings2, so nothing carries over from an earlier
            // run.
            DockableControl.Controls.Add(new SubdivisionPanel2(doc, new BoxSettings2()));
            return Result.Success;
        }
    }
}
