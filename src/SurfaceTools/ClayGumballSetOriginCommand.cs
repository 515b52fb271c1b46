/*
 * Toggles a locked pivot for the gizmo. While its plane is unlocked, the user picks a point, which
 * becomes the pivot and locks the plane. While it is locked, the lock is lifted and the gizmo is
 * refreshed from the document.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Windows.Forms;
using Rhino.UI;
using SurfaceTools;
using System.Runtime.InteropServices;
using QlmLicenseLib;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("3aa36239-df2f-4ced-9ca6-18570fb8a758")]
    public class ClayGumballSetOriginCommand : Command
    {
        public ClayGumballSetOriginCommand() { }
        public override string EnglishName { get { return ResourceStrings._ClayGumballSetOrigin; } }
        public override string LocalName { get { return UiStrings._ClayGumballSetOrigin; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            if (!GizmoController.GetInstance().LockPlane)

            {
                GetPoint getPoint = new GetPoint();
                getPoint.SetCommandPrompt(UiStrings.Pick_a_point);
          
                // Document selection is off only during the pick. It is turned back on whatever
                // Get returned, so a cancelled pick also restores it.
                MainPlugIn.Instance.Documents.SelectionEnabled = false;

                GetResult get_rc = getPoint.Get();

                // Any result other than a point, such as Esc, leaves the plane unlocked and the
                // pivot unchanged; the command still returns Success.
                if (get_rc == GetResult.Point)
                {
                    GizmoController.GetInstance().SetGizmoPivot(getPoint.Point());
                    GizmoController.GetInstance().LockPlane = true;
                }

                MainPlugIn.Instance.Documents.SelectionEnabled = true;

            }
            else

            {
                GizmoController.GetInstance().LockPlane = false ;

                // After unlocking, the gizmo state is read again from the document, so it no
                // longer uses the picked pivot.
                GizmoController.GetInstance().RefreshFromDocument(doc);

            }

            return Result.Success;
        }

    }
}
