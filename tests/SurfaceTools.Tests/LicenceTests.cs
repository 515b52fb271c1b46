/*
 * Checks licence gating from two sides. A new LicenseManager initialised with a key the test
 * expects to be refused reports LicenseExpired and IsAllowed false. Running ClayBoxCommand through
 * the script runner, after loading the plug-in if needed, ends in Success while opening one more
 * ActivationForm and adding no document objects.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using SurfaceTools;
using Xunit;

namespace SurfaceTools.Tests
{
    [Collection("PlugIn")]
    public class LicenceTests
    {
        /// <summary>
        /// Makes the check-then-load of the plug-in a single step, so two callers cannot both see
        /// it unloaded and load it twice.
        /// </summary>
        private static readonly object loadLock = new object();

        [Fact]
        public void RefusedKeyLeavesTheLicenceExpiredAndNothingAllowed()
        {
            var licence = new LicenseManager();
            licence.Initialize("ANY-KEY", string.Empty, Environment.MachineName);

            // The licence starts out expired, and a refused key leaves it so.
            Assert.Equal(LicenseManager.LicenseState.LicenseExpired, licence.State);
            Assert.False(licence.IsAllowed());
        }

        [Fact]
        public void LicenceCheckedCommandShowsTheRestrictionAndLeavesTheDocument()
        {
            lock (loadLock)
            {
                if (MainPlugIn.Instance == null || MainPlugIn.Instance.Licensing == null)
                {
                    Rhino.PlugIns.PlugIn.LoadPlugIn(typeof(MainPlugIn).Assembly);
                }
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            int objects = doc.Objects.Count;
            int forms = Application.OpenForms.OfType<ActivationForm>().Count();
            Result? result = null;
            // EndCommand fires for every command, so only ClayBoxCommand's result is kept; if it
            // never ends, result stays null and the Success check fails.
            EventHandler<CommandEventArgs> ended = (s, e) => { if (s is ClayBoxCommand) result = e.CommandResult; };
            Command.EndCommand += ended;
            try
            {
                Assert.True(RhinoApp.RunScript("ClayBoxCommand", false));
            }
            finally
            {
                Command.EndCommand -= ended;
            }

            Assert.Equal(Result.Success, result);
            Assert.Equal(forms + 1, Application.OpenForms.OfType<ActivationForm>().Count());
            Assert.Equal(objects, doc.Objects.Count);
        }
    }
}
