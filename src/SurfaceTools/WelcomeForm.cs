/*
 * Shows a fixed-size welcome dialog inside Rhino whose links run Rhino script commands and whose
 * checkbox records a per-user registry value. Loading the form writes the same value as an
 * unchecked box, so the stored setting matches the checkbox, which starts unchecked. Each toggle
 * of the box then rewrites that value. Closing through OK while the box is checked first shows how
 * to reopen the dialog.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar;
using System.Drawing;

namespace SurfaceTools
{
    /// <summary>
    /// Summary description for WelcomeForm.
    /// </summary>
    public class WelcomeForm : Form
    {
        /// <summary>
        /// Container handed to the style manager in InitializeComponent; Dispose releases it and
        /// whatever it holds.
        /// </summary>
        private IContainer components;
        private DevComponents.DotNetBar.Controls.GroupPanel gettingStartedPanel;
        private DevComponents.DotNetBar.Controls.GroupPanel supportPanel;
        private ButtonX okButton;
        private StyleManager styleManager;
        private DevComponents.DotNetBar.Controls.CheckBoxX dontShowCheckBox;
        private LabelX introLabel;
        private PictureBox gettingStartedPicture;
        private LabelX downloadLinkLabel;
        private LabelX downloadLabel;
        private LabelX bugReportLinkLabel;
        private LabelX textureLinkLabel;
        private LabelX helpLinkLabel;
        private LabelX supportLabel;
        private LabelX tutorialLabel;
        private LabelX helpLabel;
        private PictureBox supportPicture;

        public WelcomeForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Resets the stored setting to the unchecked value each time the form is shown, so an
        /// earlier opt-out is cleared until the box is checked again.
        /// </summary>
        private void WelcomeForm_Load(object sender, EventArgs e)
        {
            RegistryStore.WriteUserValue(StringResources.GetString(15957), StringResources.GetString(5020));
        }

        private void dontShowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Written on every toggle, so unchecking after checking restores the same value Load
            // wrote.
            RegistryStore.WriteUserValue(StringResources.GetString(15957), dontShowCheckBox.Checked ? StringResources.GetString(5027) : StringResources.GetString(5020));
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The reminder appears only on this path; closing from the title bar skips it, though
            // the registry value is already written.
            if (dontShowCheckBox.Checked)
            {
                MessageBox.Show(UiStrings.To_show_this_dialog_again__just_execute_the_command_ClayWelcome_, UiStrings.Alsatia);
            }
            Close();
        }

        private void helpLinkLabel_Click(object sender, EventArgs e)
        {
            // Passing true echoes the script command into Rhino's command history.
            Rhino.RhinoApp.RunScript(StringResources.GetString(15980), true);
        }

        private void downloadLinkLabel_Click(object sender, EventArgs e)
        {
            Rhino.RhinoApp.RunScript(StringResources.GetString(15980), true);
        }

        private void textureLinkLabel_Click(object sender, EventArgs e)
        {
            Rhino.RhinoApp.RunScript(StringResources.GetString(16025), true);
        }

        private void gettingStartedPicture_Click(object sender, EventArgs e)
        {
            Rhino.RhinoApp.RunScript(StringResources.GetString(16104), true);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on the disposing path; the finalizer path skips them.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
            this.gettingStartedPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.introLabel = new DevComponents.DotNetBar.LabelX();
            this.gettingStartedPicture = new System.Windows.Forms.PictureBox();
            this.supportPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.downloadLinkLabel = new DevComponents.DotNetBar.LabelX();
            this.downloadLabel = new DevComponents.DotNetBar.LabelX();
            this.bugReportLinkLabel = new DevComponents.DotNetBar.LabelX();
            this.textureLinkLabel = new DevComponents.DotNetBar.LabelX();
            this.helpLinkLabel = new DevComponents.DotNetBar.LabelX();
            this.supportLabel = new DevComponents.DotNetBar.LabelX();
            this.tutorialLabel = new DevComponents.DotNetBar.LabelX();
            this.helpLabel = new DevComponents.DotNetBar.LabelX();
            this.supportPicture = new System.Windows.Forms.PictureBox();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.dontShowCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.gettingStartedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gettingStartedPicture)).BeginInit();
            this.supportPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.supportPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // gettingStartedPanel
            // 
            this.gettingStartedPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.gettingStartedPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.gettingStartedPanel.Controls.Add(this.introLabel);
            this.gettingStartedPanel.Controls.Add(this.gettingStartedPicture);
            this.gettingStartedPanel.Location = new System.Drawing.Point(11, 7);
            this.gettingStartedPanel.Name = "gettingStartedPanel";
            this.gettingStartedPanel.Size = new System.Drawing.Size(457, 174);
            // 
            // 
            // 
            this.gettingStartedPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.gettingStartedPanel.Style.BackColorGradientAngle = 90;
            this.gettingStartedPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.gettingStartedPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gettingStartedPanel.Style.BorderBottomWidth = 1;
            this.gettingStartedPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.gettingStartedPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gettingStartedPanel.Style.BorderLeftWidth = 1;
            this.gettingStartedPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gettingStartedPanel.Style.BorderRightWidth = 1;
            this.gettingStartedPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.gettingStartedPanel.Style.BorderTopWidth = 1;
            this.gettingStartedPanel.Style.CornerDiameter = 4;
            this.gettingStartedPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.gettingStartedPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.gettingStartedPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.gettingStartedPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.gettingStartedPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.gettingStartedPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.gettingStartedPanel.TabIndex = 0;
            this.gettingStartedPanel.Text = UiStrings.Getting_Started;
            // 
            // introLabel
            // 
            this.introLabel.BackColor = System.Drawing.Color.Transparent;
            this.introLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.introLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.introLabel.Location = new System.Drawing.Point(4, 4);
            this.introLabel.Name = "introLabel";
            this.introLabel.Size = new System.Drawing.Size(444, 23);
            this.introLabel.TabIndex = 1;
            this.introLabel.Text = "Click on any of the following links to learn more about using Alsatia!";
            this.introLabel.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // gettingStartedPicture
            // 
            this.gettingStartedPicture.BackColor = System.Drawing.Color.Transparent;
            this.gettingStartedPicture.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gettingStartedPicture.BackgroundImage")));
            this.gettingStartedPicture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.gettingStartedPicture.Location = new System.Drawing.Point(0, 19);
            this.gettingStartedPicture.Name = "gettingStartedPicture";
            this.gettingStartedPicture.Size = new System.Drawing.Size(451, 131);
            this.gettingStartedPicture.TabIndex = 0;
            this.gettingStartedPicture.TabStop = false;
            this.gettingStartedPicture.Click += new System.EventHandler(this.gettingStartedPicture_Click);
            // 
            // supportPanel
            // 
            this.supportPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.supportPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.supportPanel.Controls.Add(this.downloadLinkLabel);
            this.supportPanel.Controls.Add(this.downloadLabel);
            this.supportPanel.Controls.Add(this.bugReportLinkLabel);
            this.supportPanel.Controls.Add(this.textureLinkLabel);
            this.supportPanel.Controls.Add(this.helpLinkLabel);
            this.supportPanel.Controls.Add(this.supportLabel);
            this.supportPanel.Controls.Add(this.tutorialLabel);
            this.supportPanel.Controls.Add(this.helpLabel);
            this.supportPanel.Controls.Add(this.supportPicture);
            this.supportPanel.Location = new System.Drawing.Point(11, 187);
            this.supportPanel.Name = "supportPanel";
            this.supportPanel.Size = new System.Drawing.Size(457, 174);
            // 
            // 
            // 
            this.supportPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.supportPanel.Style.BackColorGradientAngle = 90;
            this.supportPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.supportPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.supportPanel.Style.BorderBottomWidth = 1;
            this.supportPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.supportPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.supportPanel.Style.BorderLeftWidth = 1;
            this.supportPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.supportPanel.Style.BorderRightWidth = 1;
            this.supportPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.supportPanel.Style.BorderTopWidth = 1;
            this.supportPanel.Style.CornerDiameter = 4;
            this.supportPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.supportPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.supportPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.supportPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.supportPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.supportPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.supportPanel.TabIndex = 1;
            this.supportPanel.Text = UiStrings.Support;
            // 
            // downloadLinkLabel
            // 
            this.downloadLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.downloadLinkLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.downloadLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.downloadLinkLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.downloadLinkLabel.Location = new System.Drawing.Point(261, 59);
            this.downloadLinkLabel.Name = "downloadLinkLabel";
            this.downloadLinkLabel.Size = new System.Drawing.Size(168, 18);
            this.downloadLinkLabel.TabIndex = 10;
            this.downloadLinkLabel.Text = "Download Latest Version";
            this.downloadLinkLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.downloadLinkLabel.WordWrap = true;
            this.downloadLinkLabel.Click += new System.EventHandler(this.downloadLinkLabel_Click);
            // 
            // downloadLabel
            // 
            this.downloadLabel.BackColor = System.Drawing.Color.Transparent;
            this.downloadLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.downloadLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.downloadLabel.Location = new System.Drawing.Point(199, 59);
            this.downloadLabel.Name = "downloadLabel";
            this.downloadLabel.Size = new System.Drawing.Size(56, 18);
            this.downloadLabel.TabIndex = 9;
            this.downloadLabel.Text = "Download";
            this.downloadLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.downloadLabel.WordWrap = true;
            // 
            // bugReportLinkLabel
            // 
            this.bugReportLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.bugReportLinkLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bugReportLinkLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bugReportLinkLabel.Location = new System.Drawing.Point(261, 107);
            this.bugReportLinkLabel.Name = "bugReportLinkLabel";
            this.bugReportLinkLabel.Size = new System.Drawing.Size(130, 18);
            this.bugReportLinkLabel.TabIndex = 8;
            this.bugReportLinkLabel.Text = "Bug Report or Ideas";
            this.bugReportLinkLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.bugReportLinkLabel.WordWrap = true;
            // 
            // textureLinkLabel
            // 
            this.textureLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.textureLinkLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textureLinkLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textureLinkLabel.Location = new System.Drawing.Point(261, 83);
            this.textureLinkLabel.Name = "textureLinkLabel";
            this.textureLinkLabel.Size = new System.Drawing.Size(188, 18);
            this.textureLinkLabel.TabIndex = 7;
            this.textureLinkLabel.Text = "How to set your rendering texture";
            this.textureLinkLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.textureLinkLabel.WordWrap = true;
            this.textureLinkLabel.Click += new System.EventHandler(this.textureLinkLabel_Click);
            // 
            // helpLinkLabel
            // 
            this.helpLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.helpLinkLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.helpLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.helpLinkLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpLinkLabel.Location = new System.Drawing.Point(261, 35);
            this.helpLinkLabel.Name = "helpLinkLabel";
            this.helpLinkLabel.Size = new System.Drawing.Size(130, 18);
            this.helpLinkLabel.TabIndex = 6;
            this.helpLinkLabel.Text = "Getting Alsatia Help";
            this.helpLinkLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.helpLinkLabel.WordWrap = true;
            this.helpLinkLabel.Click += new System.EventHandler(this.helpLinkLabel_Click);
            // 
            // supportLabel
            // 
            this.supportLabel.BackColor = System.Drawing.Color.Transparent;
            this.supportLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.supportLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.supportLabel.Location = new System.Drawing.Point(199, 107);
            this.supportLabel.Name = "supportLabel";
            this.supportLabel.Size = new System.Drawing.Size(56, 18);
            this.supportLabel.TabIndex = 5;
            this.supportLabel.Text = "Support";
            this.supportLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.supportLabel.WordWrap = true;
            // 
            // tutorialLabel
            // 
            this.tutorialLabel.BackColor = System.Drawing.Color.Transparent;
            this.tutorialLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tutorialLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tutorialLabel.Location = new System.Drawing.Point(199, 83);
            this.tutorialLabel.Name = "tutorialLabel";
            this.tutorialLabel.Size = new System.Drawing.Size(56, 18);
            this.tutorialLabel.TabIndex = 4;
            this.tutorialLabel.Text = "Tutorial";
            this.tutorialLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.tutorialLabel.WordWrap = true;
            // 
            // helpLabel
            // 
            this.helpLabel.BackColor = System.Drawing.Color.Transparent;
            this.helpLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.helpLabel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpLabel.Location = new System.Drawing.Point(199, 35);
            this.helpLabel.Name = "helpLabel";
            this.helpLabel.Size = new System.Drawing.Size(56, 18);
            this.helpLabel.TabIndex = 3;
            this.helpLabel.Text = "Help";
            this.helpLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.helpLabel.WordWrap = true;
            // 
            // supportPicture
            // 
            this.supportPicture.BackColor = System.Drawing.Color.Transparent;
            this.supportPicture.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("supportPicture.BackgroundImage")));
            this.supportPicture.Location = new System.Drawing.Point(4, 3);
            this.supportPicture.Name = "supportPicture";
            this.supportPicture.Size = new System.Drawing.Size(188, 139);
            this.supportPicture.TabIndex = 1;
            this.supportPicture.TabStop = false;
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.Location = new System.Drawing.Point(377, 368);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 29);
            this.okButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // styleManager
            // 
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            // 
            // dontShowCheckBox
            // 
            this.dontShowCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dontShowCheckBox.Location = new System.Drawing.Point(13, 371);
            this.dontShowCheckBox.Name = "dontShowCheckBox";
            this.dontShowCheckBox.Size = new System.Drawing.Size(356, 23);
            this.dontShowCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dontShowCheckBox.TabIndex = 3;
            this.dontShowCheckBox.Text = "Don\'t show this window when opening Rhino";
            this.dontShowCheckBox.CheckedChanged += new System.EventHandler(this.dontShowCheckBox_CheckedChanged);
            // 
            // WelcomeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(478, 404);
            this.Controls.Add(this.dontShowCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.supportPanel);
            this.Controls.Add(this.gettingStartedPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WelcomeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Welcome to Alsatia!";
            this.Load += new System.EventHandler(this.WelcomeForm_Load);
            this.gettingStartedPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gettingStartedPicture)).EndInit();
            this.supportPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.supportPicture)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion
    }
}
