/*
 * A crash-report dialog that holds user, license, error-log and extra text handed to its
 * constructor, and lets the user add a description, preview the report or send it. Sending builds
 * an HTML mail body from resource-string templates and posts it over SMTP. Previewing builds
 * similar text from a separate set of templates and shows it in a message box. A per-user registry
 * value, read on Load and written by the checkbox, decides whether the dialog closes itself as
 * soon as it loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Rhino;
using System.Net;
using System.Net.Mail;
using DevComponents.DotNetBar;
using System.Globalization;

namespace SurfaceTools
{
    public class CrashReportForm : Form
    {
        private readonly string _userName;
        private readonly string _userEmail;
        private readonly string _licenseDetail;
        private readonly string _userDetail;
        private readonly string _extraInfo;
        /// <summary>
        /// The only mutable report field. It stays null until the text box changes, and while it is
        /// null or empty both the mail and the preview leave out the description section.
        /// </summary>
        private string _description;
        private readonly string _errorLog;
        private System.ComponentModel.IContainer _components;
        private PanelEx _reportPanel;
        private LinkLabel _showInfoLink;
        private ButtonX _closeButton;
        private LabelX _messageLabel;
        private ButtonX _sendButton;
        private StyleManager _styleManager;
        private DevComponents.DotNetBar.Controls.TextBoxX _descriptionTextBox;
        private LabelX _descriptionLabel;
        private CheckBox _disableReportingCheckBox;
        
        /// <summary>
        /// InitializeComponent runs first so the controls and their handlers exist. The strings are
        /// stored without checks, and a null value formats or appends as empty text.
        /// </summary>
        public CrashReportForm(string userName, string userEmail, string userDetail, string licenseDetail, string errorLog, string extraInfo)
        {
            InitializeComponent();
            _userName = userName;
            _userEmail = userEmail;
            _extraInfo = extraInfo;
            _licenseDetail = licenseDetail;
            _userDetail = userDetail;
            _errorLog = errorLog;
        }

        private void SendButton_Click(object sender, EventArgs e)
        {
            SendReport();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Close runs on both the success and the failure path, so the dialog never stays open
        /// after a send attempt. The bare catch turns every exception into the same message box.
        /// </summary>
        private void SendReport()
        {
            try
            {
                MailMessage message = new MailMessage();
                SmtpClient mailClient = new SmtpClient(StringResources.GetString(24895));

                message.From = new MailAddress(StringResources.GetString(16560));
                message.To.Add(StringResources.GetString(16560));

                // Replies go to the user's address. A null or malformed address throws here,
                // inside the try, and leads to the failure path.
                message.ReplyToList.Add(_userEmail);
                // The version is formatted with the invariant culture, so the subject does not
                // change with the user's locale.
                message.Subject = string.Format(StringResources.GetString(24938), MainPlugIn.Instance.Version.ToString(CultureInfo.InvariantCulture));
                message.IsBodyHtml = true;

                // The body is assembled in a fixed order: a timestamp header, the user and license
                // block, the optional wrapped description, the error log, then the extra info.
                // Each value is inserted as it is into the HTML body.
                string messs = string.Format(StringResources.GetString(24989), DateTime.Now);
                messs += string.Format(StringResources.GetString(25004), _userName, _userEmail, _userDetail, _licenseDetail);
                if (!string.IsNullOrEmpty(_description))
                {
                    messs += StringResources.GetString(25063);
                    messs += _description;
                    messs += StringResources.GetString(25140);
                }
                messs += StringResources.GetString(25149);
                messs += _errorLog;
                messs += StringResources.GetString(25230);
                messs += _extraInfo;
                message.Body = messs;

                // Port 587 together with EnableSsl below makes the client upgrade the connection
                // with STARTTLS before it authenticates.
                mailClient.Port = 587;

                mailClient.Credentials = new NetworkCredential(StringResources.GetString(25311), StringResources.GetString(25326));
                mailClient.EnableSsl = true;

                mailClient.Send(message);

                Close();

                RhinoApp.WriteLine(UiStrings.The_report_has_been_send__Thanks_for_your_collaboration_);
            
            }
            catch
            {
                Close();

                MessageBox.Show(UiStrings.Is_not_possible_to_send_the_report_to_Alsatia_developers__Please_check_if_your_computer_is_connected_to_internet_, StringResources.GetString(3509));
            }
        }

        /// <summary>
        /// Builds the preview in the same section order as SendReport but from its own templates.
        /// Nothing is sent and the form stays open.
        /// </summary>
        private void ShowInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string messs = string.Format(StringResources.GetString(25347), DateTime.Now);
            messs += string.Format(StringResources.GetString(25356), _userName, _userEmail, _userDetail, _licenseDetail);
            if (!string.IsNullOrEmpty(_description))
            {
                messs += StringResources.GetString(25403);
                messs += _description;
                messs += StringResources.GetString(25434);
            }

            string messs2 = _errorLog;
            // Works on a copy of the log. Each occurrence of the resource string that closes the
            // description in the mail body is replaced with the string that closes it in this
            // preview.
            messs2 = messs2.Replace(StringResources.GetString(25140), StringResources.GetString(25434));
            messs += StringResources.GetString(25437);
            messs += messs2;
            messs += StringResources.GetString(25472);
            messs += _extraInfo;
            
            MessageBox.Show(messs, UiStrings.Report);
        }

        private void DescriptionTextBox_TextChanged(object sender, EventArgs e)
        {
            _description = _descriptionTextBox.Text;
        }

        private void CrashReportForm_Load(object sender, EventArgs e)
        {
            // Uses the same key that the checkbox writes. If the stored value equals the one the
            // checked state writes, the dialog prints a line and closes during Load, so the user
            // never sees it.
            string value = RegistryStore.ReadUserValue(StringResources.GetString(14420));
            if (value == StringResources.GetString(12000))
            {
                RhinoApp.WriteLine(UiStrings.Alsatia__Sending_crash_report_);
                Close();
            }
        }

        private void DisableReportingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            string key = StringResources.GetString(14420);
            string value;
            // An unchecked box writes one resource value and a checked box writes the value that
            // Load tests for. The change therefore takes effect the next time the dialog loads,
            // not in the current one.
            if (_disableReportingCheckBox.Checked == false)
            {
                value = StringResources.GetString(5298);
            }
            else
            {
                value = StringResources.GetString(12000);
            }
            RegistryStore.WriteUserValue(key, value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires every event handler used above. The panel fills a 516×270
        /// client area with a fixed border and DPI scaling, and resource strings supply the control
        /// names, font family and texts.
        /// </summary>
        private void InitializeComponent()
        {
            _components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrashReportForm));
            _reportPanel = new DevComponents.DotNetBar.PanelEx();
            this._disableReportingCheckBox = new System.Windows.Forms.CheckBox();
            this._descriptionTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this._descriptionLabel = new DevComponents.DotNetBar.LabelX();
            this._showInfoLink = new System.Windows.Forms.LinkLabel();
            this._closeButton = new DevComponents.DotNetBar.ButtonX();
            this._messageLabel = new DevComponents.DotNetBar.LabelX();
            this._sendButton = new DevComponents.DotNetBar.ButtonX();
            _styleManager = new DevComponents.DotNetBar.StyleManager(_components);
            this._reportPanel.SuspendLayout();
            this.SuspendLayout();
            this._reportPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._reportPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._reportPanel.Controls.Add(this._disableReportingCheckBox);
            this._reportPanel.Controls.Add(this._descriptionTextBox);
            this._reportPanel.Controls.Add(this._descriptionLabel);
            this._reportPanel.Controls.Add(this._showInfoLink);
            this._reportPanel.Controls.Add(this._closeButton);
            this._reportPanel.Controls.Add(this._messageLabel);
            this._reportPanel.Controls.Add(this._sendButton);
            this._reportPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._reportPanel.Location = new System.Drawing.Point(0, 0);
            this._reportPanel.Name = StringResources.GetString(25507);
            this._reportPanel.Size = new System.Drawing.Size(516, 270);
            this._reportPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._reportPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._reportPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._reportPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._reportPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._reportPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this._reportPanel.Style.GradientAngle = 90;
            this._reportPanel.TabIndex = 0;
            this._disableReportingCheckBox.AutoSize = true;
            this._disableReportingCheckBox.Font = new System.Drawing.Font(StringResources.GetString(25524), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._disableReportingCheckBox.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this._disableReportingCheckBox.Location = new System.Drawing.Point(73, 242);
            this._disableReportingCheckBox.Name = StringResources.GetString(25537);
            this._disableReportingCheckBox.Size = new System.Drawing.Size(255, 18);
            this._disableReportingCheckBox.TabIndex = 7;
            this._disableReportingCheckBox.Text = StringResources.GetString(25556);
            this._disableReportingCheckBox.UseVisualStyleBackColor = true;
            this._disableReportingCheckBox.CheckedChanged += new System.EventHandler(this.DisableReportingCheckBox_CheckedChanged);
            // 
            // _descriptionTextBox
            // 
            this._descriptionTextBox.Border.Class = StringResources.GetString(168);
            this._descriptionTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._descriptionTextBox.Location = new System.Drawing.Point(73, 80);
            this._descriptionTextBox.Multiline = true;
            this._descriptionTextBox.Name = StringResources.GetString(25627);
            this._descriptionTextBox.Size = new System.Drawing.Size(372, 101);
            this._descriptionTextBox.TabIndex = 6;
            this._descriptionTextBox.WatermarkText = StringResources.GetString(25646);
            this._descriptionTextBox.TextChanged += new System.EventHandler(this.DescriptionTextBox_TextChanged);
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._descriptionLabel.Font = new System.Drawing.Font(StringResources.GetString(25524), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._descriptionLabel.Location = new System.Drawing.Point(73, 61);
            this._descriptionLabel.Name = StringResources.GetString(265);
            this._descriptionLabel.Size = new System.Drawing.Size(372, 19);
            this._descriptionLabel.TabIndex = 5;
            this._descriptionLabel.Text = StringResources.GetString(25769);
            // 
            // _showInfoLink
            // 
            this._showInfoLink.AutoSize = true;
            this._showInfoLink.Font = new System.Drawing.Font(StringResources.GetString(25524), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._showInfoLink.LinkColor = System.Drawing.Color.DimGray;
            this._showInfoLink.Location = new System.Drawing.Point(375, 244);
            this._showInfoLink.Name = StringResources.GetString(341);
            this._showInfoLink.Size = new System.Drawing.Size(131, 14);
            this._showInfoLink.TabIndex = 3;
            this._showInfoLink.TabStop = true;
            this._showInfoLink.Text = StringResources.GetString(25810);
            this._showInfoLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._showInfoLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ShowInfoLink_LinkClicked);
            // 
            // _closeButton
            // 
            this._closeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._closeButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._closeButton.Font = new System.Drawing.Font(StringResources.GetString(25524), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._closeButton.Location = new System.Drawing.Point(262, 187);
            this._closeButton.Name = StringResources.GetString(25851);
            this._closeButton.Size = new System.Drawing.Size(183, 44);
            this._closeButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._closeButton.TabIndex = 2;
            this._closeButton.Text = StringResources.GetString(25868);
            this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // _messageLabel
            // 
            this._messageLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._messageLabel.Font = new System.Drawing.Font(StringResources.GetString(25524), 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._messageLabel.Location = new System.Drawing.Point(12, 8);
            this._messageLabel.Name = StringResources.GetString(305);
            this._messageLabel.Size = new System.Drawing.Size(492, 43);
            this._messageLabel.TabIndex = 1;
            this._messageLabel.Text = StringResources.GetString(25889);
            this._messageLabel.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // _sendButton
            // 
            this._sendButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._sendButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._sendButton.Font = new System.Drawing.Font(StringResources.GetString(25524), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._sendButton.Location = new System.Drawing.Point(73, 187);
            this._sendButton.Name = StringResources.GetString(25976);
            this._sendButton.Size = new System.Drawing.Size(183, 44);
            this._sendButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._sendButton.TabIndex = 0;
            this._sendButton.Text = StringResources.GetString(25993);
            this._sendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // _styleManager
            // 
            this._styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Blue;
            this._styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(516, 270);
            this.Controls.Add(this._reportPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.GetString(429))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.GetString(26056);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.GetString(26073);
            this.Load += new System.EventHandler(this.CrashReportForm_Load);
            this._reportPanel.ResumeLayout(false);
            this._reportPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
