/*
 * After the licence check, runs the cone tool: it opens the Clay panel and adds a CylinderPanel
 * fed a new CylinderSettings2. If a CylinderPanel is already the panel's first child, that editor
 * gets ClearParentControls(true) and the run stops, so a repeat run acts on the open editor
 * instead of adding another. A different hosted editor is called with false, and then the new
 * CylinderPanel is added.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Windows.Forms;
using QlmLicenseLib;
using System.Runtime.InteropServices;
using Rhino.UI;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("1a61ce10-1ee6-4e6c-b21d-69e6e7ec256e")]
    public class ClayConeCommand : Command
    {
        public ClayConeCommand() { }
        public override string EnglishName { get { return ResourceStrings._ClayCone; } }
        public override string LocalName { get { return UiStrings._ClayCone; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            // A refused licence shows the restriction and returns Success without touching the
            // panel.
            if (!MainPlugIn.Instance.Licensing.IsAllowed()) {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }
           
            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));

            ClayPanel DockableControl = ClayPanel.GetInstance();

            // GetInstance holds only the last ClayPanel constructed, so null here means no panel
            // exists yet and the command fails.
            if (DockableControl == null) return Result.Failure;



            // The settings are created before the panel checks, so they exist even on the path
            // that returns early; only the final step uses them.
            CylinderSettings2 Cone_Parameters = new CylinderSettings2();

            bool bUseUserControl = false;
            

            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    // The type test tells a repeat run apart from a switch of tools. For example,
                    // running this while a PrimitiveEditor is shown takes the else branch, calls
                    // ClearParentControls(false) on it and then adds a CylinderPanel.
                    CylinderPanel FromEditor = UC as CylinderPanel;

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
                // The first child is read again because the earlier variable belongs to the block
                // above.
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    UC.ClearParentControls(false);
                }
            }

            CylinderPanel Cone_ = new CylinderPanel(doc, Cone_Parameters);

            DockableControl.Controls.Add(Cone_);

            return Result.Success;

        }


    }
}
