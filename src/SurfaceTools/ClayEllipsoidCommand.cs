/*
 * After a licence check, opens the Clay panel and puts an EllipsoidEditorPanel, built from a new
 * EllipsoidSettings, into it. The panel's first child steers the run. An EllipsoidEditorPanel
 * already there gets ClearParentControls(true) and the command returns without another editor. Any
 * other hosted HostPanel gets ClearParentControls(false) before the ellipsoid editor is added.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System;

using System.Windows.Forms;
using QlmLicenseLib;
using System.Runtime.InteropServices;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("fc6d4131-8d7f-4f6a-898b-a5bfcbbd3fd2")]
    public class ClayEllipsoidCommand : Command
    {
        public ClayEllipsoidCommand() { }

        /// <summary>
        /// EnglishName comes from ResourceStrings and LocalName from UiStrings, so the typed
        /// English name can differ from the name shown in a localized Rhino.
        /// </summary>
        public override string EnglishName { get { return ResourceStrings._ClayEllipsoid; } }
        public override string LocalName { get { return UiStrings._ClayEllipsoid; } }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A refused licence shows the restriction and ends as Success, leaving the panel
            // untouched.
            if (!MainPlugIn.Instance.Licensing.IsAllowed()) {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }
            
            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));

            ClayPanel DockableControl = ClayPanel.GetInstance();

            // The panel instance is a static field set in the ClayPanel constructor; while none
            // has been built it is null and the command fails.
            if (DockableControl == null) return Result.Failure;



            EllipsoidSettings Ellipsoid = new EllipsoidSettings();

            bool bUseUserControl = false;

            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    // Only an EllipsoidEditorPanel counts as the same tool. A cylinder or box
                    // editor in the panel takes the else branch instead.
                    EllipsoidEditorPanel FromEditor = UC as EllipsoidEditorPanel;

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

            // The new editor is handed the command's document and the fresh settings, then added
            // after any clearing above.
            EllipsoidEditorPanel Ellipsoid_ = new EllipsoidEditorPanel(doc, Ellipsoid);

            DockableControl.Controls.Add(Ellipsoid_);

            return Result.Success;
        }

    }
}
