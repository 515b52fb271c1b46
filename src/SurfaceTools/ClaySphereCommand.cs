/*
 * Command that opens the sphere editor with default sphere settings, after the licence check and
 * the panel lookup.
 */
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

            Result result;
            ClayPanel DockableControl = ClayPanel.OpenForEditor<SphereEditorPanel>(out result);
            // A null panel ends the command with the result set by OpenForEditor.
            if (DockableControl == null) return result;

            // A new SphereSettings is made on each run, so values from an earlier editor are not
            // reused.
            DockableControl.Controls.Add(new SphereEditorPanel(doc, new SphereSettings()));
            return Result.Success;
        }
    }
}
