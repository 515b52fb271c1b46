namespace SurfaceTools
{
    partial class DistancePanel
    {
        private readonly Rhino.RhinoDoc doc;

        private readonly DistanceOverlay overlay;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevComponents.DotNetBar.ButtonX helpButton;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private DevComponents.DotNetBar.Controls.GroupPanel geometryGroup;
        private DevComponents.DotNetBar.Controls.GroupPanel parametersGroup;
        private DevComponents.DotNetBar.StyleManager styleManager;
        private DevComponents.DotNetBar.LabelX maxDistanceLabel;
        private System.Windows.Forms.NumericUpDown maxDistanceInput;
        private DevComponents.DotNetBar.LabelX minDistanceLabel;
        private System.Windows.Forms.NumericUpDown minDistanceInput;
        private System.Windows.Forms.NumericUpDown divisionsInput;
        private DevComponents.DotNetBar.LabelX divisionsLabel;
        private DevComponents.DotNetBar.Controls.CheckBoxX showDistancesCheckBox;
        private DevComponents.DotNetBar.ButtonX selectCurvesButton;
        private DevComponents.DotNetBar.ButtonX selectGeometryButton;

        private void ApplyLocalizedText()
        {
            geometryGroup.Text = SurfaceTools.UiStrings.Geometry;
            parametersGroup.Text = SurfaceTools.UiStrings.Parameters;
            selectCurvesButton.Text = SurfaceTools.UiStrings.Curves;
            selectGeometryButton.Text = SurfaceTools.UiStrings.Geometry;
            showDistancesCheckBox.Text = SurfaceTools.UiStrings.Show_Distances;
            minDistanceLabel.Text = SurfaceTools.UiStrings.Min__Distance;
            maxDistanceLabel.Text = SurfaceTools.UiStrings.Max__Distance;
            divisionsLabel.Text = SurfaceTools.UiStrings.Divisions;
        }



        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.helpButton = new DevComponents.DotNetBar.ButtonX();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.geometryGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.selectCurvesButton = new DevComponents.DotNetBar.ButtonX();
            this.selectGeometryButton = new DevComponents.DotNetBar.ButtonX();
            this.parametersGroup = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.showDistancesCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.divisionsInput = new System.Windows.Forms.NumericUpDown();
            this.divisionsLabel = new DevComponents.DotNetBar.LabelX();
            this.maxDistanceLabel = new DevComponents.DotNetBar.LabelX();
            this.maxDistanceInput = new System.Windows.Forms.NumericUpDown();
            this.minDistanceLabel = new DevComponents.DotNetBar.LabelX();
            this.minDistanceInput = new System.Windows.Forms.NumericUpDown();
            this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.geometryGroup.SuspendLayout();
            this.parametersGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.divisionsInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxDistanceInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minDistanceInput)).BeginInit();
            this.SuspendLayout();
            // 
            // helpButton
            // 
            helpButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.helpButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.helpButton.FocusCuesEnabled = false;
            this.helpButton.Image = (global::SurfaceTools.IconResources.ICO_BUTTON_HELP);
            this.helpButton.Location = new System.Drawing.Point(71, 212);
            this.helpButton.Name = SurfaceTools.StringResources.GetString(26283);
            this.helpButton.Size = new System.Drawing.Size(26, 29);
            this.helpButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.helpButton.TabIndex = 16;
            helpButton.Click += new System.EventHandler(HelpButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cancelButton.FocusCuesEnabled = false;
            this.cancelButton.Image = (global::SurfaceTools.IconResources.ICO_BUTTON_CANCEL);
            this.cancelButton.Location = new System.Drawing.Point(37, 212);
            this.cancelButton.Name = SurfaceTools.StringResources.GetString(26306);
            this.cancelButton.Size = new System.Drawing.Size(26, 29);
            this.cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cancelButton.TabIndex = 15;
            cancelButton.Click += new System.EventHandler(CancelButton_Click);
            // 
            // okButton
            // 
            okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.FocusCuesEnabled = false;
            this.okButton.Image = (global::SurfaceTools.IconResources.ICO_BUTTON_OK);
            this.okButton.Location = new System.Drawing.Point(3, 212);
            this.okButton.Name = SurfaceTools.StringResources.GetString(26333);
            this.okButton.Size = new System.Drawing.Size(26, 29);
            this.okButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.okButton.TabIndex = 14;
            okButton.Click += new System.EventHandler(OkButton_Click);
            // 
            // geometryGroup
            // 
            this.geometryGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.geometryGroup.CanvasColor = System.Drawing.SystemColors.Control;
            this.geometryGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.geometryGroup.Controls.Add(this.selectCurvesButton);
            this.geometryGroup.Controls.Add(this.selectGeometryButton);
            this.geometryGroup.Location = new System.Drawing.Point(3, 4);
            this.geometryGroup.Name = SurfaceTools.StringResources.GetString(12246);
            this.geometryGroup.Size = new System.Drawing.Size(194, 71);
            this.geometryGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.geometryGroup.Style.BackColorGradientAngle = 90;
            this.geometryGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.geometryGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.geometryGroup.Style.BorderBottomWidth = 1;
            this.geometryGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.geometryGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.geometryGroup.Style.BorderLeftWidth = 1;
            this.geometryGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.geometryGroup.Style.BorderRightWidth = 1;
            this.geometryGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.geometryGroup.Style.BorderTopWidth = 1;
            this.geometryGroup.Style.CornerDiameter = 4;
            this.geometryGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.geometryGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.geometryGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.geometryGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.geometryGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.geometryGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.geometryGroup.TabIndex = 17;
            this.geometryGroup.Text = SurfaceTools.UiStrings.Geometry;
            // 
            // selectCurvesButton
            // 
            selectCurvesButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.selectCurvesButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectCurvesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            this.selectCurvesButton.Location = new System.Drawing.Point(97, 6);
            this.selectCurvesButton.Name = SurfaceTools.StringResources.GetString(26352);
            this.selectCurvesButton.Size = new System.Drawing.Size(88, 38);
            this.selectCurvesButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.selectCurvesButton.TabIndex = 57;
            this.selectCurvesButton.Text = SurfaceTools.StringResources.GetString(26387);
            selectCurvesButton.Click += new System.EventHandler(SelectCurvesButton_Click);
            // 
            // selectGeometryButton
            // 
            selectGeometryButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.selectGeometryButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectGeometryButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            this.selectGeometryButton.Location = new System.Drawing.Point(3, 6);
            this.selectGeometryButton.Name = SurfaceTools.StringResources.GetString(26400);
            this.selectGeometryButton.Size = new System.Drawing.Size(88, 38);
            this.selectGeometryButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.selectGeometryButton.TabIndex = 56;
            this.selectGeometryButton.Text = SurfaceTools.StringResources.GetString(26441);
            selectGeometryButton.Click += new System.EventHandler(SelectGeometryButton_Click);
            // 
            // parametersGroup
            // 
            this.parametersGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.parametersGroup.CanvasColor = System.Drawing.SystemColors.Control;
            this.parametersGroup.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.parametersGroup.Controls.Add(this.showDistancesCheckBox);
            this.parametersGroup.Controls.Add(this.divisionsInput);
            this.parametersGroup.Controls.Add(this.divisionsLabel);
            this.parametersGroup.Controls.Add(this.maxDistanceLabel);
            this.parametersGroup.Controls.Add(this.maxDistanceInput);
            this.parametersGroup.Controls.Add(this.minDistanceLabel);
            this.parametersGroup.Controls.Add(this.minDistanceInput);
            this.parametersGroup.Location = new System.Drawing.Point(3, 81);
            this.parametersGroup.Name = SurfaceTools.StringResources.GetString(12434);
            this.parametersGroup.Size = new System.Drawing.Size(194, 125);
            this.parametersGroup.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.parametersGroup.Style.BackColorGradientAngle = 90;
            this.parametersGroup.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.parametersGroup.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.parametersGroup.Style.BorderBottomWidth = 1;
            this.parametersGroup.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.parametersGroup.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.parametersGroup.Style.BorderLeftWidth = 1;
            this.parametersGroup.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.parametersGroup.Style.BorderRightWidth = 1;
            this.parametersGroup.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.parametersGroup.Style.BorderTopWidth = 1;
            this.parametersGroup.Style.CornerDiameter = 4;
            this.parametersGroup.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.parametersGroup.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.parametersGroup.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.parametersGroup.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.parametersGroup.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.parametersGroup.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.parametersGroup.TabIndex = 18;
            this.parametersGroup.Text = SurfaceTools.UiStrings.Parameters;
            // 
            // showDistancesCheckBox
            // 
            showDistancesCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.showDistancesCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.showDistancesCheckBox.FocusCuesEnabled = false;
            this.showDistancesCheckBox.Location = new System.Drawing.Point(3, 77);
            this.showDistancesCheckBox.Name = SurfaceTools.StringResources.GetString(26458);
            this.showDistancesCheckBox.Size = new System.Drawing.Size(182, 24);
            this.showDistancesCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.showDistancesCheckBox.TabIndex = 57;
            this.showDistancesCheckBox.Text = SurfaceTools.StringResources.GetString(26499);
            this.showDistancesCheckBox.CheckedChanged += new System.EventHandler(ShowDistancesCheckBox_CheckedChanged);
            // 
            // divisionsInput
            // 
            this.divisionsInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.divisionsInput.Location = new System.Drawing.Point(117, 51);
            this.divisionsInput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.divisionsInput.Name = SurfaceTools.StringResources.GetString(26528);
            this.divisionsInput.Size = new System.Drawing.Size(68, 20);
            this.divisionsInput.TabIndex = 3;
            this.divisionsInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.divisionsInput.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.divisionsInput.ValueChanged += new System.EventHandler(DivisionsInput_ValueChanged);
            // 
            // divisionsLabel
            // 
            this.divisionsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.divisionsLabel.BackColor = System.Drawing.Color.Transparent;
            this.divisionsLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.divisionsLabel.Location = new System.Drawing.Point(3, 51);
            this.divisionsLabel.Name = SurfaceTools.StringResources.GetString(12727);
            this.divisionsLabel.Size = new System.Drawing.Size(108, 20);
            this.divisionsLabel.TabIndex = 6;
            this.divisionsLabel.Text = SurfaceTools.StringResources.GetString(26561);
            // 
            // maxDistanceLabel
            // 
            this.maxDistanceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.maxDistanceLabel.BackColor = System.Drawing.Color.Transparent;
            this.maxDistanceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.maxDistanceLabel.Location = new System.Drawing.Point(3, 27);
            this.maxDistanceLabel.Name = SurfaceTools.StringResources.GetString(265);
            this.maxDistanceLabel.Size = new System.Drawing.Size(108, 20);
            this.maxDistanceLabel.TabIndex = 5;
            this.maxDistanceLabel.Text = SurfaceTools.StringResources.GetString(26580);
            // 
            // maxDistanceInput
            // 
            this.maxDistanceInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.maxDistanceInput.DecimalPlaces = 2;
            this.maxDistanceInput.Location = new System.Drawing.Point(117, 27);
            this.maxDistanceInput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.maxDistanceInput.Name = SurfaceTools.StringResources.GetString(26607);
            this.maxDistanceInput.Size = new System.Drawing.Size(68, 20);
            this.maxDistanceInput.TabIndex = 2;
            this.maxDistanceInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.maxDistanceInput.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.maxDistanceInput.ValueChanged += new System.EventHandler(MaxDistanceInput_ValueChanged);
            // 
            // minDistanceLabel
            // 
            this.minDistanceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.minDistanceLabel.BackColor = System.Drawing.Color.Transparent;
            this.minDistanceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.minDistanceLabel.Location = new System.Drawing.Point(3, 3);
            this.minDistanceLabel.Name = SurfaceTools.StringResources.GetString(305);
            this.minDistanceLabel.Size = new System.Drawing.Size(108, 20);
            this.minDistanceLabel.TabIndex = 3;
            this.minDistanceLabel.Text = SurfaceTools.StringResources.GetString(26628);
            // 
            // minDistanceInput
            // 
            this.minDistanceInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.minDistanceInput.DecimalPlaces = 2;
            this.minDistanceInput.Location = new System.Drawing.Point(117, 3);
            this.minDistanceInput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.minDistanceInput.Name = SurfaceTools.StringResources.GetString(26655);
            this.minDistanceInput.Size = new System.Drawing.Size(68, 20);
            this.minDistanceInput.TabIndex = 1;
            this.minDistanceInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.minDistanceInput.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.minDistanceInput.ValueChanged += new System.EventHandler(MinDistanceInput_ValueChanged);
            // 
            // styleManager
            // 
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(237, 142, 0));
            // 
            // DistancePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.parametersGroup);
            this.Controls.Add(this.geometryGroup);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = SurfaceTools.StringResources.GetString(26676);
            this.Size = new System.Drawing.Size(200, 250);
            this.Load += new System.EventHandler(DistancePanel_Load);
            this.geometryGroup.ResumeLayout(false);
            this.parametersGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.divisionsInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxDistanceInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minDistanceInput)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
