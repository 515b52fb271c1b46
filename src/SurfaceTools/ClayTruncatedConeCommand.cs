/*
 * After a licence check, opens the Clay panel and adds a CylinderEditor set up from a new
 * TruncatedConeSettings. If a CylinderEditor already fills the panel's first slot, it gets
 * ClearParentControls(true) and no new editor is made. Another HostPanel there gets
 * ClearParentControls(false) first. An empty panel receives the editor directly.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using System;
using QlmLicenseLib;
using Rhino.UI;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("fe5cf124-adc0-4b4b-8c40-f6eecaf66c3f")]
    public class ClayTruncatedConeCommand : Command
    {
        public ClayTruncatedConeCommand() { }

        public override string EnglishName { get { return ResourceStrings._ClayTruncatedCone; } }
        public override string LocalName { get { return UiStrings._ClayTruncatedCone; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            // The restriction is shown and the run reports Success, so the panel is not opened for
            // an unlicensed user.
            if (!MainPlugIn.Instance.Licensing.IsAllowed()) {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }
           
            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));

            ClayPanel DockableControl = ClayPanel.GetInstance();

            // The panel comes from the static instance recorded by the ClayPanel constructor;
            // without one, the command returns Failure.
            if (DockableControl == null) return Result.Failure;




            TruncatedConeSettings TruncatedParam = new TruncatedConeSettings();

            bool bUseUserControl = false;

            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    // The test is on CylinderEditor, so a repeat of this command hits the early
                    // return. A different editor, such as a PrimitiveEditor, is cleared with false
                    // and replaced by a new one added after it.
                    CylinderEditor FromEditor = UC as CylinderEditor;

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

            if (bUseUserControl)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    UC.ClearParentControls(false);
                }
            }


            
            // Built from the document and the TruncatedConeSettings created before the checks,
            // then added to the panel.
            CylinderEditor TruncatedCone_ = new CylinderEditor(doc, TruncatedParam);

            DockableControl.Controls.Add(TruncatedCone_);

            return Result.Success;
        }

    }
}
