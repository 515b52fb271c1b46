/*
 * After a licence check, opens the Clay panel and hosts a torus editor: a SubdivisionPanel built
 * from a new GridSettings for the active document. A SubdivisionPanel already in the first slot
 * gets ClearParentControls(true) and the run stops there. Any other HostPanel in that slot gets
 * ClearParentControls(false), and then the torus editor is added.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Rhino.UI;
using QlmLicenseLib;

namespace SurfaceTools
{
	[System.Runtime.InteropServices.Guid("df4085c9-ca21-4760-bb2e-4f97c2497970")]
	public class ClayTorusCommand : Command
	{
		public ClayTorusCommand() { }

        public override string EnglishName { get { return ResourceStrings._ClayTorus; } }
        public override string LocalName { get { return UiStrings._ClayTorus; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            // With no licence, the restriction is shown and the run ends as Success.
            if (!MainPlugIn.Instance.Licensing.IsAllowed()) {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }
           
            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));

            ClayPanel DockableControl = ClayPanel.GetInstance();

            // No constructed ClayPanel means there is nowhere to host the editor, so the command
            // fails.
            if (DockableControl == null) return Result.Failure;



            GridSettings TorusParam = new GridSettings();

            bool bUseUserControl = false;

            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    // Only a SubdivisionPanel is treated as this tool already being open. Any
                    // other editor type goes to the else branch and is cleared with false.
                    SubdivisionPanel FromEditor = UC as SubdivisionPanel;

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
            
            // The editor takes the document and the GridSettings made above and is appended to the
            // panel's controls.
            SubdivisionPanel Torus_ = new SubdivisionPanel(doc, TorusParam);

            DockableControl.Controls.Add(Torus_);

            return Result.Success;
        }

    }
}
