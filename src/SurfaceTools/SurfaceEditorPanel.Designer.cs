using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace SurfaceTools
{
    partial class SurfaceEditorPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView_user_data = new DataGridViewX();
            this.numberDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.numberDataGridViewLabelXColumn11 = new DataGridViewLabelXColumn();
            this.doubleDataGridViewTextBoxColumn = new DataGridViewDoubleInputColumn();
            this.doubleDataGridViewTextBoxColumn1 = new DataGridViewDoubleInputColumn();
            this.buttonX_basura = new ButtonX();
            this.buttonX_mes = new ButtonX();
            this.labelX_point3 = new LabelX();
            this.labelX2 = new LabelX();
            this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.checkBoxX_live_preview = new CheckBoxX();
            this.buttonX_help = new ButtonX();
            this.buttonX_cancel = new ButtonX();
            this.buttonX_ok = new ButtonX();
            this.panelEx_informant = new PanelEx();
            this.styleManager1 = new StyleManager(this.components);
            this.checkBoxX_flip = new CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_user_data)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_user_data
            // 
            this.dataGridView_user_data.AllowUserToAddRows = false;
            this.dataGridView_user_data.AllowUserToDeleteRows = false;
            this.dataGridView_user_data.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_user_data.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_user_data.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_user_data.ColumnHeadersVisible = false;
            this.dataGridView_user_data.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.numberDataGridViewImageColumn,
            this.numberDataGridViewLabelXColumn11,
            this.doubleDataGridViewTextBoxColumn,
            this.doubleDataGridViewTextBoxColumn1});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_user_data.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_user_data.EnableHeadersVisualStyles = false;
            this.dataGridView_user_data.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.dataGridView_user_data.Location = new System.Drawing.Point(0, 33);
            this.dataGridView_user_data.Name = "dataGridView_user_data";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_user_data.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView_user_data.RowHeadersVisible = false;
            this.dataGridView_user_data.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_user_data.Size = new System.Drawing.Size(200, 120);
            this.dataGridView_user_data.TabIndex = 32;
            this.dataGridView_user_data.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_event_color_click);
            this.dataGridView_user_data.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridCellValueChanged);
            // 
            // numberDataGridViewImageColumn
            // 
            this.numberDataGridViewImageColumn.HeaderText = "Color";
            this.numberDataGridViewImageColumn.Name = "Color";
            this.numberDataGridViewImageColumn.Width = 25;
            // 
            // numberDataGridViewLabelXColumn11
            // 
            this.numberDataGridViewLabelXColumn11.HeaderText = typeof(UiStrings).Name;
            this.numberDataGridViewLabelXColumn11.Name = "numberDataGridViewLabelXColumn11";
            this.numberDataGridViewLabelXColumn11.Width = 50;
            // 
            // doubleDataGridViewTextBoxColumn
            // 
            this.doubleDataGridViewTextBoxColumn.BackgroundStyle.Class = "DataGridViewDoubleInputBorderStyle";
            this.doubleDataGridViewTextBoxColumn.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.doubleDataGridViewTextBoxColumn.HeaderText = "X";
            this.doubleDataGridViewTextBoxColumn.Increment = 1.0;
            this.doubleDataGridViewTextBoxColumn.Name = "X";
            this.doubleDataGridViewTextBoxColumn.Width = 60;
            // 
            // doubleDataGridViewTextBoxColumn1
            // 
            this.doubleDataGridViewTextBoxColumn1.BackgroundStyle.Class = "DataGridViewDoubleInputBorderStyle";
            this.doubleDataGridViewTextBoxColumn1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.doubleDataGridViewTextBoxColumn1.HeaderText = "Y";
            this.doubleDataGridViewTextBoxColumn1.Increment = 1.0;
            this.doubleDataGridViewTextBoxColumn1.Name = "Y";
            this.doubleDataGridViewTextBoxColumn1.Width = 60;
            // 
            // buttonX_basura
            // 
            this.buttonX_basura.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_basura.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonX_basura.Image = IconResources.ICO_BUTTON_BASURA;
            this.buttonX_basura.Location = new System.Drawing.Point(171, 3);
            this.buttonX_basura.Name = "buttonX_basura";
            this.buttonX_basura.Size = new System.Drawing.Size(26, 29);
            this.buttonX_basura.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX_basura.TabIndex = 43;
            this.buttonX_basura.Click += new System.EventHandler(this.OnDataGridBasura_Clicked);
            // 
            // buttonX_mes
            // 
            this.buttonX_mes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_mes.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonX_mes.Image = IconResources.ICO_BUTTON_MES;
            this.buttonX_mes.Location = new System.Drawing.Point(139, 3);
            this.buttonX_mes.Name = "buttonX_mes";
            this.buttonX_mes.Size = new System.Drawing.Size(26, 29);
            this.buttonX_mes.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX_mes.TabIndex = 42;
            this.buttonX_mes.Click += new System.EventHandler(this.OnNewNurbsCurve_Called);
            // 
            // labelX_point3
            // 
            // 
            // 
            // 
            this.labelX_point3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX_point3.Location = new System.Drawing.Point(2, 187);
            this.labelX_point3.Name = "labelX_point3";
            this.labelX_point3.Size = new System.Drawing.Size(46, 19);
            this.labelX_point3.TabIndex = 49;
            this.labelX_point3.Text = "Div Seg. ";
            // 
            // labelX2
            // 
            // 
            // 
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(2, 162);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(94, 20);
            this.labelX2.TabIndex = 48;
            this.labelX2.Text = UiStrings.Div_Along_Curve;
            // 
            // numericUpDown2
            // 
            this.numericUpDown2.Location = new System.Drawing.Point(102, 188);
            this.numericUpDown2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.Size = new System.Drawing.Size(58, 20);
            this.numericUpDown2.TabIndex = 47;
            this.numericUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown2.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDown2.ValueChanged += new System.EventHandler(this.numericUpDown_value2_ValueChanged);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(102, 162);
            this.numericUpDown1.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(58, 20);
            this.numericUpDown1.TabIndex = 46;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown1.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown_value_ValueChanged);
            // 
            // checkBoxX_preview_only
            // 
            // 
            // 
            // 
            this.checkBoxX_live_preview.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxX_live_preview.Location = new System.Drawing.Point(0, 209);
            this.checkBoxX_live_preview.Name = "checkBoxX_preview_only";
            this.checkBoxX_live_preview.Size = new System.Drawing.Size(197, 23);
            this.checkBoxX_live_preview.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxX_live_preview.TabIndex = 50;
            this.checkBoxX_live_preview.Text = "Live!";
            this.checkBoxX_live_preview.CheckedChanged += new System.EventHandler(this.OnLivePreviewCheckedChanged);
            // 
            // buttonX_help
            // 
            this.buttonX_help.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_help.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonX_help.FocusCuesEnabled = false;
            this.buttonX_help.Image = IconResources.ICO_BUTTON_HELP;
            this.buttonX_help.Location = new System.Drawing.Point(71, 267);
            this.buttonX_help.Name = "buttonX_help";
            this.buttonX_help.Size = new System.Drawing.Size(26, 29);
            this.buttonX_help.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX_help.TabIndex = 53;
            this.buttonX_help.Click += new System.EventHandler(this.buttonX_help_Click);
            this.buttonX_help.Enter += new System.EventHandler(this.OnHelpEnter);
            this.buttonX_help.Leave += new System.EventHandler(this.OnHelpLeave);
            // 
            // buttonX_cancel
            // 
            this.buttonX_cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_cancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonX_cancel.FocusCuesEnabled = false;
            this.buttonX_cancel.Image = IconResources.ICO_BUTTON_CANCEL;
            this.buttonX_cancel.Location = new System.Drawing.Point(37, 267);
            this.buttonX_cancel.Name = "buttonX_cancel";
            this.buttonX_cancel.Size = new System.Drawing.Size(26, 29);
            this.buttonX_cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX_cancel.TabIndex = 52;
            this.buttonX_cancel.Click += new System.EventHandler(this.OnCancelClick);
            this.buttonX_cancel.Enter += new System.EventHandler(this.buttonX_cancel_Enter);
            this.buttonX_cancel.Leave += new System.EventHandler(this.buttonX_cancel_Leave);
            this.buttonX_cancel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ControlForm_Escape);
            // 
            // buttonX_ok
            // 
            this.buttonX_ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_ok.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonX_ok.FocusCuesEnabled = false;
            this.buttonX_ok.Image = IconResources.ICO_BUTTON_OK;
            this.buttonX_ok.Location = new System.Drawing.Point(3, 267);
            this.buttonX_ok.Name = "buttonX_ok";
            this.buttonX_ok.Size = new System.Drawing.Size(26, 29);
            this.buttonX_ok.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX_ok.TabIndex = 51;
            this.buttonX_ok.Click += new System.EventHandler(this.OnOkClick);
            this.buttonX_ok.Enter += new System.EventHandler(this.btn_ok_Enter);
            this.buttonX_ok.Leave += new System.EventHandler(this.btn_ok_Leave);
            this.buttonX_ok.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ControlForm_KeyDown);
            // 
            // panelEx_informant
            // 
            this.panelEx_informant.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx_informant.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx_informant.Location = new System.Drawing.Point(139, 267);
            this.panelEx_informant.Name = "panelEx_informant";
            this.panelEx_informant.Size = new System.Drawing.Size(44, 30);
            this.panelEx_informant.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx_informant.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx_informant.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx_informant.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx_informant.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx_informant.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx_informant.Style.GradientAngle = 90;
            this.panelEx_informant.TabIndex = 54;
            this.panelEx_informant.Text = UiStrings.Select_a_Curve;
            this.panelEx_informant.Visible = false;
            // 
            // styleManager1
            // 
            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            // 
            // checkBoxX_flip
            // 
            // 
            // 
            // 
            this.checkBoxX_flip.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxX_flip.Location = new System.Drawing.Point(0, 236);
            this.checkBoxX_flip.Name = "checkBoxX_flip";
            this.checkBoxX_flip.Size = new System.Drawing.Size(197, 23);
            this.checkBoxX_flip.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxX_flip.TabIndex = 55;
            this.checkBoxX_flip.Text = UiStrings.Flip;
            this.checkBoxX_flip.CheckedChanged += new System.EventHandler(this.checkBoxX_flip_CheckedChanged);
            // 
            // SurfaceEditorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.checkBoxX_flip);
            this.Controls.Add(this.panelEx_informant);
            this.Controls.Add(this.buttonX_help);
            this.Controls.Add(this.buttonX_cancel);
            this.Controls.Add(this.buttonX_ok);
            this.Controls.Add(this.checkBoxX_live_preview);
            this.Controls.Add(this.labelX_point3);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.numericUpDown2);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.buttonX_basura);
            this.Controls.Add(this.buttonX_mes);
            this.Controls.Add(this.dataGridView_user_data);
            this.Name = "Alsatia_Cage_Fit";
            this.Size = new System.Drawing.Size(200, 307);
            this.Load += new System.EventHandler(this.OnPanelData_Called);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_user_data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The columns are, in order, color swatch, profile label, X scale and Y scale. The panel
        /// code addresses them by index 0 to 3.
        /// </summary>
        private DataGridViewX dataGridView_user_data;
        private ButtonX buttonX_basura;
        private ButtonX buttonX_mes;
        private LabelX labelX_point3;
        private LabelX labelX2;
        /// <summary>
        /// Sets Columns, with a minimum of 1.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        /// <summary>
        /// Sets Rows, with a minimum of 3. Both counters start at 5.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        /// <summary>
        /// Every CheckedChanged flips between the subdivided and plain preview.
        /// </summary>
        private CheckBoxX checkBoxX_live_preview;
        private ButtonX buttonX_help;
        private ButtonX buttonX_cancel;
        private ButtonX buttonX_ok;
        /// <summary>
        /// Shown over the grid while a curve is being picked.
        /// </summary>
        private PanelEx panelEx_informant;
        private System.Windows.Forms.DataGridViewImageColumn numberDataGridViewImageColumn;
        private DataGridViewLabelXColumn numberDataGridViewLabelXColumn11;
        private DataGridViewDoubleInputColumn doubleDataGridViewTextBoxColumn;
        private DataGridViewDoubleInputColumn doubleDataGridViewTextBoxColumn1;
        private StyleManager styleManager1;
        private CheckBoxX checkBoxX_flip;

    }
}
