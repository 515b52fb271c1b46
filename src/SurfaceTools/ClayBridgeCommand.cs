/*
 * Command that opens the bridge editor for the faces selected on one or two surfaces. It checks
 * the licence, gets the editor's panel, switches the document to face mode and then reads which
 * surfaces hold a selection.
 */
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

            Result result;
            // When no panel is returned, the command ends with the result that OpenForEditor set.
            ClayPanel DockableControl = ClayPanel.OpenForEditor<SurfaceDivisionPanel2>(out result);
            if (DockableControl == null) return result;

            // Face mode first, as the face commands do, so the items read below are faces: the
            // editor bridges the faces selected on one surface or on two.
            MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Face2;
            List<AlsatiaSurfaceObject> surfaces = MainPlugIn.Instance.Documents.GetSelectedSurfaces(doc);
            // Bridging needs one or two surfaces. No surface, or three or more, prints the prompt
            // and returns Nothing without adding an editor.
            if (surfaces.Count == 0 || surfaces.Count > 2)
            {
                RhinoApp.WriteLine(UiStrings.Select_faces_to_bridge_and_press_enter);
                return Result.Nothing;
            }

            // With a single surface the second argument is null, so the editor works on the faces
            // of that one surface.
            DockableControl.Controls.Add(new SurfaceDivisionPanel2(surfaces[0], surfaces.Count > 1 ? surfaces[1] : null));
            return Result.Success;
        }
    }
}
