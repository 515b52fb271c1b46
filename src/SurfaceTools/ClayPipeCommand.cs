/*
 * Opens the Clay panel and starts a pipe editor around a curve the user picks. The hosted-editor
 * check comes before the pick. A PipeControl already shown gets ClearParentControls(true) and the
 * run ends with no prompt. Any other editor gets ClearParentControls(false). Only then is a curve
 * requested; its geometry builds the PipeSettings that the new PipeControl receives.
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
    [System.Runtime.InteropServices.Guid("c302a105-d3b7-47b7-b38d-e4cf5298e520")]
    public class ClayPipeCommand : Command
    {

        public ClayPipeCommand() { }

        public override string EnglishName { get { return ResourceStrings._ClayPipe; } }
        public override string LocalName { get { return UiStrings._ClayPipe; } }

        /// <summary>
        /// Help requests for this command run the localized script named by
        /// UiStrings._ClayHelpLink_Pipe instead of Rhino's default help.
        /// </summary>
        protected override void OnHelp()
        {
            bool b = LanguageScriptRunner.RunLocalizedScript(UiStrings._ClayHelpLink_Pipe);
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {

            // A refused licence shows the restriction and returns Success before any panel or
            // prompt appears.
            if (!MainPlugIn.Instance.Licensing.IsAllowed())
            {
                MainPlugIn.Instance.Licensing.ShowRestriction();
                return Result.Success;
            }
          
            Rhino.UI.Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));

            ClayPanel DockableControl = ClayPanel.GetInstance();

            if (DockableControl == null) return Result.Failure;

            bool bUseUserControl = false;

            if (DockableControl.Controls.Count > 0)
            {
                HostPanel UC = (HostPanel)DockableControl.Controls[0];

                if (UC != null)
                {
                    // A PipeControl in the first slot means the pipe tool is already open, so a
                    // second run ends at ClearParentControls(true) without asking for a curve.
                    PipeControl FromEditor = UC as PipeControl;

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

            ObjRef curve_ref;

            

            // acceptNothing is false, so the prompt requires a curve. If the pick is cancelled,
            // curve_ref comes back null and the run ends as Failure with no editor added. By then,
            // any earlier editor has already been cleared with false.
            Result rc = Rhino.Input.RhinoGet.GetOneObject(UiStrings.Select_a_Curve, false, ObjectType.Curve, out curve_ref);

            if (curve_ref == null) return Result.Failure;

            // The curve geometry is read from the picked reference. The settings depend on it,
            // which is why they are made only after the pick, unlike the shape commands.
            Curve curve = curve_ref.Curve();

            PipeSettings PipeParam = new PipeSettings(curve);

            PipeControl Pipe_ = new PipeControl(doc, PipeParam);

            DockableControl.Controls.Add(Pipe_);

            return Result.Success;

        }
    }
}
