/*
 * Shows a small modeless form saying a newer version exists. From it the user can open the
 * download URL or save a "don't show again" choice through RegistryStore. The constructor stores
 * the version and URL in readonly fields. OnFormLoad puts the version into the message, and
 * OnDownloadClick launches the URL after checking its scheme. InitializeComponent builds the
 * layout and wires every handler. The handlers close the form on an exception instead of letting
 * it propagate.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
namespace SurfaceTools
{
    public class UpdateDialog : System.Windows.Forms.Form
    {
        private readonly string latestVersion;
        private readonly string downloadUrl;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX downloadButton;
        private DevComponents.DotNetBar.ButtonX closeButton;
        private DevComponents.DotNetBar.StyleManager styleManager;
        private DevComponents.DotNetBar.Controls.CheckBoxX dontShowAgainCheckBox;
        private DevComponents.DotNetBar.LabelX messageLabel;
        public UpdateDialog(string version, string url)
        {
            try
            {
                InitializeComponent();
            }
            catch (System.Exception)
            {
                // A failure while building controls closes the form rather than letting the
                // exception reach the caller.
                base.Close();
            }
            latestVersion = version;
            downloadUrl = url;
        }
        void OnCloseClick(object sender, System.EventArgs e)
        {
            base.Close();
        }
        void OnDownloadClick(object sender, System.EventArgs e)
        {
            try
            {
                System.Uri downloadUri;
                if (!System.Uri.TryCreate(downloadUrl, System.UriKind.Absolute, out downloadUri) ||
                    (downloadUri.Scheme != System.Uri.UriSchemeHttp &&
                     downloadUri.Scheme != System.Uri.UriSchemeHttps))
                {
                    base.Close();
                    return;
                }
                System.Diagnostics.Process process;
                System.Diagnostics.Process newProcess = new System.Diagnostics.Process();
                // The checked string itself is used as the file name, so the process target is
                // exactly what passed the scheme test.
                newProcess.StartInfo.FileName = downloadUrl;
                process = newProcess;
                process.Start();
            }
            catch
            {
                base.Close();
            }
        }
        void OnFormLoad(object sender, System.EventArgs e)
        {
            // The version string is inserted at the placeholder of the localized message before
            // the label is shown.
            string message = string.Format(
                                                        UiStrings.There_is_a_new_version_available__Alsatia__0__, latestVersion);
            this.messageLabel.Text = message;
        }
        void OnDontShowAgainCheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Each toggle rewrites the same value name, resource 4997: resource 5020 when
                // unchecked and 5027 when checked. The stored value therefore always follows the
                // box's latest state.
                string valueName = StringResources.GetString(4997);
                string value;
                if (!dontShowAgainCheckBox.Checked)
                {
                    value = StringResources.GetString(5020);
                }
                else
                {
                    value = StringResources.GetString(5027);
                }
                
                RegistryStore.WriteUserValue(valueName,
                                                                                    value);
            }
            catch
            {
                base.Close();
            }
        }
        /// <summary>
        /// The components container owns styleManager, so disposing it releases that manager before
        /// the base form disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out a 376×92 client area at 96 DPI with DPI autoscaling. The two buttons sit in the
        /// right column at x=269, with y=6 and y=48. The label and checkbox take the left side.
        /// Control names and texts come from StringResources. Layout stays suspended until the
        /// final ResumeLayout(false).
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof (UpdateDialog));
            this.downloadButton = new DevComponents.DotNetBar.ButtonX();
            this.closeButton = new DevComponents.DotNetBar.ButtonX();
            this.messageLabel = new DevComponents.DotNetBar.LabelX();
            this.styleManager = new DevComponents.DotNetBar.StyleManager(
                this.components);
            this.dontShowAgainCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            SuspendLayout();
            downloadButton.AccessibleRole =
                System.Windows.Forms.AccessibleRole.PushButton;
            downloadButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            downloadButton.Location = new System.Drawing.Point(269, 6);
            downloadButton.Name = StringResources.GetString(5032);
            downloadButton.Size = new System.Drawing.Size(101, 36);
            downloadButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            downloadButton.TabIndex = 0;
            downloadButton.Text = StringResources.GetString(5061);
            downloadButton.Click += new System.EventHandler(OnDownloadClick);
            closeButton.AccessibleRole =
                System.Windows.Forms.AccessibleRole.PushButton;
            closeButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            closeButton.Location = new System.Drawing.Point(269, 48);
            closeButton.Name = StringResources.GetString(5078);
            closeButton.Size = new System.Drawing.Size(101, 36);
            closeButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            closeButton.TabIndex = 1;
            closeButton.Text = StringResources.GetString(5107);
            closeButton.Click += new System.EventHandler(OnCloseClick);
            messageLabel.BackgroundStyle.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;
            messageLabel.Location = new System.Drawing.Point(9, 6);
            messageLabel.Name = StringResources.GetString(5130);
            messageLabel.Size = new System.Drawing.Size(248, 55);
            messageLabel.TabIndex = 3;
            messageLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            messageLabel.WordWrap = true;
            styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Blue;
            styleManager.MetroColorParameters =
                new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(
                    System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int) (((byte) (237)))),
                                                                              ((int) (((byte) (142)))),
                                                                              ((int) (((byte) (0))))));
            dontShowAgainCheckBox.BackgroundStyle.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;
            dontShowAgainCheckBox.Location = new System.Drawing.Point(9, 61);
            dontShowAgainCheckBox.Name = StringResources.GetString(5145);
            dontShowAgainCheckBox.Size = new System.Drawing.Size(254, 23);
            dontShowAgainCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            dontShowAgainCheckBox.TabIndex = 4;
            dontShowAgainCheckBox.Text = StringResources.GetString(5178);
            dontShowAgainCheckBox.CheckedChanged += new System.EventHandler(OnDontShowAgainCheckedChanged);
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(376, 92);
            this.Controls.Add(this.dontShowAgainCheckBox);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.downloadButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon) (resources.GetObject(StringResources.GetString(429))));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringResources.GetString(5211);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = StringResources.GetString(5230);
            Load += new System.EventHandler(OnFormLoad);
            ResumeLayout(false);
        }
    }
}
