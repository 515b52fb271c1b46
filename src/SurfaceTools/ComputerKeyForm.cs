/*
 * Shows a license dialog that displays the machine name and re-checks the license whenever the key
 * box changes. The typed text becomes the shared LicenseManager's computer key, its status is
 * refreshed, and the dialog beeps and closes once the manager reports a valid license. A link runs
 * a Rhino script that opens a web page for getting a key.
 */
using System;
using QlmLicenseLib;
using DevComponents.DotNetBar.Controls;
using Rhino;

namespace SurfaceTools
{
    public class ComputerKeyForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Passed in by the caller, so key changes made here stay on that manager after the form
        /// closes.
        /// </summary>
        private LicenseManager licenseManager;

        //UI
        private System.ComponentModel.IContainer components;
        private TextBoxX serialKeyTextBox;
        private TextBoxX computerKeyTextBox;
        private DevComponents.DotNetBar.LabelX serialKeyLabel;
        private DevComponents.DotNetBar.LabelX computerKeyLabel;
        private System.Windows.Forms.LinkLabel getKeyLinkLabel;

        public ComputerKeyForm(LicenseManager manager)
        {
            this.licenseManager = manager;
            this.InitializeComponent();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // The read-only box is filled at load time with the current machine name.
            this.computerKeyTextBox.Text = System.Environment.MachineName;
        }
        private void OnSerialKeyTextChanged(object sender, EventArgs e)
        {
            string licenseKey = this.serialKeyTextBox.Text;
            // Each edit sends the whole current text, so a partly typed key is also tried; the
            // status is refreshed before validity is checked.
            this.licenseManager.ComputerKey = licenseKey;
            string s = this.licenseManager.RefreshLicenseStatus();
            
            if (this.licenseManager.IsLicenseValid())
            {
                System.Media.SystemSounds.Beep.Play();
                this.Close();
            }
        }

        private void OnGetKeyLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The script asks the operating system shell to open the page.
            const string script = "RunPythonScript \"import os;website='http://rhinocommunity.com/resource/86?license=Alsatia';os.system('start {}'.format(website))\"";
            bool started = RhinoApp.RunScript(script, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputerKeyForm));
            this.serialKeyTextBox = new TextBoxX();
            this.computerKeyTextBox = new TextBoxX();
            this.serialKeyLabel = new DevComponents.DotNetBar.LabelX();
            this.computerKeyLabel = new DevComponents.DotNetBar.LabelX();
            this.getKeyLinkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // SerialKeyTextbox
            this.serialKeyTextBox.Border.Class = StringResources.GetString(168);
            this.serialKeyTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.serialKeyTextBox.Location = new System.Drawing.Point(127, 39);
            this.serialKeyTextBox.Name = "SerialKeyTextBox";
            this.serialKeyTextBox.Size = new System.Drawing.Size(264, 20);
            this.serialKeyTextBox.TabIndex = 13;
            this.serialKeyTextBox.WatermarkText = UiStrings.Please_type_your_Computer_Key;
            this.serialKeyTextBox.TextChanged += this.OnSerialKeyTextChanged;
            // ComputerKeyTextBox
            this.computerKeyTextBox.Border.Class = StringResources.GetString(168);
            this.computerKeyTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.computerKeyTextBox.Enabled = false;
            this.computerKeyTextBox.Location = new System.Drawing.Point(127, 13);
            this.computerKeyTextBox.Name = "ComputerKeyTextBox";
            this.computerKeyTextBox.Size = new System.Drawing.Size(264, 20);
            this.computerKeyTextBox.TabIndex = 12;
            // labelX1
            this.serialKeyLabel.BackColor = System.Drawing.Color.Transparent;
            this.serialKeyLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.serialKeyLabel.Location = new System.Drawing.Point(12, 38);
            this.serialKeyLabel.Name = "labelX1";
            this.serialKeyLabel.Size = new System.Drawing.Size(75, 20);
            this.serialKeyLabel.TabIndex = 14;
            this.serialKeyLabel.Text = "Serial Key:";
            // labelX2
            this.computerKeyLabel.BackColor = System.Drawing.Color.Transparent;
            this.computerKeyLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.computerKeyLabel.Location = new System.Drawing.Point(12, 12);
            this.computerKeyLabel.Name = "labelX2";
            this.computerKeyLabel.Size = new System.Drawing.Size(75, 20);
            this.computerKeyLabel.TabIndex = 11;
            this.computerKeyLabel.Text = "Computer Key:";
            // linkLabel1
            this.getKeyLinkLabel.Location = new System.Drawing.Point(12, 65);
            this.getKeyLinkLabel.Name = "linkLabel1";
            this.getKeyLinkLabel.Size = new System.Drawing.Size(379, 23);
            this.getKeyLinkLabel.TabIndex = 15;
            this.getKeyLinkLabel.TabStop = true;
            this.getKeyLinkLabel.Text = @"Don't have a valid Serial Key? Click here to get one.";
            this.getKeyLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.getKeyLinkLabel.LinkClicked += this.OnGetKeyLinkClicked;
            // LicenseDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(400, 95);
            this.Controls.Add(this.getKeyLinkLabel);
            this.Controls.Add(this.serialKeyTextBox);
            this.Controls.Add(this.computerKeyTextBox);
            this.Controls.Add(this.serialKeyLabel);
            this.Controls.Add(this.computerKeyLabel);
            this.Icon = (System.Drawing.Icon)resources.GetObject("AboutAlsatia.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "License Manager";
            this.Load += this.OnFormLoad;
            this.ResumeLayout(false);

        }


    }
}
