namespace SurfaceTools
{
    using System;
    using System.Windows.Forms;
    using Rhino.UI;

    internal class LicensingOptionsPage : OptionsDialogPage
    {
        /// <summary>
        /// PageControl always returns this one instance, created with the page.
        /// </summary>
        private readonly LicenseInfoControl licenseInfoControl = new LicenseInfoControl();

        public LicensingOptionsPage() : base(UiStrings.OptionPage_Licensing)
        {
            this.licenseInfoControl.RefreshLicenseInfo();
        }

        /// <summary>
        /// Page control.
        /// </summary>
        public override Control PageControl => this.licenseInfoControl;

        /// <summary>
        /// Called when [create parent].
        /// </summary>
        /// <param name="hwndParent">The HWND parent.</param>
        public override void OnCreateParent(nint hwndParent)
        {
        }

        /// <summary>
        /// Called when [size parent].
        /// </summary>
        /// <param name="cx">The cx.</param>
        /// <param name="cy">The cy.</param>
        public override void OnSizeParent(int cx, int cy)
        {
            // Size the control to the parent's new width and height so the page fills the dialog
            // as it resizes.
            this.licenseInfoControl.Height = cy;
            this.licenseInfoControl.Width = cx;
        }
    }
}
