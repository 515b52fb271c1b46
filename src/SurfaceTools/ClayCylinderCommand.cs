/*
 * After a licence check, opens the Clay panel and hosts a PrimitiveEditor that works from a new
 * CylinderSettings for the active document. Running the command while a PrimitiveEditor is the
 * panel's first child calls ClearParentControls(true) on it and returns without creating another.
 * If another HostPanel holds that slot, it gets ClearParentControls(false) and the new
 * PrimitiveEditor is added. An empty panel skips both cases.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Windows.Forms;
using Rhino.UI;
using QlmLicenseLib;
using System.Runtime.InteropServices;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("b133e649-f616-48cf-a08e-8fd50223172e")]
    public class ClayCylinderCommand : Command
    {
        public ClayCylinderCommand() { }
        public override string EnglishName { get { return ResourceStrings._ClayCylinder; } }
        public override string LocalName { get { return UiStrings._ClayCylinder; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            // The restriction message ends the run as Success, not Failure, and nothing further is
            // opened.
            if (!MainPlugIn.Instance.Licensing.IsAllowed()) {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }
          
            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));

            // Called after OpenPanel, so it reads the panel instance after Rhino has been asked to
            // show it; a null result ends as Failure.
            ClayPanel DockableControl = ClayPanel.GetInstance();

            if (DockableControl == null) return Result.Failure;


          
            CylinderSettings Cylinder_Parameters = new CylinderSettings();

            bool bUseUserControl = false;

            // Only the first child of the panel is checked; any further children play no part in
            // the choice.
            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    // The cast succeeds only for a PrimitiveEditor, which is the editor this
                    // command creates, so a second run reaches the early return.
                    PrimitiveEditor FromEditor = UC as PrimitiveEditor;

                    if (FromEditor != null)
                    {
                        FromEditor.ClearParentControls(true);
                        return Result.Success;
                    }

                    else
                    {
                        bUseUserControl = true;
                    }

                }
                else
                {
                    bUseUserControl = true;
                }
            }

            // Reached only when Controls[0] was a HostPanel of some other editor type, which is
            // then cleared with false.
            if (bUseUserControl)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    UC.ClearParentControls(false);
                }
            }


            // The new editor is built from the document and settings and then appended to the
            // panel's controls.
            PrimitiveEditor Cylinder_ = new PrimitiveEditor(doc, Cylinder_Parameters);

            DockableControl.Controls.Add(Cylinder_);

            return Result.Success;
        }


    }
}
