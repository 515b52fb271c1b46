/*
 * Checks whether a plugin update can be offered and shows it. If the server is unreachable, the
 * user gets a yes/no message box, and Yes runs a stored script command. An empty download URL or
 * latest-version string is reported as already up to date. Otherwise a modeless UpdateDialog opens
 * with the main window as its owner. Every path returns Success.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("45c6de46-b2ae-4dc0-8423-d6ac270c72c2")]
    public class UpdateCommand : Command
    {
        public UpdateCommand()
        {
            
        }

        ///<summary>The command name as it appears on the Rhino command line.</summary>
        public override string EnglishName
        {
            get { return ResourceStrings.ClayUpdate; }
        }
        public override string LocalName
        {
            get { return UiStrings.ClayUpdate; }
        }


        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            DialogResult DR;
            // This path is taken before the URL and version checks, so neither value is consulted
            // when the server flag is false.
            if (!MainPlugIn.Instance.serverReachable)
            {
               DR =  Dialogs.ShowMessageBox(UiStrings.Can_not_connect_to_server_IXVANOR_Solutions_SL__If_your_computer_has_a_firewall_installed__please_disable_it_to_update__or_just_download_new_versions_from_www_alsatia_com__Do_you_want_to_visit_www_alsatia_com_,
                                StringResources.GetString(3509),MessageBoxButtons.YesNo,MessageBoxIcon.Asterisk);
                if (DR == System.Windows.Forms.DialogResult.Yes)
                {
                    RhinoApp.RunScript(StringResources.GetString(4938), true);
                }

                return Result.Success;
            }

            // Either value missing counts as no update. For example, a version string that is
            // present with an empty URL still prints the latest-version message.
            if (string.IsNullOrEmpty(MainPlugIn.Instance.DownloadUrl) || string.IsNullOrEmpty(MainPlugIn.Instance.LatestVersion))
            {
                RhinoApp.WriteLine(UiStrings.You_have_installed_the_latest_version__Enjoy_);

                return Result.Success;
            }
            else
            {
                UpdateDialog ua = new UpdateDialog(MainPlugIn.Instance.LatestVersion, MainPlugIn.Instance.DownloadUrl);
                // Show rather than ShowDialog, so the command returns while the dialog stays open.
                ua.Show(RhinoApp.MainWindow());
                return Result.Success;
               
            }


            
        }
                 
    }
}
