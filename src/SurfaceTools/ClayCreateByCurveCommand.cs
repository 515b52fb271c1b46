/*
 * Command that builds a surface between two picked curves. After the licence check and the panel
 * lookup, it asks for curves, packs the first two with the active construction plane into settings
 * and hands those to a new editor.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("261bb33b-045c-445b-be06-96d73cbf22fb")]
    public class ClayCreateByCurveCommand : Command
    {
        public override string EnglishName { get { return ResourceStrings._ClayCreateByCurve; } }
        public override string LocalName { get { return UiStrings._ClayCreateByCurve; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }

            Result result;
            ClayPanel DockableControl = ClayPanel.OpenForEditor<SlashSurfaceControl>(out result);
            if (DockableControl == null) return result;

            ObjRef[] curveRef;
            // False means an empty pick is not accepted; the returned result is not read, only the
            // array is.
            RhinoGet.GetMultipleObjects(UiStrings.Select_two_curves, false, ObjectType.Curve, out curveRef);
            // A cancelled or short pick fails the command. Only the first two curves are used
            // below, so any further curves are ignored.
            if (curveRef == null || curveRef.Length < 2)
            {
                RhinoApp.WriteLine(UiStrings.You_must_select_at_least_2_curves);
                return Result.Failure;
            }

            // The editor hides the two picked curves while it is open and shows them again when
            // it closes; its arcs rise along the construction plane's normal.
            ClayExtrudeSettings settings = new ClayExtrudeSettings(doc.Views.ActiveView.ActiveViewport.ConstructionPlane(), curveRef[0].Curve(), curveRef[1].Curve());
            // Curve() gives geometry that carries no document identity, so the object Ids are
            // stored separately for the editor.
            settings.Id1 = curveRef[0].ObjectId;
            settings.Id2 = curveRef[1].ObjectId;

            DockableControl.Controls.Add(new SlashSurfaceControl(doc, settings));
            return Result.Success;
        }
    }
}
