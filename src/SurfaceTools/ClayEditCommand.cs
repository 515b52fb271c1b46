/*
 * Toggles the plug-in's clay edit mode, using IsEditMode on the shared Documents object as the
 * switch. Turning it on builds clay objects for each mesh whose ClayType user string is Ellipsoid
 * or Box, then enables the gizmo. Turning it off is allowed only while the Clay panel hosts no
 * editor. In that case it exits edit mode, clears the edit and gumball-lock flags and disables the
 * gizmo. Both directions sit behind the licence check.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using QlmLicenseLib;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("19fe284a-aa89-4ba5-be4d-8bf538042e78")]
    public class ClayEditCommand : Command
    {
        public ClayEditCommand() { }
        public override string EnglishName { get { return ResourceStrings._ClayEdit; } }
        public override string LocalName { get { return UiStrings._ClayEdit; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            } 
                if (MainPlugIn.Instance.Documents.IsEditMode)
                {
                    ClayPanel DockableControl = ClayPanel.GetInstance();

                    // A hosted editor in the panel blocks leaving edit mode. Edit mode stays on
                    // and only a message box is shown.
                    if (DockableControl.Controls.Count == 0)
                    {
                        // ExitEditMode runs while IsEditMode is still true. The flag, the gizmo
                        // and the gumball lock are reset only after it.
                        MainPlugIn.Instance.Documents.ExitEditMode(doc);
                        MainPlugIn.Instance.Documents.IsEditMode = false;
                        GizmoController.GetInstance().SetEnabled(false);
                        MainPlugIn.Instance.Documents.LockGumball3D = false;
                        RhinoApp.WriteLine(UiStrings.Edit_Mode_OFF);
                    }
                    else
                    {
                        MessageBox.Show(UiStrings.Please_accept_or_cancel_the_current_command_, UiStrings.Alsatia);
                    }
                }

                else
                {
                    var objects = doc.Objects.GetObjectList(Rhino.DocObjects.ObjectType.Mesh);

                    // The flag is raised before the loop, so each GenerateClayObject call runs
                    // with edit mode already on.
                    MainPlugIn.Instance.Documents.IsEditMode = true;

                    foreach (var r in objects)
                    {
                       

                        // Objects with no geometry are skipped. The rest are cast to Mesh, which
                        // relies on the list having been filtered to meshes.
                        if (r.Geometry != null)
                        {
                            Mesh m = (Mesh)r.Geometry;

                            // For example, meshes tagged Box and Torus plus one untagged mesh lead
                            // to a single GenerateClayObject call, for the Box mesh.
                            if (m.GetUserString("ClayType") == "Ellipsoid" || m.GetUserString("ClayType") == "Box")

                            {

                                // Both the mesh and its document object Id are passed; the
                                // returned int is not read.
                                int CageCreation = MainPlugIn.Instance.Documents.GenerateClayObject(m, r.Id);

                            }
                        }
                    }

                    // The gizmo is enabled once after the loop, whether or not any mesh qualified.
                    GizmoController.GetInstance().SetEnabled(true);

                    RhinoApp.WriteLine(UiStrings.Edit_Mode_ON);
                }
            return Result.Success;
        }

    }
}
