/*
 * Shows the plug-in's license holder details and license status, and offers buttons to activate or
 * release the license. RefreshLicenseInfo reads MainPlugIn.Instance.Licensing, fills the labels,
 * picks a status message and decides whether the release button is shown. It runs when the control
 * loads and again after each activate or release action, so the display follows any change those
 * actions make to the shared licensing object.
 */
using System;
using System.Windows.Forms;
namespace SurfaceTools
{
    public partial class LicenseInfoControl : UserControl
    {
        public LicenseInfoControl()
        {
            // Must run before RefreshLicenseInfo, which writes to the labels and buttons created
            // here; it also wires the Load and Click handlers below.
            InitializeComponent();
        }
        /// <summary>
        /// Updates control to match application license state
        /// </summary>
        public void RefreshLicenseInfo()
        {
            this.labelUserName.Text = MainPlugIn.Instance.Licensing.UserName;
            this.labelCompanyName.Text = MainPlugIn.Instance.Licensing.CompanyName;
            this.labelEmail.Text = MainPlugIn.Instance.Licensing.Email;
            this.labelPhone.Text = MainPlugIn.Instance.Licensing.Phone;
            // The stored address is not shown as is; LicenseManager.MapCodeToText converts it
            // first.
            this.labelAddress.Text = LicenseManager.MapCodeToText(MainPlugIn.Instance.Licensing.Address);
            // Stays empty when the license is invalid and State matches none of the switch cases,
            // which clears the message label.
            string licenseInfo = string.Empty;
            if (MainPlugIn.Instance.Licensing.IsLicenseValid())
            {
                if (MainPlugIn.Instance.Licensing.IsLicensed)
                {
                    // A fully licensed copy gets a fixed message with release hidden, and
                    // labelLicenseValidity keeps whatever text it already had.
                    licenseInfo = StringResources.GetString(13658);
                    this.buttonXRelease.Visible = false;
                }
                else
                {
                    if (MainPlugIn.Instance.Licensing.IsEvaluation())
                    {
                        // The result of GetDaysLeft is formatted into the evaluation message.
                        licenseInfo = string.Format(UiStrings.Your_evaluation_license_is_valid___0__days_remaining, MainPlugIn.Instance.Licensing.GetDaysLeft());
                        if (MainPlugIn.Instance.Licensing.IsEvaluation())
                        {
                            this.labelLicenseValidity.Text = UiStrings.Evaluation_version;
                        }
                        this.buttonXRelease.Visible = false;
                    }
                    else
                    {
                        licenseInfo = UiStrings.Your_license_is_running__Enjoy_Alsatia_;
                        // These checks run in sequence, so when several features are present the
                        // last passing check decides the label text; if none pass, the label keeps
                        // its earlier text.
                        if (MainPlugIn.Instance.Licensing.HasFeatureOne())
                        {
                            this.labelLicenseValidity.Text = StringResources.GetString(13693);
                        }
                        if (MainPlugIn.Instance.Licensing.HasFeatureTwo())
                        {
                            this.labelLicenseValidity.Text = StringResources.GetString(13730);
                        }
                        if (MainPlugIn.Instance.Licensing.HasFeatureFour())
                        {
                            this.labelLicenseValidity.Text = StringResources.GetString(13769);
                        }
                        if (MainPlugIn.Instance.Licensing.HasFeatureEight())
                        {
                            this.labelLicenseValidity.Text = StringResources.GetString(13806);
                        }
                        if (MainPlugIn.Instance.Licensing.IsEvaluation())
                        {
                            this.labelLicenseValidity.Text = StringResources.GetString(13851);
                        }
                        this.buttonXRelease.Visible = true;
                    }
                    // Runs after both non-licensed branches and overrides the visibility set in
                    // them, hiding release whenever IsInitialized is true.
                    if (MainPlugIn.Instance.Licensing.IsInitialized)
                    {
                        this.buttonXRelease.Visible = false;
                    }
                }
            }
            else
            {
                this.buttonXRelease.Visible = false;
                // Resets the validity label to the same resource the designer uses as its initial
                // text.
                this.labelLicenseValidity.Text = StringResources.GetString(4894);
                // States other than these three leave licenseInfo empty.
                switch (MainPlugIn.Instance.Licensing.State)
                {
                    case LicenseManager.LicenseState.LicenseExpired:
                        licenseInfo = UiStrings.Your_evaluation_license_is_expired__Please_contact_to_support_ellevel_com_to_extend_it_;
                        break;
                    case LicenseManager.LicenseState.LicenseInvalidProductKey:
                        licenseInfo = UiStrings.LicenseInfoControl_AddLicenseInfoToUI_Your_Product_Key_is_invalid__Please_contact_to_support_ellevel_com_to_extend_it_;
                        break;
                    case LicenseManager.LicenseState.LicenseNeedsToBeActivated:
                        licenseInfo = UiStrings.Your_license_is_not_activated__Please_click_on_License_Manager_to_activate_it_;
                        break;
                }
            }
            this.labelMessage.Text = licenseInfo;
        }
        private void buttonXActivate_Click(object sender, EventArgs e)
        {
            // The form is handed the same licensing object that RefreshLicenseInfo reads
            // afterwards.
            ActivationForm licenseCtrl = new ActivationForm(MainPlugIn.Instance.Licensing);
            if (!licenseCtrl.Visible)
            {
                // ShowDialog blocks until the form closes, so the refresh below sees the state it
                // left.
                licenseCtrl.ShowDialog(Rhino.RhinoApp.MainWindow());
            }
            RefreshLicenseInfo();
        }
        private void buttonXRelease_Click(object sender, EventArgs e)
        {
            string msg = string.Empty;
            // ReleaseLicense runs while the message is being built: on true a fixed confirmation
            // is shown, on false the text it wrote to msg.
            DialogResult Result = MessageBox.Show(MainPlugIn.Instance.Licensing.ReleaseLicense(out msg) ? UiStrings.Your_license_has_been_released_ : msg, UiStrings.Alsatia);
            RefreshLicenseInfo();
        }
        private void LicenseInfoControl_Load(object sender, EventArgs e)
        {
            RefreshLicenseInfo();
        }
    }
}
