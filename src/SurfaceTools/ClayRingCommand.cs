/*
 * Command that opens the ring editor for the current document, after the licence check and the
 * panel lookup.
 */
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

            Result result;
            ClayPanel DockableControl = ClayPanel.OpenForEditor<SurfaceSettingsPanel>(out result);
            // A null panel ends the command with the result set by OpenForEditor.
            if (DockableControl == null) return result;

            // The editor is built from the document alone, with no settings object passed in.
            DockableControl.Controls.Add(new SurfaceSettingsPanel(doc));
            return Result.Success;
        }
    }
}
