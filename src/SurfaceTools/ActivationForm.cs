/*
 * A Windows Forms dialog that shows the state of a LicenseManager and collects the registration
 * details stored on it. On load it fills the product list, asks the license for its status and
 * picks one of three layouts through ShowPanel, resizing the form to fit. Each edit to a text
 * field is written straight back to the license and re-validated, and the result switches the
 * layout between the activation fields alone and the fields plus the status panel. The IsUpdating
 * flag lets code set the radio buttons without their Checked handlers running the refresh again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Validator;
using DevComponents.Editors;

namespace SurfaceTools
{
    public partial class ActivationForm : Form
    {
        /// <summary>
        /// Pixels added to every height that ShowPanel computes.
        /// </summary>
        private const int ClientPadding = 10;

        /// <summary>
        /// Taken from license.Address when the form is built; LoadFieldsFromLicense selects the
        /// product item whose mapped code equals it.
        /// </summary>
        private readonly String PreselectedKey;
        private readonly LicenseManager License;
        private BackgroundWorker ActivationWorker;
        /// <summary>
        /// Starts true in the constructor and is cleared at the end of OnFormLoad, so the option
        /// handlers do nothing while the initial state is set up.
        /// </summary>
        private bool IsUpdating;
        private IContainer Components;
        private StyleManager Styles;
        private RadioButton LicensedOption;
        private RadioButton ActivateOption;
        private RadioButton KeyEntryOption;
        private GroupPanel HeaderPanel;
        private GroupPanel ActivationPanel;
        private LabelX ProductLabel;
        private LabelX CompanyLabel;
        private LabelX EmailLabel;
        private LabelX SerialLabel;
        private ButtonX ContinueButton;
        private ButtonX ActivateButton;
        private ButtonX CloseButton;
        private TextBoxX NameBox;
        private SuperValidator Validator;
        private ErrorProvider Errors;
        private Highlighter FieldHighlighter;
        private RegularExpressionValidator EmailValidator;
        private TextBoxX EmailBox;
        private TextBoxX CompanyBox;
        private ComboBoxEx ProductComboBox;
        private ComboItem ProductItem;
        private TextBoxX SerialBox;
        private LabelX SerialHintLabel;
        private PictureBox ActivationStatusIcon;
        private ButtonX OnlineActivateButton;
        private PictureBox FormStatusIcon;
        private TextBoxX ActivationCodeBox;
        private LabelX ActivationCodeLabel;
        private GroupPanel StatusPanel;
        private LabelX ResultLabel;
        private PictureBox ResultIcon;
        private ProgressBarX ProgressBar;
        private LabelX ProgressLabel;
        private ButtonX RecheckButton;
        private FlowLayoutPanel ContentPanel;

        public ActivationForm(LicenseManager license)
        {
            IsUpdating = true;
            License = license;
            PreselectedKey = license.Address;
            InitializeComponent();
        }

        /// <summary>
        /// Shared by every instance; ShowActivatedState applies it to the result label.
        /// </summary>
        private static readonly Font BoldFont = new Font(StringResources.GetString(4854), 8f, FontStyle.Bold);
        /// <summary>
        /// Picks layout 0 when CheckKeyPresent fails. Otherwise it loads the fields and shows
        /// layout 2 if they validate, else layout 1. For a valid, non-evaluation license it first
        /// selects key entry, shows the stored product key and disables ActivateOption.
        /// </summary>
        private void RefreshActivationState()
        {
            if (CheckKeyPresent())
            {
                if (License.IsLicenseValid()
                    && !License.IsEvaluation())
                {
                    // Guards the Checked change so that OnKeyEntryChecked returns at once instead
                    // of calling back into this method.
                    IsUpdating = true;
                    KeyEntryOption.Checked = true;
                    ActivationCodeBox.Text = License.ProductKey;
                    ActivationCodeBox.Visible = true;
                    ActivationCodeLabel.Visible = true;
                    ActivateOption.Enabled = false;
                    IsUpdating = false;
                }
                ShowPanel(1);
                LoadFieldsFromLicense();
                if (ValidateFields())
                {
                    // ShowPanel(2) runs next and sets the label text, icon and width again from
                    // IsLicenseValid, but the bold font set here stays.
                    ShowActivatedState();
                    ShowPanel(2);
                }
                else
                {
                    ShowPanel(1);
                }
            }
            else
            {
                ShowPanel(0);
            }
        }

        /// <summary>
        /// Layout 0 is the header only, 1 adds the activation panel and 2 adds the status panel.
        /// Other values change nothing. The height is the sum of the visible panels plus two button
        /// heights plus padding. For example, a header of 60, an activation panel of 120 and
        /// buttons of 23 give 60 + 120 + 46 + 10 = 236 for layout 1.
        /// </summary>
        private void ShowPanel(int panel)
        {
            var e = ActivateButton.Height * 2;

            if (panel == 0)
            {
                ActivationPanel.Visible = false;
                StatusPanel.Visible = false;
                OnlineActivateButton.Visible = false;
                Height = ContentPanel.Height = HeaderPanel.Height + e + ClientPadding;
            }
            else if (panel == 1)
            {
                ActivationPanel.Visible = true;
                StatusPanel.Visible = false;
                OnlineActivateButton.Visible = false;
                Height = ContentPanel.Height = HeaderPanel.Height + ActivationPanel.Height + e + ClientPadding;
            }
            else if (panel == 2)
            {   
                // A valid license hides both action buttons and widens the label to 340. Otherwise
                // the buttons stay visible and the label narrows to 260.
                if (License.IsLicenseValid())
                {
                    ResultLabel.Text = UiStrings.Your_license_has_been_activated__Enjoy_Alsatia_;
                    ResultIcon.Image = IconResources.ICO_OK;
                    OnlineActivateButton.Visible = false;
                    RecheckButton.Visible = false;
                    ResultLabel.Width = 340;
                }
                else
                {
                    ResultLabel.Text =   UiStrings.Please_click_on_Activate_button + StringResources.GetString(5259);
                    ResultIcon.Image = IconResources.ICO_KO;
                    OnlineActivateButton.Visible = true;
                    RecheckButton.Visible = true;
                    ResultLabel.Width = 260;
                }
                
                ActivationPanel.Visible = true;
                StatusPanel.Visible = true;
                // Only layout 2 adds the extra 6 pixels.
                Height = ContentPanel.Height = HeaderPanel.Height + ActivationPanel.Height + StatusPanel.Height + e + ClientPadding + 6;
            }
        }

        /// <summary>
        /// Refreshes the license status first, so the checks that follow, and those made later by
        /// the caller, see current values. A key counts as present when the license is valid or
        /// still needs activation.
        /// </summary>
        private bool CheckKeyPresent()
        {
            License.RefreshLicenseStatus();
            if (License.NeedsActivation() || License.IsLicenseValid())
            {
                ActivationStatusIcon.Image = IconResources.ICO_OK;
                return true;   
            }

            ActivationCodeBox.WatermarkText = UiStrings.Please_type_your_Product_Key_here____;
            ActivationStatusIcon.Image = IconResources.ICO_KO;
            return false;
        }

        /// <summary>
        /// When the license is neither valid nor awaiting activation, it only reveals the
        /// activation and recheck buttons and leaves the result text as it is.
        /// </summary>
        private void ShowActivatedState()
        {
            if (!License.IsLicenseValid() && !License.NeedsActivation())
            {
                OnlineActivateButton.Visible = true;
                RecheckButton.Visible = true;

                return;
            }
            ResultIcon.Image = IconResources.ICO_OK;
            ResultLabel.Width = 340;
            ResultLabel.Text = UiStrings.License_Activated__Enjoy_Alsatia_;
            ResultLabel.Font = BoldFont;
            OnlineActivateButton.Visible = false;
            RecheckButton.Visible = false;
        }

        /// <summary>
        /// The items must exist before RefreshActivationState, because LoadFieldsFromLicense
        /// searches them for the preselected product.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            PopulateItems();

            RefreshActivationState();

            // When licensing is already initialized, the licensed option is selected and the code
            // fields are hidden, under the IsUpdating guard.
            if (MainPlugIn.Instance.Licensing.IsInitialized)
            {
                IsUpdating = true;
                LicensedOption.Checked = true;
                ActivationCodeBox.Visible = false;
                ActivationCodeLabel.Visible = false;
                IsUpdating = false;
            }

            Text = string.Format(StringResources.GetString(5266), UiStrings.License_Setup);
            // From here on, user clicks on the options run their handlers.
            IsUpdating = false;
        }

        /// <summary>
        /// Adds the display text of each code that LicenseManager maps, after the designer's item,
        /// so OnProductSelected can map the selection back to its code.
        /// </summary>
        private void PopulateItems()
        {
            // GetLength(0) counts the table's rows, and column 1 of each row holds the resource
            // index of its display text.
            for (int i = 0; i < LicenseManager.statusTextPairs.GetLength(0); i++)
            {
                ProductComboBox.Items.Add(StringResources.GetString(LicenseManager.statusTextPairs[i, 1]));
            }
        }

        private void LoadFieldsFromLicense()
        {
            NameBox.Text = License.UserName;
            CompanyBox.Text = License.CompanyName;
            EmailBox.Text = License.Email;
            SerialBox.Text = License.Phone;

            // Falls back to index 0 when no item matches. For example, with items [first, A, B]
            // where B maps to PreselectedKey, index 2 is selected.
            if (!String.IsNullOrEmpty(License.Address))
            {
                var e = 0;
                for (int i = 0; i < ProductComboBox.Items.Count; i++)
                {
                    string j = ProductComboBox.Items[i].ToString();
                    if (LicenseManager.MapTextToCode(j) == PreselectedKey)
                    {
                        e = i;
                        break;
                    }
                }
                ProductComboBox.SelectedIndex = e;
            }
        }

        /// <summary>
        /// Hides both buttons only for a valid license and otherwise leaves their visibility
        /// unchanged.
        /// </summary>
        private void HideActivationButtons()
        {
            if (License.IsLicenseValid())
            {
                OnlineActivateButton.Visible = false;
                RecheckButton.Visible = false;
            }
        }

        /// <summary>
        /// CheckedChanged also fires when the option is cleared, so only the checking of the option
        /// is acted on. Programmatic changes are skipped as well.
        /// </summary>
        private void OnKeyEntryChecked(object sender, EventArgs e)
        {
            if (IsUpdating)
            {
                return;
            }
            if (!KeyEntryOption.Checked)
            {
                return;
            }
            ActivationCodeBox.Visible = KeyEntryOption.Checked;
            ActivationCodeLabel.Visible = KeyEntryOption.Checked;

            // Stores a per-user registry value before re-evaluating the layout.
            RegistryStore.WriteUserValue(StringResources.GetString(5291), StringResources.GetString(5298));
            RefreshActivationState();
        }

        /// <summary>
        /// Clears the product key on the license, then refreshes, so the layout is chosen from the
        /// license without a key.
        /// </summary>
        private void OnActivateOptionChecked(object sender, EventArgs e) {
            if (IsUpdating)
            {
                return;
            }
            if (!ActivateOption.Checked)
            {
                return;
            }
            License.ResetProductKey();
            ActivationCodeLabel.Visible = false;
            ActivationCodeBox.Visible = false;

            RefreshActivationState();
        }

        private void OnCompanyChanged(object sender, EventArgs e)
        {
            // The license is updated on every keystroke, before validation, so it holds partial
            // text even when the fields are invalid.
            License.CompanyName = CompanyBox.Text;

            ShowPanel(ValidateFields() ? 2 : 1);
        }

        private void OnNameChanged(object sender, EventArgs e)
        {
            License.UserName = NameBox.Text;
            ShowPanel(ValidateFields() ? 2 : 1);
        }

        /// <summary>
        /// Sets the KO icon first, so any early return leaves it showing. It then checks in order
        /// that the name, company and email are non-empty, that the email contains two resource
        /// strings anywhere in it, that the serial is non-empty and that a product is selected.
        /// Only a full pass sets the OK icon.
        /// </summary>
        private bool ValidateFields()
        {
            FormStatusIcon.Image = IconResources.ICO_KO;
            if (String.IsNullOrEmpty(NameBox.Text))
            {
                return false;
            }

            if (String.IsNullOrEmpty(CompanyBox.Text))
            {
                return false;
            }

            if (String.IsNullOrEmpty(EmailBox.Text))
            {
                return false;
            }

            if (!EmailBox.Text.Contains(StringResources.GetString(5301)))
            {
                return false;
            }

            if (!EmailBox.Text.Contains(StringResources.GetString(5304)))
            {
                return false;
            }

            if (String.IsNullOrEmpty(SerialBox.Text))
            {
                return false;
            }

            // SelectedIndex is -1 when no product is chosen, for instance when
            // LoadFieldsFromLicense skipped the selection because Address was empty.
            if (ProductComboBox.SelectedIndex == -1)
            {
                return false;
            }

            FormStatusIcon.Image = IconResources.ICO_OK;
            return true;
        }

        private void OnEmailChanged(object sender, EventArgs e)
        {
            License.Email = EmailBox.Text;
            ShowPanel(ValidateFields() ? 2 : 1);
        }

        private void OnSerialChanged(object sender, EventArgs e)
        {
            // The serial box's text is stored in the license's Phone property, and
            // LoadFieldsFromLicense reads it back from there.
            License.Phone = SerialBox.Text;
            ShowPanel(ValidateFields() ? 2 : 1);
        }
    }
}
