namespace SurfaceTools
{
    partial class LicenseInfoControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupPanelLicense = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelLicenseValidity = new DevComponents.DotNetBar.LabelX();
            this.labelValidityCaption = new DevComponents.DotNetBar.LabelX();
            this.labelMessage = new DevComponents.DotNetBar.LabelX();
            this.labelMessageCaption = new DevComponents.DotNetBar.LabelX();
            this.labelAddress = new DevComponents.DotNetBar.LabelX();
            this.labelAddressCaption = new DevComponents.DotNetBar.LabelX();
            this.labelPhone = new DevComponents.DotNetBar.LabelX();
            this.labelPhoneCaption = new DevComponents.DotNetBar.LabelX();
            this.labelEmail = new DevComponents.DotNetBar.LabelX();
            this.labelCompanyName = new DevComponents.DotNetBar.LabelX();
            this.labelUserName = new DevComponents.DotNetBar.LabelX();
            this.labelEmailCaption = new DevComponents.DotNetBar.LabelX();
            this.labelCompanyNameCaption = new DevComponents.DotNetBar.LabelX();
            this.labelUserNameCaption = new DevComponents.DotNetBar.LabelX();
            this.buttonXRelease = new DevComponents.DotNetBar.ButtonX();
            this.buttonXActivate = new DevComponents.DotNetBar.ButtonX();
            this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.groupPanelLicense.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupPanelLicense
            // 
            this.groupPanelLicense.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupPanelLicense.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelLicense.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.groupPanelLicense.Controls.Add(this.labelLicenseValidity);
            this.groupPanelLicense.Controls.Add(this.labelValidityCaption);
            this.groupPanelLicense.Controls.Add(this.labelMessage);
            this.groupPanelLicense.Controls.Add(this.labelMessageCaption);
            this.groupPanelLicense.Controls.Add(this.labelAddress);
            this.groupPanelLicense.Controls.Add(this.labelAddressCaption);
            this.groupPanelLicense.Controls.Add(this.labelPhone);
            this.groupPanelLicense.Controls.Add(this.labelPhoneCaption);
            this.groupPanelLicense.Controls.Add(this.labelEmail);
            this.groupPanelLicense.Controls.Add(this.labelCompanyName);
            this.groupPanelLicense.Controls.Add(this.labelUserName);
            this.groupPanelLicense.Controls.Add(this.labelEmailCaption);
            this.groupPanelLicense.Controls.Add(this.labelCompanyNameCaption);
            this.groupPanelLicense.Controls.Add(this.labelUserNameCaption);
            this.groupPanelLicense.Location = new System.Drawing.Point(6, 3);
            this.groupPanelLicense.Name = StringResources.GetString(12434);
            this.groupPanelLicense.Size = new System.Drawing.Size(631, 251);
            this.groupPanelLicense.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelLicense.Style.BackColorGradientAngle = 90;
            this.groupPanelLicense.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelLicense.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelLicense.Style.BorderBottomWidth = 1;
            this.groupPanelLicense.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelLicense.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelLicense.Style.BorderLeftWidth = 1;
            this.groupPanelLicense.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelLicense.Style.BorderRightWidth = 1;
            this.groupPanelLicense.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelLicense.Style.BorderTopWidth = 1;
            this.groupPanelLicense.Style.CornerDiameter = 4;
            this.groupPanelLicense.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelLicense.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelLicense.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelLicense.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelLicense.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelLicense.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelLicense.TabIndex = 4;
            this.groupPanelLicense.Text = StringResources.GetString(13888);
            // 
            // labelLicenseValidity
            // 
            this.labelLicenseValidity.BackColor = System.Drawing.Color.Transparent;
            this.labelLicenseValidity.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelLicenseValidity.Font = new System.Drawing.Font(StringResources.GetString(4854), 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLicenseValidity.Location = new System.Drawing.Point(135, 113);
            this.labelLicenseValidity.Name = StringResources.GetString(13921);
            this.labelLicenseValidity.Size = new System.Drawing.Size(487, 16);
            this.labelLicenseValidity.TabIndex = 40;
            this.labelLicenseValidity.Text = StringResources.GetString(4894);
            this.labelLicenseValidity.WordWrap = true;
            // 
            // labelValidityCaption
            // 
            this.labelValidityCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelValidityCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelValidityCaption.Location = new System.Drawing.Point(12, 113);
            this.labelValidityCaption.Name = StringResources.GetString(12584);
            this.labelValidityCaption.Size = new System.Drawing.Size(92, 16);
            this.labelValidityCaption.TabIndex = 39;
            this.labelValidityCaption.Text = StringResources.GetString(13954);
            this.labelValidityCaption.WordWrap = true;
            // 
            // labelMessage
            // 
            this.labelMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelMessage.Font = new System.Drawing.Font(StringResources.GetString(4854), 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.Location = new System.Drawing.Point(135, 138);
            this.labelMessage.Name = StringResources.GetString(13979);
            this.labelMessage.Size = new System.Drawing.Size(487, 75);
            this.labelMessage.TabIndex = 38;
            this.labelMessage.Text = StringResources.GetString(4894);
            this.labelMessage.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelMessage.WordWrap = true;
            // 
            // labelMessageCaption
            // 
            this.labelMessageCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelMessageCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelMessageCaption.Location = new System.Drawing.Point(12, 138);
            this.labelMessageCaption.Name = StringResources.GetString(12727);
            this.labelMessageCaption.Size = new System.Drawing.Size(92, 16);
            this.labelMessageCaption.TabIndex = 37;
            this.labelMessageCaption.Text = StringResources.GetString(14008);
            this.labelMessageCaption.WordWrap = true;
            // 
            // labelAddress
            // 
            this.labelAddress.BackColor = System.Drawing.Color.Transparent;
            this.labelAddress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelAddress.Font = new System.Drawing.Font(StringResources.GetString(4854), 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAddress.Location = new System.Drawing.Point(135, 91);
            this.labelAddress.Name = StringResources.GetString(14037);
            this.labelAddress.Size = new System.Drawing.Size(487, 16);
            this.labelAddress.TabIndex = 36;
            this.labelAddress.Text = StringResources.GetString(4894);
            this.labelAddress.WordWrap = true;
            // 
            // labelAddressCaption
            // 
            this.labelAddressCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelAddressCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelAddressCaption.Location = new System.Drawing.Point(12, 91);
            this.labelAddressCaption.Name = StringResources.GetString(12697);
            this.labelAddressCaption.Size = new System.Drawing.Size(92, 16);
            this.labelAddressCaption.TabIndex = 35;
            this.labelAddressCaption.Text = StringResources.GetString(12712);
            this.labelAddressCaption.WordWrap = true;
            // 
            // labelPhone
            // 
            this.labelPhone.BackColor = System.Drawing.Color.Transparent;
            this.labelPhone.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelPhone.Font = new System.Drawing.Font(StringResources.GetString(4854), 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPhone.Location = new System.Drawing.Point(135, 69);
            this.labelPhone.Name = StringResources.GetString(14062);
            this.labelPhone.Size = new System.Drawing.Size(487, 16);
            this.labelPhone.TabIndex = 34;
            this.labelPhone.Text = StringResources.GetString(4894);
            this.labelPhone.WordWrap = true;
            // 
            // labelPhoneCaption
            // 
            this.labelPhoneCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelPhoneCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelPhoneCaption.Location = new System.Drawing.Point(12, 69);
            this.labelPhoneCaption.Name = StringResources.GetString(265);
            this.labelPhoneCaption.Size = new System.Drawing.Size(92, 16);
            this.labelPhoneCaption.TabIndex = 33;
            this.labelPhoneCaption.Text = StringResources.GetString(12599);
            this.labelPhoneCaption.WordWrap = true;
            // 
            // labelEmail
            // 
            this.labelEmail.BackColor = System.Drawing.Color.Transparent;
            this.labelEmail.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelEmail.Font = new System.Drawing.Font(StringResources.GetString(4854), 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEmail.Location = new System.Drawing.Point(135, 47);
            this.labelEmail.Name = StringResources.GetString(14083);
            this.labelEmail.Size = new System.Drawing.Size(487, 16);
            this.labelEmail.TabIndex = 32;
            this.labelEmail.Text = StringResources.GetString(4894);
            this.labelEmail.WordWrap = true;
            // 
            // labelCompanyName
            // 
            this.labelCompanyName.BackColor = System.Drawing.Color.Transparent;
            this.labelCompanyName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelCompanyName.Font = new System.Drawing.Font(StringResources.GetString(4854), 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCompanyName.Location = new System.Drawing.Point(135, 25);
            this.labelCompanyName.Name = StringResources.GetString(14104);
            this.labelCompanyName.Size = new System.Drawing.Size(487, 16);
            this.labelCompanyName.TabIndex = 31;
            this.labelCompanyName.Text = StringResources.GetString(4894);
            this.labelCompanyName.WordWrap = true;
            // 
            // labelUserName
            // 
            this.labelUserName.BackColor = System.Drawing.Color.Transparent;
            this.labelUserName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelUserName.Font = new System.Drawing.Font(StringResources.GetString(4854), 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUserName.Location = new System.Drawing.Point(135, 3);
            this.labelUserName.Name = StringResources.GetString(14129);
            this.labelUserName.Size = new System.Drawing.Size(487, 16);
            this.labelUserName.TabIndex = 30;
            this.labelUserName.Text = StringResources.GetString(4894);
            this.labelUserName.WordWrap = true;
            // 
            // labelEmailCaption
            // 
            this.labelEmailCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelEmailCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelEmailCaption.Location = new System.Drawing.Point(12, 47);
            this.labelEmailCaption.Name = StringResources.GetString(14148);
            this.labelEmailCaption.Size = new System.Drawing.Size(92, 16);
            this.labelEmailCaption.TabIndex = 28;
            this.labelEmailCaption.Text = StringResources.GetString(12742);
            this.labelEmailCaption.WordWrap = true;
            // 
            // labelCompanyNameCaption
            // 
            this.labelCompanyNameCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelCompanyNameCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelCompanyNameCaption.Location = new System.Drawing.Point(12, 25);
            this.labelCompanyNameCaption.Name = StringResources.GetString(14165);
            this.labelCompanyNameCaption.Size = new System.Drawing.Size(114, 16);
            this.labelCompanyNameCaption.TabIndex = 27;
            this.labelCompanyNameCaption.Text = StringResources.GetString(14182);
            this.labelCompanyNameCaption.WordWrap = true;
            // 
            // labelUserNameCaption
            // 
            this.labelUserNameCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelUserNameCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelUserNameCaption.Location = new System.Drawing.Point(12, 3);
            this.labelUserNameCaption.Name = StringResources.GetString(14217);
            this.labelUserNameCaption.Size = new System.Drawing.Size(92, 16);
            this.labelUserNameCaption.TabIndex = 26;
            this.labelUserNameCaption.Text = StringResources.GetString(14234);
            this.labelUserNameCaption.WordWrap = true;
            // 
            // buttonXRelease
            // 
            this.buttonXRelease.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXRelease.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonXRelease.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXRelease.Location = new System.Drawing.Point(328, 260);
            this.buttonXRelease.Name = StringResources.GetString(14253);
            this.buttonXRelease.Size = new System.Drawing.Size(151, 30);
            this.buttonXRelease.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXRelease.TabIndex = 38;
            this.buttonXRelease.Text = StringResources.GetString(14280);
            this.buttonXRelease.Click += new System.EventHandler(this.buttonXRelease_Click);
            // 
            // buttonXActivate
            // 
            this.buttonXActivate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXActivate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonXActivate.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXActivate.Location = new System.Drawing.Point(485, 260);
            this.buttonXActivate.Name = StringResources.GetString(14311);
            this.buttonXActivate.Size = new System.Drawing.Size(151, 30);
            this.buttonXActivate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXActivate.TabIndex = 39;
            this.buttonXActivate.Text = StringResources.GetString(14352);
            this.buttonXActivate.Click += new System.EventHandler(this.buttonXActivate_Click);
            // 
            // styleManager
            // 
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            // 
            // LicenseInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.buttonXActivate);
            this.Controls.Add(this.buttonXRelease);
            this.Controls.Add(this.groupPanelLicense);
            this.Name = StringResources.GetString(14383);
            this.Size = new System.Drawing.Size(641, 368);
            this.Load += new System.EventHandler(this.LicenseInfoControl_Load);
            this.groupPanelLicense.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelLicense;
        private DevComponents.DotNetBar.LabelX labelEmail;
        private DevComponents.DotNetBar.LabelX labelCompanyName;
        private DevComponents.DotNetBar.LabelX labelUserName;
        private DevComponents.DotNetBar.LabelX labelEmailCaption;
        private DevComponents.DotNetBar.LabelX labelCompanyNameCaption;
        private DevComponents.DotNetBar.LabelX labelUserNameCaption;
        private DevComponents.DotNetBar.LabelX labelAddress;
        private DevComponents.DotNetBar.LabelX labelAddressCaption;
        private DevComponents.DotNetBar.LabelX labelPhone;
        private DevComponents.DotNetBar.LabelX labelPhoneCaption;
        private DevComponents.DotNetBar.ButtonX buttonXRelease;
        private DevComponents.DotNetBar.ButtonX buttonXActivate;
        private DevComponents.DotNetBar.LabelX labelMessage;
        private DevComponents.DotNetBar.LabelX labelMessageCaption;
        private DevComponents.DotNetBar.LabelX labelLicenseValidity;
        private DevComponents.DotNetBar.LabelX labelValidityCaption;
        private DevComponents.DotNetBar.StyleManager styleManager;
    }
}
