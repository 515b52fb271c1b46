/*
 * Event handlers that drive license activation for the form, all sharing the License object and
 * the IsUpdating and ActivationWorker fields. Picking a product stores a mapped code in
 * License.Address, and typing a key normalizes it into License.ProductKey; both then refresh which
 * panel or state is shown. ToggleActivation runs License.ActivateLicense on a BackgroundWorker.
 * While that worker field is non-null, another click cancels instead of starting again. When the
 * license is still invalid, the completion handler can open an activation URL built from the
 * license fields and then ask for a computer key. IsUpdating stops handlers from re-entering while
 * one of them changes a radio button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SurfaceTools
{
    public partial class ActivationForm : Form
    {
        /// <summary>
        /// Components is released only on an explicit dispose (disposing true); the base form is
        /// disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (Components != null))
                Components.Dispose();
            base.Dispose(disposing);
        }

        void OnProductSelected(Object oSender, EventArgs e)
        {
            // The combo box must have a selection here, because Items is indexed directly with
            // SelectedIndex.
            int iIndex = this.ProductComboBox.SelectedIndex;

            string sSelect = ProductComboBox.Items[iIndex].ToString();

            string sCountryCode = LicenseManager.MapTextToCode(sSelect);
            // License.Address changes only when the mapped code is non-empty; panel 2 is shown
            // when ValidateFields passes, otherwise panel 1.
            if (!string.IsNullOrEmpty(sCountryCode))
            {
                License.Address = sCountryCode;
                ShowPanel((ValidateFields()) ? 2 : 1);
            }
        }

        void ToggleActivation(Object oSender, EventArgs e)
        {
            // A non-null worker means a run is in progress, so this click requests cancellation
            // and starts nothing. The completion handler later clears the field.
            if (ActivationWorker != null)
            {
                ActivationWorker.CancelAsync();
                return;
            }

            ActivationWorker = new BackgroundWorker();
            ActivationWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnActivationCompleted);
            ActivationWorker.DoWork += new DoWorkEventHandler(ConnectInBackground);
            // Required for CancelAsync, which throws InvalidOperationException on a worker that
            // does not support cancellation.
            ActivationWorker.WorkerSupportsCancellation = true;
            ResultLabel.Visible = false;
            ProgressBar.Visible = true;


            ProgressBar.Text = UiStrings.Connecting_to_IXVANOR_Solutions_Server___;
            // The busy state (progress bar shown, result hidden) is set before the worker starts,
            // and OnActivationCompleted reverses it.
            ActivationWorker.RunWorkerAsync();
        }

        void ConnectInBackground(object oSender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, so it works only on License and touches no controls.
            License.ActivateLicense();
        }

        void OnActivationCompleted(object oSender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is normally raised on the thread that started the worker, so the
            // direct branch usually runs. ShowStatus makes the same two visibility changes when
            // marshalling is needed.
            if (this.InvokeRequired)
            {
                ShowStatusHandler del = new ShowStatusHandler(ShowStatus);
                object obj = Invoke(del);
            }
            else
            {
                ResultLabel.Visible = true;
                ProgressBar.Visible = false;
            }

            HideActivationButtons();

            if (!License.IsLicenseValid())
            {
                // The web fallback is offered only when the license is invalid and still needs
                // activation. Otherwise the handler just goes on to reset the worker.
                if (License.NeedsActivation())
                {
                    if (System.Windows.Forms.MessageBox.Show(UiStrings.Is_not_possible_to_connect_to_IXVANOR_Solutions_Server__Do_you_want_to_activate_by_web_,
                UiStrings.Activation_fail, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        string sUrl = BuildActivationUrl();
                        // An empty URL means at least one required license field was empty, as
                        // BuildActivationUrl returns empty on the first blank field.
                        if (string.IsNullOrEmpty(sUrl))
                        {
                            System.Windows.Forms.DialogResult mboxresult = System.Windows.Forms.MessageBox.Show(UiStrings.Is_not_possible_to_activate_the_license_by_web__Please_contact_to_support_ellevel_com, UiStrings.Alsatia);
                        }
                        else
                        {
                            // After opening the activation page, asks for the computer key. Only
                            // an OK result stores it and refreshes the form's state.
                            System.Diagnostics.Process.Start(sUrl);

                            string Text = string.Empty;
                            if (PromptForText(UiStrings.Alsatia, UiStrings.Introduce_ComputerKey, ref Text) == DialogResult.OK)
                            {
                                License.ComputerKey = Text;
                                RefreshActivationState();
                            }
                        }
                    }
                }
            }
            else
            {
                ResultIcon.Image = IconResources.ICO_OK;
                ResultLabel.Width = 340;
                ResultLabel.Text = UiStrings.License_Activated__Enjoy_Alsatia_;
                ResultLabel.Font = BoldFont;
            }


            // Unhooks both handlers and nulls the field so the next ToggleActivation builds a
            // fresh worker. This runs only after any dialogs above are closed.
            ActivationWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnActivationCompleted);
            ActivationWorker.DoWork -= new DoWorkEventHandler(ConnectInBackground);
            ActivationWorker = null;
        }

        void ShowStatus()
        {
            ResultLabel.Visible = true;
            ProgressBar.Visible = false;
        }

        /// <summary>
        /// Builds the URL in steps, appending one format segment per field and formatting it at
        /// once with that field's arguments. The first segment takes two arguments, later ones
        /// three. The fields go in order: product key, user name, company, email, phone, address,
        /// machine name. An empty field stops the build and returns an empty string.
        /// </summary>
        private string BuildActivationUrl()
        {
            string sUrl = StringResources.GetString(11775);

            if (License.ProductKey != string.Empty)
                sUrl = string.Format(sUrl + StringResources.GetString(11856), StringResources.GetString(11873), License.ProductKey);
            else
                return string.Empty;

            if (License.UserName != string.Empty)
                sUrl = string.Format(sUrl + StringResources.GetString(11880), StringResources.GetString(11901), StringResources.GetString(11904), License.UserName);
            else
                return string.Empty;

            if (License.CompanyName != string.Empty)
                sUrl = string.Format(sUrl + StringResources.GetString(11880), StringResources.GetString(11901), StringResources.GetString(11913), License.CompanyName);
            else
                return string.Empty;

            if (License.Email != string.Empty)
                sUrl = string.Format(sUrl + StringResources.GetString(11880), StringResources.GetString(11901), StringResources.GetString(11928), License.Email);
            else
                return string.Empty;

            if (License.Phone != string.Empty)
                sUrl = string.Format(sUrl + StringResources.GetString(11880), StringResources.GetString(11901), StringResources.GetString(11937), License.Phone);
            else
                return string.Empty;

            if (License.Address != string.Empty)
                sUrl = string.Format(sUrl + StringResources.GetString(11880), StringResources.GetString(11901), StringResources.GetString(11948), License.Address);
            else
                return string.Empty;

            if (License.MachineName != string.Empty)
                sUrl = string.Format(sUrl + StringResources.GetString(11880), StringResources.GetString(11901), StringResources.GetString(11963), License.MachineName);
            else
                return string.Empty;

            return sUrl;
        }

        void OnKeyTextChanged(Object oSender, EventArgs e)
        {
            // Setting KeyEntryOption.Checked below raises radio-button events. The flag makes
            // guarded handlers, including this one, ignore those events.
            if (IsUpdating) return;

            string sText = ActivationCodeBox.Text;
            IsUpdating = true;
            KeyEntryOption.Checked = true;
            IsUpdating = false;

            // Normalizes the typed key: uppercase, one substitution, then three removals, all from
            // resource strings.
            sText = sText.ToUpper();
            sText = sText.Replace(StringResources.GetString(11982), StringResources.GetString(5298));
            sText = sText.Replace(StringResources.GetString(11985), string.Empty);
            sText = sText.Replace(StringResources.GetString(11988), string.Empty);
            sText = sText.Replace(StringResources.GetString(11991), string.Empty);
            License.ProductKey = sText;
            // The computer key is cleared so one entered earlier does not stay paired with the
            // newly typed product key.
            License.ComputerKey = string.Empty;
            RefreshActivationState();
        }

        void OnCancelClicked(Object oSender, EventArgs e)
        {
            Close();
        }

        void OnCloseClicked(Object oSender, EventArgs e)
        {
            Close();
        }

        void OnPart1KeyDown(Object oSender, KeyEventArgs e)
        {
            // Sends Tab to CompanyBox and marks the key handled so the default tab order is
            // skipped. The handlers below do the same for EmailBox, SerialBox and ProductComboBox.
            if (e.KeyCode.Equals(Keys.Tab))
            {
                bool bTest = CompanyBox.Focus();
                e.Handled = true;
            }
        }

        void OnPart2KeyDown(Object oSender, KeyEventArgs e)
        {
            if (e != null)
            {
                if (e.KeyCode.Equals(Keys.Tab))
                {
                    EmailBox.Focus();
                    e.Handled = true;
                }
            }
        }

        void OnPart3KeyDown(Object oSender, KeyEventArgs e)
        {
            if (e != null)
            {
                if (e.KeyCode.Equals(Keys.Tab))
                {
                    SerialBox.Focus();
                    e.Handled = true;
                }
            }
        }

        void OnProductKeyDown(Object oSender, KeyEventArgs e)
        {
            if (e != null)
            {
                if (e.KeyCode.Equals(Keys.Tab))
                {
                    bool bTest = ProductComboBox.Focus();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Builds a modal text prompt in code. The ref value seeds the text box and gets the box's
        /// text back on OK or Cancel alike, so callers must check the returned DialogResult.
        /// </summary>
        private DialogResult PromptForText(string title, string promptText, ref string value)
        {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;

            buttonOk.Text = UiStrings.OK;
            buttonCancel.Text = UiStrings.Cancel;
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            textBox.Anchor |= AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // Width is set after the controls are added so the auto-sized label has its final
            // Right. A short label gives the 300 minimum; a label ending at 350 gives 350 plus
            // ClientPadding.
            form.ClientSize = new Size(Math.Max(300, label.Right + ClientPadding), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            // Shown modally, owned by the host application's main window.
            DialogResult dialogResult = form.ShowDialog(Rhino.RhinoApp.MainWindow());
            value = textBox.Text;
            return dialogResult;
        }

        void ShowDiagnostics(object oSender, EventArgs e)
        {
            if (License != null)
            {
                // Refreshes the status first so the two message boxes that follow show the current
                // state and product key.
                string a = License.RefreshLicenseStatus();
                System.Windows.Forms.MessageBox.Show(License.State.ToString());
                var resul = System.Windows.Forms.MessageBox.Show(License.ProductKey);
            }
        }

        void OpenDetailsDialog(object oSender, EventArgs e)
        {
            // The dialog works on the same License instance, so the form's state is refreshed
            // after it closes, whatever its result.
            ComputerKeyForm frmMigrate = new ComputerKeyForm(License);
            DialogResult resul = frmMigrate.ShowDialog();
            RefreshActivationState();
        }

        void OnWebActivationClicked(object oSender, EventArgs e)
        {
            if (IsUpdating) return;

            // Acts only for user changes, not ones made under IsUpdating, and only when
            // LicensedOption is checked. It then writes a user registry value, shows a message and
            // closes the form.
            if (!LicensedOption.Checked) return;

            RegistryStore.WriteUserValue(StringResources.GetString(5291), StringResources.GetString(12000));

            System.Windows.Forms.DialogResult resul = System.Windows.Forms.MessageBox.Show(StringResources.GetString(12003),
                StringResources.GetString(12120), System.Windows.Forms.MessageBoxButtons.OK);

            Close();
        }

        private void OnFormShown(object sender, EventArgs e)
        {

        }

        private void OnKeyTextEnter(object sender, EventArgs e)
        {

        }

        private void OnKeyTextLeave(object sender, EventArgs e)
        {

        }

        private void OnKeyTextValidated(object sender, EventArgs e)
        {

        }

        private void OnWebRadioChanged(object sender, EventArgs e)
        {

        }

        private void OnKeyRadioChanged(object sender, EventArgs e)
        {

        }
    }
}
