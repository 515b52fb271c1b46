namespace SurfaceTools
{
  using System;

  using DevComponents.Editors;

  using DevComponents.DotNetBar;
  using DevComponents.DotNetBar.Controls;
  using DevComponents.DotNetBar.Metro;
  using DevComponents.DotNetBar.Validator;

  using System.Collections.Generic;

  using System.Drawing;

  using System.Windows.Forms;
  using QlmLicenseLib;

  public partial class ActivationForm : Form
  {
    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.Components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ActivationForm ) );
      this.Styles = new DevComponents.DotNetBar.StyleManager( this.Components );
      this.LicensedOption = new System.Windows.Forms.RadioButton();
      this.ActivateOption = new System.Windows.Forms.RadioButton();
      this.KeyEntryOption = new System.Windows.Forms.RadioButton();
      this.HeaderPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.ActivationCodeBox = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.ActivationCodeLabel = new DevComponents.DotNetBar.LabelX();
      this.ActivationStatusIcon = new System.Windows.Forms.PictureBox();
      this.ActivationPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.FormStatusIcon = new System.Windows.Forms.PictureBox();
      this.SerialBox = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.SerialHintLabel = new DevComponents.DotNetBar.LabelX();
      this.ProductComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
      this.ProductItem = new DevComponents.Editors.ComboItem();
      this.EmailBox = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.CompanyBox = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.NameBox = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.ProductLabel = new DevComponents.DotNetBar.LabelX();
      this.CompanyLabel = new DevComponents.DotNetBar.LabelX();
      this.EmailLabel = new DevComponents.DotNetBar.LabelX();
      this.ProgressLabel = new DevComponents.DotNetBar.LabelX();
      this.SerialLabel = new DevComponents.DotNetBar.LabelX();
      this.Validator = new DevComponents.DotNetBar.Validator.SuperValidator();
      this.EmailValidator = new DevComponents.DotNetBar.Validator.RegularExpressionValidator();
      this.Errors = new System.Windows.Forms.ErrorProvider( this.Components );
      this.FieldHighlighter = new DevComponents.DotNetBar.Validator.Highlighter();
      this.OnlineActivateButton = new DevComponents.DotNetBar.ButtonX();
      this.ContinueButton = new DevComponents.DotNetBar.ButtonX();
      this.ActivateButton = new DevComponents.DotNetBar.ButtonX();
      this.CloseButton = new DevComponents.DotNetBar.ButtonX();
      this.StatusPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.RecheckButton = new DevComponents.DotNetBar.ButtonX();
      this.ProgressBar = new DevComponents.DotNetBar.Controls.ProgressBarX();
      this.ResultLabel = new DevComponents.DotNetBar.LabelX();
      this.ResultIcon = new System.Windows.Forms.PictureBox();
      this.ContentPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.HeaderPanel.SuspendLayout();
      (( System.ComponentModel.ISupportInitialize )( this.ActivationStatusIcon )).BeginInit();
      this.ActivationPanel.SuspendLayout();
      (( System.ComponentModel.ISupportInitialize )( this.FormStatusIcon )).BeginInit();
      (( System.ComponentModel.ISupportInitialize )( this.Errors )).BeginInit();
      this.StatusPanel.SuspendLayout();
      (( System.ComponentModel.ISupportInitialize )( this.ResultIcon )).BeginInit();
      this.ContentPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // Styles
      // 
      this.Styles.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
      this.Styles.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters( System.Drawing.Color.White, System.Drawing.Color.FromArgb( 237, 142, 0 ) );
      // 
      // LicensedOption
      // 
      this.LicensedOption.AutoSize = true;
      this.LicensedOption.BackColor = System.Drawing.Color.Transparent;
      this.LicensedOption.Location = new System.Drawing.Point( 16, 88 );
      this.LicensedOption.Name = "rb_select_product_key";
      this.LicensedOption.Size = new System.Drawing.Size( 44, 17 );
      this.LicensedOption.TabIndex = 7;
      this.LicensedOption.Text = "Select";
      this.LicensedOption.UseVisualStyleBackColor = false;
      this.LicensedOption.CheckedChanged += new System.EventHandler( this.OnWebActivationClicked );
      // 
      // ActivateOption
      // 
      this.ActivateOption.AutoSize = true;
      this.ActivateOption.BackColor = System.Drawing.Color.Transparent;
      this.ActivateOption.Checked = true;
      this.ActivateOption.Location = new System.Drawing.Point( 16, 8 );
      this.ActivateOption.Name = "rb_start_eval";
      this.ActivateOption.Size = new System.Drawing.Size( 112, 17 );
      this.ActivateOption.TabIndex = 5;
      this.ActivateOption.TabStop = true;
      this.ActivateOption.Text = UiStrings.Evaluation_version;
      this.ActivateOption.UseVisualStyleBackColor = false;
      this.ActivateOption.CheckedChanged += new System.EventHandler( this.OnActivateOptionChecked );
      // 
      // KeyEntryOption
      // 
      this.KeyEntryOption.AutoSize = true;
      this.KeyEntryOption.BackColor = System.Drawing.Color.Transparent;
      this.KeyEntryOption.Location = new System.Drawing.Point( 16, 33 );
      this.KeyEntryOption.Name = "rb_select_eval";
      this.KeyEntryOption.Size = new System.Drawing.Size( 132, 17 );
      this.KeyEntryOption.TabIndex = 6;
      this.KeyEntryOption.Text = UiStrings.I_have_my_Product_Key;
      this.KeyEntryOption.UseVisualStyleBackColor = false;
      this.KeyEntryOption.CheckedChanged += new System.EventHandler( this.OnKeyEntryChecked );
      // 
      // HeaderPanel
      // 
      this.HeaderPanel.CanvasColor = System.Drawing.SystemColors.Control;
      this.HeaderPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.HeaderPanel.Controls.Add( this.ActivationCodeBox );
      this.HeaderPanel.Controls.Add( this.ActivationCodeLabel );
      this.HeaderPanel.Controls.Add( this.ActivationStatusIcon );
      this.HeaderPanel.Controls.Add( this.ActivateOption );
      this.HeaderPanel.Controls.Add( this.LicensedOption );
      this.HeaderPanel.Controls.Add( this.KeyEntryOption );
      this.HeaderPanel.DisabledBackColor = System.Drawing.Color.Empty;
      this.HeaderPanel.Location = new System.Drawing.Point( 3, 3 );
      this.HeaderPanel.Name = "gp_package";
      this.HeaderPanel.Size = new System.Drawing.Size( 475, 129 );
      this.HeaderPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.HeaderPanel.Style.BackColorGradientAngle = 90;
      this.HeaderPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.HeaderPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.HeaderPanel.Style.BorderBottomWidth = 1;
      this.HeaderPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.HeaderPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.HeaderPanel.Style.BorderLeftWidth = 1;
      this.HeaderPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.HeaderPanel.Style.BorderRightWidth = 1;
      this.HeaderPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.HeaderPanel.Style.BorderTopWidth = 1;
      this.HeaderPanel.Style.CornerDiameter = 4;
      this.HeaderPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.HeaderPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.HeaderPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.HeaderPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
      this.HeaderPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.HeaderPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.HeaderPanel.TabIndex = 9;
      this.HeaderPanel.Text = "Choose";
      // 
      // ActivationCodeBox
      // 
      this.ActivationCodeBox.Border.Class = "TextBoxBorder";
      this.ActivationCodeBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ActivationCodeBox.Location = new System.Drawing.Point( 60, 57 );
      this.ActivationCodeBox.Name = "tb_product_key";
      this.ActivationCodeBox.Size = new System.Drawing.Size( 406, 20 );
      this.ActivationCodeBox.TabIndex = ClientPadding;
      this.ActivationCodeBox.Visible = false;
      this.ActivationCodeBox.TextChanged += new System.EventHandler( this.OnKeyTextChanged );
      // 
      // ActivationCodeLabel
      // 
      this.ActivationCodeLabel.BackColor = System.Drawing.Color.Transparent;
      this.ActivationCodeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ActivationCodeLabel.Location = new System.Drawing.Point( 3, 56 );
      this.ActivationCodeLabel.Name = "lblx_pk";
      this.ActivationCodeLabel.Size = new System.Drawing.Size( 51, 20 );
      this.ActivationCodeLabel.TabIndex = 11;
      this.ActivationCodeLabel.Text = "Product key";
      this.ActivationCodeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
      this.ActivationCodeLabel.Visible = false;
      // 
      // ActivationStatusIcon
      // 
      this.ActivationStatusIcon.BackColor = System.Drawing.Color.Transparent;
      this.ActivationStatusIcon.Location = new System.Drawing.Point( 444, 3 );
      this.ActivationStatusIcon.Name = "pbox_date_eval";
      this.ActivationStatusIcon.Size = new System.Drawing.Size( 22, 22 );
      this.ActivationStatusIcon.TabIndex = 9;
      this.ActivationStatusIcon.TabStop = false;
      this.ActivationStatusIcon.Click += new System.EventHandler( this.ShowDiagnostics );
      // 
      // ActivationPanel
      // 
      this.ActivationPanel.CanvasColor = System.Drawing.SystemColors.Control;
      this.ActivationPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.ActivationPanel.Controls.Add( this.FormStatusIcon );
      this.ActivationPanel.Controls.Add( this.SerialBox );
      this.ActivationPanel.Controls.Add( this.SerialHintLabel );
      this.ActivationPanel.Controls.Add( this.ProductComboBox );
      this.ActivationPanel.Controls.Add( this.EmailBox );
      this.ActivationPanel.Controls.Add( this.CompanyBox );
      this.ActivationPanel.Controls.Add( this.NameBox );
      this.ActivationPanel.Controls.Add( this.ProductLabel );
      this.ActivationPanel.Controls.Add( this.CompanyLabel );
      this.ActivationPanel.Controls.Add( this.EmailLabel );
      this.ActivationPanel.Controls.Add( this.ProgressLabel );
      this.ActivationPanel.Controls.Add( this.SerialLabel );
      this.ActivationPanel.DisabledBackColor = System.Drawing.Color.Empty;
      this.ActivationPanel.Location = new System.Drawing.Point( 3, 138 );
      this.ActivationPanel.Name = "gp_information";
      this.ActivationPanel.Size = new System.Drawing.Size( 475, 186 );
      this.ActivationPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.ActivationPanel.Style.BackColorGradientAngle = 90;
      this.ActivationPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.ActivationPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.ActivationPanel.Style.BorderBottomWidth = 1;
      this.ActivationPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.ActivationPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.ActivationPanel.Style.BorderLeftWidth = 1;
      this.ActivationPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.ActivationPanel.Style.BorderRightWidth = 1;
      this.ActivationPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.ActivationPanel.Style.BorderTopWidth = 1;
      this.ActivationPanel.Style.CornerDiameter = 4;
      this.ActivationPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.ActivationPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.ActivationPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.ActivationPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
      this.ActivationPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ActivationPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ActivationPanel.TabIndex = ClientPadding;
      this.ActivationPanel.Text = "Information";
      this.ActivationPanel.Click += new System.EventHandler( this.OnFormShown );
      // 
      // FormStatusIcon
      // 
      this.FormStatusIcon.BackColor = System.Drawing.Color.Transparent;
      this.FormStatusIcon.Location = new System.Drawing.Point( 444, 3 );
      this.FormStatusIcon.Name = "pbox_information";
      this.FormStatusIcon.Size = new System.Drawing.Size( 22, 22 );
      this.FormStatusIcon.TabIndex = 82;
      this.FormStatusIcon.TabStop = false;
      // 
      // SerialBox
      // 
      this.SerialBox.Border.Class = "TextBoxBorder";
      this.SerialBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.SerialBox.Location = new System.Drawing.Point( 86, 110 );
      this.SerialBox.Name = "tb_phone";
      this.SerialBox.Size = new System.Drawing.Size( 380, 20 );
      this.SerialBox.TabIndex = 3;
      this.Validator.SetValidator1( this.SerialBox, this.EmailValidator );
      this.SerialBox.WatermarkText = UiStrings.Please_type_your_phone_number;
      this.SerialBox.TextChanged += new System.EventHandler( this.OnSerialChanged );
      this.SerialBox.KeyDown += new System.Windows.Forms.KeyEventHandler( this.OnProductKeyDown );
      // 
      // SerialHintLabel
      // 
      this.SerialHintLabel.BackColor = System.Drawing.Color.Transparent;
      this.SerialHintLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.SerialHintLabel.Location = new System.Drawing.Point( 6, 108 );
      this.SerialHintLabel.Name = "lblx_phone";
      this.SerialHintLabel.Size = new System.Drawing.Size( 75, 20 );
      this.SerialHintLabel.TabIndex = 80;
      this.SerialHintLabel.Text = "Phone*";
      this.SerialHintLabel.TextAlignment = System.Drawing.StringAlignment.Far;
      this.SerialHintLabel.Click += new System.EventHandler( this.OnWebRadioChanged );
      // 
      // ProductComboBox
      // 
      this.ProductComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.ProductComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ProductComboBox.FormattingEnabled = true;
      this.ProductComboBox.ItemHeight = 14;
      this.ProductComboBox.Items.AddRange( new object[]{
            this.ProductItem} );
      this.ProductComboBox.Location = new System.Drawing.Point( 86, 136 );
      this.ProductComboBox.Name = "cb_country";
      this.ProductComboBox.Size = new System.Drawing.Size( 380, 20 );
      this.ProductComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.ProductComboBox.TabIndex = 4;
      this.ProductComboBox.WatermarkText = UiStrings.Please_select_your_country;
      this.ProductComboBox.SelectedIndexChanged += new System.EventHandler( this.OnProductSelected );
      // 
      // EmailBox
      // 
      this.EmailBox.Border.Class = "TextBoxBorder";
      this.EmailBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.EmailBox.Location = new System.Drawing.Point( 86, 83 );
      this.EmailBox.Name = "tb_email";
      this.EmailBox.Size = new System.Drawing.Size( 380, 20 );
      this.EmailBox.TabIndex = 2;
      this.Validator.SetValidator1( this.EmailBox, this.EmailValidator );
      this.EmailBox.WatermarkText = UiStrings.Please_type_your_email;
      this.EmailBox.TextChanged += new System.EventHandler( this.OnEmailChanged );
      this.EmailBox.KeyDown += new System.Windows.Forms.KeyEventHandler( this.OnPart3KeyDown );
      // 
      // CompanyBox
      // 
      this.CompanyBox.Border.Class = "TextBoxBorder";
      this.CompanyBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.CompanyBox.Location = new System.Drawing.Point( 86, 57 );
      this.CompanyBox.Name = "tb_organization";
      this.CompanyBox.Size = new System.Drawing.Size( 380, 20 );
      this.CompanyBox.TabIndex = 1;
      this.Validator.SetValidator1( this.CompanyBox, this.EmailValidator );
      this.CompanyBox.WatermarkText = UiStrings.Please_type_your_organization;
      this.CompanyBox.TextChanged += new System.EventHandler( this.OnCompanyChanged );
      this.CompanyBox.KeyDown += new System.Windows.Forms.KeyEventHandler( this.OnPart2KeyDown );
      // 
      // NameBox
      // 
      this.NameBox.Border.Class = "TextBoxBorder";
      this.NameBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.NameBox.Location = new System.Drawing.Point( 86, 31 );
      this.NameBox.Name = "tb_fullName";
      this.NameBox.Size = new System.Drawing.Size( 380, 20 );
      this.NameBox.TabIndex = 0;
      this.Validator.SetValidator1( this.NameBox, this.EmailValidator );
      this.NameBox.WatermarkText = UiStrings.Please_type_your_name;
      this.NameBox.TextChanged += new System.EventHandler( this.OnNameChanged );
      this.NameBox.KeyDown += new System.Windows.Forms.KeyEventHandler( this.OnPart1KeyDown );
      // 
      // ProductLabel
      // 
      this.ProductLabel.BackColor = System.Drawing.Color.Transparent;
      this.ProductLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ProductLabel.Location = new System.Drawing.Point( 7, 134 );
      this.ProductLabel.Name = "lblx_country";
      this.ProductLabel.Size = new System.Drawing.Size( 74, 20 );
      this.ProductLabel.TabIndex = 14;
      this.ProductLabel.Text = "Country*";
      this.ProductLabel.TextAlignment = System.Drawing.StringAlignment.Far;
      this.ProductLabel.Click += new System.EventHandler( this.OnKeyRadioChanged );
      // 
      // CompanyLabel
      // 
      this.CompanyLabel.BackColor = System.Drawing.Color.Transparent;
      this.CompanyLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.CompanyLabel.Location = new System.Drawing.Point( 6, 82 );
      this.CompanyLabel.Name = "lblx_email";
      this.CompanyLabel.Size = new System.Drawing.Size( 75, 20 );
      this.CompanyLabel.TabIndex = 12;
      this.CompanyLabel.Text = "Email*";
      this.CompanyLabel.TextAlignment = System.Drawing.StringAlignment.Far;
      this.CompanyLabel.Click += new System.EventHandler( this.OnKeyTextValidated );
      // 
      // EmailLabel
      // 
      this.EmailLabel.BackColor = System.Drawing.Color.Transparent;
      this.EmailLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.EmailLabel.Location = new System.Drawing.Point( 6, 56 );
      this.EmailLabel.Name = "lblx_organization";
      this.EmailLabel.Size = new System.Drawing.Size( 75, 20 );
      this.EmailLabel.TabIndex = ClientPadding;
      this.EmailLabel.Text = "Organization*";
      this.EmailLabel.TextAlignment = System.Drawing.StringAlignment.Far;
      this.EmailLabel.Click += new System.EventHandler( this.OnKeyTextLeave );
      // 
      // ProgressLabel
      // 
      this.ProgressLabel.BackColor = System.Drawing.Color.Transparent;
      this.ProgressLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ProgressLabel.Location = new System.Drawing.Point( 9, 5 );
      this.ProgressLabel.Name = "lblx_informations";
      this.ProgressLabel.Size = new System.Drawing.Size( 431, 20 );
      this.ProgressLabel.TabIndex = 0;
      this.ProgressLabel.Text = "Please type your informations";
      // 
      // SerialLabel
      // 
      this.SerialLabel.BackColor = System.Drawing.Color.Transparent;
      this.SerialLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.SerialLabel.Location = new System.Drawing.Point( 6, 30 );
      this.SerialLabel.Name = "lblx_name";
      this.SerialLabel.Size = new System.Drawing.Size( 75, 20 );
      this.SerialLabel.TabIndex = 0;
      this.SerialLabel.Text = typeof( UiStrings ).Name;
      this.SerialLabel.TextAlignment = System.Drawing.StringAlignment.Far;
      this.SerialLabel.Click += new System.EventHandler( this.OnKeyTextEnter );
      // 
      // Validator
      // 
      this.Validator.ContainerControl = this;
      this.Validator.ErrorProvider = this.Errors;
      this.Validator.Highlighter = this.FieldHighlighter;
      this.Validator.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
      this.EmailValidator.ErrorMessage = "Invalid";
      this.EmailValidator.HighlightColor = DevComponents.DotNetBar.Validator.eHighlightColor.Red;
      // 
      // Errors
      // 
      this.Errors.ContainerControl = this;
      this.Errors.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "errEvalForm.Icon" ) ) );
      // 
      // FieldHighlighter
      // 
      this.FieldHighlighter.ContainerControl = this;
      this.FieldHighlighter.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
      // 
      // OnlineActivateButton
      // 
      this.OnlineActivateButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.OnlineActivateButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.OnlineActivateButton.Location = new System.Drawing.Point( 361, 3 );
      this.OnlineActivateButton.Name = "btn_eval";
      this.OnlineActivateButton.Size = new System.Drawing.Size( 77, 35 );
      this.OnlineActivateButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.OnlineActivateButton.TabIndex = 0;
      this.OnlineActivateButton.Text = "Start";
      this.OnlineActivateButton.Visible = false;
      this.OnlineActivateButton.Click += new System.EventHandler( this.ToggleActivation );
      // 
      // ContinueButton
      // 
      this.ContinueButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ContinueButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
      this.ContinueButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
      this.ContinueButton.Image = ( ( System.Drawing.Image )( IconResources.ICO_BUTTON_HELP ) );
      this.ContinueButton.Location = new System.Drawing.Point( 81, 443 );
      this.ContinueButton.Name = "btn_help";
      this.ContinueButton.Size = new System.Drawing.Size( 33, 35 );
      this.ContinueButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.ContinueButton.TabIndex = 71;
      // 
      // ActivateButton
      // 
      this.ActivateButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ActivateButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
      this.ActivateButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
      this.ActivateButton.Image = ( ( System.Drawing.Image )( IconResources.ICO_BUTTON_CANCEL ) );
      this.ActivateButton.Location = new System.Drawing.Point( 42, 443 );
      this.ActivateButton.Name = "btn_cancel";
      this.ActivateButton.Size = new System.Drawing.Size( 33, 35 );
      this.ActivateButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.ActivateButton.TabIndex = 70;
      this.ActivateButton.Click += new System.EventHandler( this.OnCloseClicked );
      // 
      // CloseButton
      // 
      this.CloseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.CloseButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
      this.CloseButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
      this.CloseButton.Image = ( ( System.Drawing.Image )( IconResources.ICO_BUTTON_OK ) );
      this.CloseButton.Location = new System.Drawing.Point( 3, 443 );
      this.CloseButton.Name = "btn_ok";
      this.CloseButton.Size = new System.Drawing.Size( 33, 35 );
      this.CloseButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.CloseButton.TabIndex = 69;
      this.CloseButton.Click += new System.EventHandler( this.OnCancelClicked );
      // 
      // StatusPanel
      // 
      this.StatusPanel.CanvasColor = System.Drawing.SystemColors.Control;
      this.StatusPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.StatusPanel.Controls.Add( this.RecheckButton );
      this.StatusPanel.Controls.Add( this.ProgressBar );
      this.StatusPanel.Controls.Add( this.ResultLabel );
      this.StatusPanel.Controls.Add( this.ResultIcon );
      this.StatusPanel.Controls.Add( this.OnlineActivateButton );
      this.StatusPanel.DisabledBackColor = System.Drawing.Color.Empty;
      this.StatusPanel.Location = new System.Drawing.Point( 3, 330 );
      this.StatusPanel.Name = "gp_process";
      this.StatusPanel.Size = new System.Drawing.Size( 475, 107 );
      this.StatusPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.StatusPanel.Style.BackColorGradientAngle = 90;
      this.StatusPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.StatusPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.StatusPanel.Style.BorderBottomWidth = 1;
      this.StatusPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.StatusPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.StatusPanel.Style.BorderLeftWidth = 1;
      this.StatusPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.StatusPanel.Style.BorderRightWidth = 1;
      this.StatusPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.StatusPanel.Style.BorderTopWidth = 1;
      this.StatusPanel.Style.CornerDiameter = 4;
      this.StatusPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.StatusPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.StatusPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.StatusPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
      this.StatusPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.StatusPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.StatusPanel.TabIndex = 72;
      this.StatusPanel.Text = "Process";
      // 
      // RecheckButton
      // 
      this.RecheckButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.RecheckButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.RecheckButton.Location = new System.Drawing.Point( 361, 44 );
      this.RecheckButton.Name = "btn_eval_copy";
      this.RecheckButton.Size = new System.Drawing.Size( 77, 35 );
      this.RecheckButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.RecheckButton.TabIndex = 86;
      this.RecheckButton.Text = "Abort";
      this.RecheckButton.Visible = false;
      this.RecheckButton.Click += new System.EventHandler( this.OpenDetailsDialog );
      // 
      // ProgressBar
      // 
      this.ProgressBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ProgressBar.Location = new System.Drawing.Point( 9, 29 );
      this.ProgressBar.Name = "pb_state";
      this.ProgressBar.ProgressType = DevComponents.DotNetBar.eProgressItemType.Marquee;
      this.ProgressBar.Size = new System.Drawing.Size( 346, 23 );
      this.ProgressBar.TabIndex = 85;
      this.ProgressBar.TextVisible = true;
      this.ProgressBar.Visible = false;
      // 
      // ResultLabel
      // 
      this.ResultLabel.BackColor = System.Drawing.Color.Transparent;
      this.ResultLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ResultLabel.Location = new System.Drawing.Point( 7, 3 );
      this.ResultLabel.Name = "lblx_state";
      this.ResultLabel.Size = new System.Drawing.Size( 348, 76 );
      this.ResultLabel.TabIndex = 84;
      this.ResultLabel.Text = "We inform you that the steps below will be made step by step, you must wait for th" +
    "e end of the first step before to stig on the valide button.";
      this.ResultLabel.TextAlignment = System.Drawing.StringAlignment.Center;
      this.ResultLabel.WordWrap = true;
      // 
      // ResultIcon
      // 
      this.ResultIcon.BackColor = System.Drawing.Color.Transparent;
      this.ResultIcon.Location = new System.Drawing.Point( 444, 3 );
      this.ResultIcon.Name = "pbox_process";
      this.ResultIcon.Size = new System.Drawing.Size( 22, 22 );
      this.ResultIcon.TabIndex = 83;
      this.ResultIcon.TabStop = false;
      // 
      // ContentPanel
      // 
      this.ContentPanel.Controls.Add( this.HeaderPanel );
      this.ContentPanel.Controls.Add( this.ActivationPanel );
      this.ContentPanel.Controls.Add( this.StatusPanel );
      this.ContentPanel.Controls.Add( this.CloseButton );
      this.ContentPanel.Controls.Add( this.ActivateButton );
      this.ContentPanel.Controls.Add( this.ContinueButton );
      this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ContentPanel.Location = new System.Drawing.Point( 0, 0 );
      this.ContentPanel.Name = "flowLayoutPanel1";
      this.ContentPanel.Size = new System.Drawing.Size( 487, 493 );
      this.ContentPanel.TabIndex = 73;
      // 
      // ActivationForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 96f, 96f );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size( 487, 493 );
      this.Controls.Add( this.ContentPanel );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmEvaluationOption";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Copyright";
      this.Load += new System.EventHandler( this.OnFormLoad );
      this.HeaderPanel.ResumeLayout( false );
      this.HeaderPanel.PerformLayout();
      (( System.ComponentModel.ISupportInitialize )( this.ActivationStatusIcon )).EndInit();
      this.ActivationPanel.ResumeLayout( false );
      (( System.ComponentModel.ISupportInitialize )( this.FormStatusIcon )).EndInit();
      (( System.ComponentModel.ISupportInitialize )( this.Errors )).EndInit();
      this.StatusPanel.ResumeLayout( false );
      (( System.ComponentModel.ISupportInitialize )( this.ResultIcon )).EndInit();
      this.ContentPanel.ResumeLayout( false );
      this.ResumeLayout( false );

    }

    #endregion
  }
}
