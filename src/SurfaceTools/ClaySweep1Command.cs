/*
 * Command that builds a one-rail sweep from picked curves. It checks the licence, gets the
 * editor's panel, asks for curves, builds a CurveGrid from them and gives that grid to a new
 * editor.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("ae456530-81f0-4126-b5e9-677b71ad9294")]
    public class ClaySweep1Command : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClaySweep1; } }
        public override string LocalName { get { return UiStrings._ClaySweep1; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            Result result;
            ClayPanel DockableControl = ClayPanel.OpenForEditor<SurfaceEditorPanel>(out result);
            if (DockableControl == null) return result;

            ObjRef[] curveRef;
            RhinoGet.GetMultipleObjects(UiStrings.Select_the_rail_and_profiles, false, ObjectType.Curve, out curveRef);
            // When no array comes back from the pick, the command fails before any grid is built.
            if (curveRef == null)
                return Result.Failure;

            // Selection order decides roles: the first curve is the rail, every later curve a
            // profile.
            CurveGrid grid = new CurveGrid(curveRef[0].Curve());
            // The loop starts at 1 because curve 0 was already passed to the grid's constructor as
            // the rail.
            for (int i = 1; i < curveRef.Length; i++)
            {
                grid.Curves.Add(curveRef[i].Curve());
            }

            // The editor gets only the grid, not the document, so everything it needs about the
            // curves comes from the grid.
            DockableControl.Controls.Add(new SurfaceEditorPanel(grid));
            return Result.Success;
        }
    }
}
