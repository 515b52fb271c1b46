/*
 * Runs the help command: it first tries the localized help script and, only if that fails, picks a
 * message from state held on the MainPlugIn singleton. If the server was not reachable, it offers
 * to run a stored script. If an update is flagged, it offers to open UpdateDialog with the latest
 * version and download URL. Otherwise it shows a plain error message. Every path returns Success,
 * so a help failure shows up only in dialogs, never in the command result.
 */
using Rhino;
using Rhino.Commands;
using Rhino.UI;
namespace SurfaceTools
{
    [System.Runtime.InteropServices.Guid("54c83a2b-8b3d-4e40-b53d-0f709ee3b360")]
    public class HelpCommand : Rhino.Commands.Command
    {
        public HelpCommand()
        {
        }
        public override string EnglishName
        {
            get { return ResourceStrings.ClayHelp; }
        }
        public override string LocalName
        {
            get { return UiStrings.ClayHelp; }
        }
        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // When RunLocalizedScript returns true, none of the fallback dialogs below appear.
            if (!LanguageScriptRunner.RunLocalizedScript(null))
            {
                // Reachability is tested before hasUpdate, so an unreachable server always wins:
                // the update offer is never shown in that case, even if hasUpdate is set.
                if (!MainPlugIn.Instance.serverReachable)
                {
                    System.Windows.Forms.DialogResult dr =
                        Rhino.UI.Dialogs.ShowMessageBox(
                            UiStrings.There_is_a_problem_with_the_help_file__and_I_m_trying_to_connect_to_server_IXVANOR_Solutions_SL_to_check_if_there_is_a_new_version__but_I_can_not_connect__If_your_computer_has_a_firewall_installed__please_disable_it_to_update__or_just_download_new_versions_from_www_alsatia_com__Do_you_want_to_visit_www_alsatia_com_,
                            StringResources.GetString(3509),
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Asterisk);
                    // Only a Yes answer runs the script text from resource 4938; No just ends the
                    // command.
                    if (System.Windows.Forms.DialogResult.Yes == dr)
                    {
                        bool repl = global::Rhino.RhinoApp.RunScript(StringResources.GetString(4938), true);
                    }
                    // Returning here keeps the update or error message from following the
                    // connection message.
                    return global::Rhino.Commands.Result.Success;
                }
                if (MainPlugIn.Instance.hasUpdate)
                {
                    if (global::Rhino.UI.Dialogs.ShowMessageBox(
                        UiStrings.There_is_a_problem_with_the_help_file__but_you_re_not_running_the_latest_version__Do_you_want_to_upgrade_,
                        StringResources.GetString(3509),
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // If either LatestVersion or DownloadUrl is null or empty, a Yes answer
                        // ends the command with Success and no dialog opens.
                        if (
                            string.IsNullOrEmpty(MainPlugIn.Instance.LatestVersion) ||
                            string.IsNullOrEmpty(MainPlugIn.Instance.DownloadUrl))
                            return global::Rhino.Commands.Result.Success;
                        UpdateDialog frm = new UpdateDialog(
                            MainPlugIn.Instance.LatestVersion,
                            MainPlugIn.Instance.DownloadUrl);
                        // Show is modeless and owned by the Rhino main window, so the command
                        // returns while the dialog stays open.
                        frm.Show(global::Rhino.RhinoApp.MainWindow());
                    }
                }
                else
                {
                    // Reached when the server was reachable and no update is flagged; it uses the
                    // same caption resource 3509 as the other messages.
                    System.Windows.Forms.DialogResult dr =
                        Rhino.UI.Dialogs.ShowMessageBox(
                            UiStrings.There_is_a_problem_with_the_help_file__Please_may_you_contact_to_support_ellevel_com_to_fix_that_problem_,
                            StringResources.GetString(3509));
                }
            }
            return global::Rhino.Commands.Result.Success;
        }
    }
}
