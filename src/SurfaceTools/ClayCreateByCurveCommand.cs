using System;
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

            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));
            ClayPanel DockableControl = ClayPanel.GetInstance();
            if (DockableControl == null) return Result.Failure;

            // As in the other Clay commands, a second run commits the hosted editor and any other
            // editor is cleared first.
            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];
                if (UC is SlashSurfaceControl)
                {
                    UC.ClearParentControls(true);
                    return Result.Success;
                }
                UC.ClearParentControls(false);
            }

            ObjRef[] curveRef;
            RhinoGet.GetMultipleObjects(UiStrings.Select_two_curves, false, ObjectType.Curve, out curveRef);
            if (curveRef == null || curveRef.Length < 2)
            {
                RhinoApp.WriteLine(UiStrings.You_must_select_at_least_2_curves);
                return Result.Failure;
            }

            // The editor hides the two picked curves while it is open and shows them again when
            // it closes; its arcs rise along the construction plane's normal.
            ClayExtrudeSettings settings = new ClayExtrudeSettings(doc.Views.ActiveView.ActiveViewport.ConstructionPlane(), curveRef[0].Curve(), curveRef[1].Curve());
            settings.Id1 = curveRef[0].ObjectId;
            settings.Id2 = curveRef[1].ObjectId;

            DockableControl.Controls.Add(new SlashSurfaceControl(doc, settings));
            return Result.Success;
        }
    }
}
