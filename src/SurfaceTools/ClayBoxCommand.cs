/*
 * After a licence check, opens the shared Clay dockable panel and hosts a box editor in it: a
 * SubdivisionControl built from a new BoxSettings. The panel's first child decides what happens.
 * If it is already a SubdivisionControl, it gets ClearParentControls(true) and the run ends
 * without a new editor. Any other hosted HostPanel gets ClearParentControls(false) before the new
 * editor is added. An empty panel simply receives the new editor.
 */
using System;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.UI;
using System.Runtime.InteropServices;
using QlmLicenseLib;

namespace SurfaceTools
{
    /// <summary>
    /// Rhino takes the command's identity from this Guid, so changing it makes Rhino treat this as
    /// a different command.
    /// </summary>
    [System.Runtime.InteropServices.Guid("faa80eaf-9b5a-485c-a8a4-a4e749744277")]
    public class ClayBoxCommand : Command
    {
        public ClayBoxCommand() { }

        public override string EnglishName { get { return ResourceStrings._ClayBox; } }
        public override string LocalName { get { return UiStrings._ClayBox; } }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            // When the licence is refused, the restriction is shown and the run still ends as
            // Success, before the panel is ever opened.
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }
           
            // This Guid matches the one on the ClayPanel class, and opening it comes before
            // GetInstance. GetInstance returns the most recently constructed ClayPanel, or null if
            // none has been built.
            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));

            ClayPanel DockableControl = ClayPanel.GetInstance();

            if (DockableControl == null) return Result.Failure;

            
            BoxSettings BoxParam = new BoxSettings();


            bool bUseUserControl = false;

            // Only Controls[0] is examined. With an empty panel, both branches are skipped and the
            // box editor is added straight away.
            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    SubdivisionControl FromEditor = UC as SubdivisionControl;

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

            // The editor gets the document the command ran in together with the BoxSettings
            // created above.
            SubdivisionControl Box_ = new SubdivisionControl(doc, BoxParam);

            DockableControl.Controls.Add(Box_);

            return Result.Success;

        }
    }
}
