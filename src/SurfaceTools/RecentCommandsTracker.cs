/*
 * Shows a crash report window. The window is filled with licensing details, the recent Rhino
 * commands and a message, and a repeat report is suppressed while the previous window is open or
 * when its message is the same.
 */
using System.Linq;
using Rhino;
using Rhino.Commands;

namespace SurfaceTools
{
    internal static class RecentCommandsTracker
    {
        /// <summary>
        /// Both fields last across calls and remember the last window shown and the message it
        /// showed.
        /// </summary>
        private static CrashReportForm reportForm;
        private static string lastMessage;

        public static void ShowPanel(string message)
        {
            string licenseKey = MainPlugIn.Instance.Licensing.LicenseKey;
            string activationKey = MainPlugIn.Instance.Licensing.ActivationKey;
            string computerId = MainPlugIn.Instance.Licensing.ComputerId;
            string productVersion = MainPlugIn.Instance.Licensing.ProductVersion;

            MostRecentCommandDescription[] recentCommands = Command.GetMostRecentCommands();
            // Each recent command is formatted through the resource string at offset 960, using
            // its display string and macro, and the lines are concatenated in order.
            string recentCommandsText = recentCommands
                .Select((c) => string.Format(StringResources.GetString(960), c.DisplayString, c.Macro))
                .Aggregate(string.Empty, (text, line) => text + line);

            // A new window is created when no window was shown before. It is also created when the
            // last window is closed and the message differs. For example, the same message sent
            // twice after closing shows nothing the second time.
            if (reportForm != null)
            {
                if (reportForm.Visible)
                    return;

                if (lastMessage == message)
                    return;
            }

            lastMessage = message;
            reportForm = new CrashReportForm(licenseKey, activationKey, computerId, productVersion, recentCommandsText, message);
            reportForm.Show(RhinoApp.MainWindow());
        }
    }
}
