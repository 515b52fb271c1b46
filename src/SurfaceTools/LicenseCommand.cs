/*
 * Opens the activation window for the plugin's licensing object, keeping at most one
 * ActivationForm per command instance across runs.
 */
using Rhino;
using Rhino.Commands;
namespace SurfaceTools
{

    [System.Runtime.InteropServices.Guid("d37a6877-7267-4904-923f-11e601873b1f")]
    public class LicenseCommand : Rhino.Commands.Command
    {
        /// <summary>
        /// Kept between runs so that repeated commands reuse the same window instead of stacking
        /// new ones.
        /// </summary>
        private ActivationForm activationForm;
        public LicenseCommand()
        {
        }

        public override string EnglishName
        {
            get { return ResourceStrings.ClayLicense; }
        }
        public override string LocalName
        {
            get { return UiStrings.ClayLicense; }
        }

        protected override Rhino.Commands.Result RunCommand(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // A disposed form cannot be shown again, so it is dropped here and rebuilt below; a
            // live hidden form is reused, and a visible one is left as it is.
            if (activationForm != null)
            {
                if (activationForm.IsDisposed)
                {
                    activationForm = null;
                }
            }
            if (activationForm == null)
            {
                activationForm =
                            new ActivationForm(MainPlugIn.Instance.Licensing);
            }
            if (!activationForm.Visible)
            {
                activationForm.Show(global::Rhino.RhinoApp.MainWindow());
            }
            return Rhino.Commands.Result.Success;
        }
    }
}
