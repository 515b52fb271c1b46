namespace SurfaceTools
{
    partial class PrimitiveEditor
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrimitiveEditor));
            this.lblnumDivHeight = new DevComponents.DotNetBar.LabelX();
            this.checkCreaseT_B = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkCapTop = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkCreaseB_T = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkCapBottom = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblnumDivRadius = new DevComponents.DotNetBar.LabelX();
            this.lblnumHeight = new DevComponents.DotNetBar.LabelX();
            this.lblnumRadius = new DevComponents.DotNetBar.LabelX();
            this.numHeight = new System.Windows.Forms.NumericUpDown();
            this.numRadius = new System.Windows.Forms.NumericUpDown();
            this.numDivRadius = new System.Windows.Forms.NumericUpDown();
            this.numDivHeight = new System.Windows.Forms.NumericUpDown();
            this.btnOk = new DevComponents.DotNetBar.ButtonX();
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnApply = new DevComponents.DotNetBar.ButtonX();
            this.checkSmooth = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // lblnumDivHeight
            // 
            this.lblnumDivHeight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblnumDivHeight.Location = new System.Drawing.Point(125, 33);
            this.lblnumDivHeight.Name = "lblnumDivHeight";
            this.lblnumDivHeight.Size = new System.Drawing.Size(19, 19);
            this.lblnumDivHeight.TabIndex = 55;
            this.lblnumDivHeight.Text = "?";
            // 
            // checkCreaseT_B
            // 
            this.checkCreaseT_B.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkCreaseT_B.FocusCuesEnabled = false;
            this.checkCreaseT_B.Location = new System.Drawing.Point(116, 58);
            this.checkCreaseT_B.Name = "checkCreaseT_B";
            this.checkCreaseT_B.Size = new System.Drawing.Size(75, 23);
            this.checkCreaseT_B.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkCreaseT_B.TabIndex = 13;
            this.checkCreaseT_B.TabStop = false;
            this.checkCreaseT_B.Text = "checkBoxX1";
            this.checkCreaseT_B.CheckedChanged += new System.EventHandler(this.updateCap);
            // 
            // checkCapTop
            // 
            this.checkCapTop.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkCapTop.FocusCuesEnabled = false;
            this.checkCapTop.Location = new System.Drawing.Point(2, 58);
            this.checkCapTop.Name = "checkCapTop";
            this.checkCapTop.Size = new System.Drawing.Size(100, 24);
            this.checkCapTop.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkCapTop.TabIndex = 12;
            this.checkCapTop.TabStop = false;
            this.checkCapTop.Text = "checkBoxX1";
            this.checkCapTop.CheckedChanged += new System.EventHandler(this.updateCap);
            // 
            // checkCreaseB_T
            // 
            this.checkCreaseB_T.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkCreaseB_T.FocusCuesEnabled = false;
            this.checkCreaseB_T.Location = new System.Drawing.Point(116, 82);
            this.checkCreaseB_T.Name = "checkCreaseB_T";
            this.checkCreaseB_T.Size = new System.Drawing.Size(75, 23);
            this.checkCreaseB_T.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkCreaseB_T.TabIndex = 15;
            this.checkCreaseB_T.TabStop = false;
            this.checkCreaseB_T.Text = "checkBoxX1";
            this.checkCreaseB_T.CheckedChanged += new System.EventHandler(this.updateCap);
            // 
            // checkCapBottom
            // 
            this.checkCapBottom.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkCapBottom.FocusCuesEnabled = false;
            this.checkCapBottom.Location = new System.Drawing.Point(2, 82);
            this.checkCapBottom.Name = "checkCapBottom";
            this.checkCapBottom.Size = new System.Drawing.Size(100, 24);
            this.checkCapBottom.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkCapBottom.TabIndex = 14;
            this.checkCapBottom.TabStop = false;
            this.checkCapBottom.Text = "checkBoxX1";
            this.checkCapBottom.CheckedChanged += new System.EventHandler(this.updateCap);
            // 
            // lblnumDivRadius
            // 
            this.lblnumDivRadius.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblnumDivRadius.Location = new System.Drawing.Point(125, 10);
            this.lblnumDivRadius.Name = "lblnumDivRadius";
            this.lblnumDivRadius.Size = new System.Drawing.Size(19, 19);
            this.lblnumDivRadius.TabIndex = 50;
            this.lblnumDivRadius.Text = "?";
            // 
            // lblnumHeight
            // 
            this.lblnumHeight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblnumHeight.Location = new System.Drawing.Point(4, 33);
            this.lblnumHeight.Name = "lblnumHeight";
            this.lblnumHeight.Size = new System.Drawing.Size(47, 20);
            this.lblnumHeight.TabIndex = 49;
            this.lblnumHeight.Text = "Height";
            // 
            // lblnumRadius
            // 
            this.lblnumRadius.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblnumRadius.Location = new System.Drawing.Point(4, 10);
            this.lblnumRadius.Name = "lblnumRadius";
            this.lblnumRadius.Size = new System.Drawing.Size(47, 20);
            this.lblnumRadius.TabIndex = 48;
            this.lblnumRadius.Text = "Radius";
            // 
            // numHeight
            // 
            this.numHeight.DecimalPlaces = 2;
            this.numHeight.Location = new System.Drawing.Point(53, 33);
            this.numHeight.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.numHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numHeight.Name = "numHeight";
            this.numHeight.Size = new System.Drawing.Size(68, 20);
            this.numHeight.TabIndex = 30;
            this.numHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numHeight.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numHeight.ValueChanged += new System.EventHandler(this.updateHeight);
            this.numHeight.Enter += new System.EventHandler(this.selectNumHeight);
            // 
            // numRadius
            // 
            this.numRadius.DecimalPlaces = 2;
            this.numRadius.Location = new System.Drawing.Point(53, 10);
            this.numRadius.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.numRadius.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numRadius.Name = "numRadius";
            this.numRadius.Size = new System.Drawing.Size(68, 20);
            this.numRadius.TabIndex = 10;
            this.numRadius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numRadius.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRadius.ValueChanged += new System.EventHandler(this.updateRadius);
            this.numRadius.Enter += new System.EventHandler(this.selectNumRadius);
            // 
            // numDivRadius
            // 
            this.numDivRadius.Location = new System.Drawing.Point(146, 10);
            this.numDivRadius.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numDivRadius.Name = "numDivRadius";
            this.numDivRadius.Size = new System.Drawing.Size(45, 20);
            this.numDivRadius.TabIndex = 20;
            this.numDivRadius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numDivRadius.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numDivRadius.ValueChanged += new System.EventHandler(this.updateDivRadius);
            this.numDivRadius.Enter += new System.EventHandler(this.selectDivRadius);
            // 
            // numDivHeight
            // 
            this.numDivHeight.Location = new System.Drawing.Point(146, 34);
            this.numDivHeight.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numDivHeight.Name = "numDivHeight";
            this.numDivHeight.Size = new System.Drawing.Size(45, 20);
            this.numDivHeight.TabIndex = 40;
            this.numDivHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numDivHeight.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDivHeight.ValueChanged += new System.EventHandler(this.updateDivHeight);
            this.numDivHeight.Enter += new System.EventHandler(this.selectDivHeight);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
            this.btnOk.Location = new System.Drawing.Point(68, 135);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(30, 30);
            this.btnOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnOk.TabIndex = 70;
            this.btnOk.Click += new System.EventHandler(this.showMessage);
            this.btnOk.Enter += new System.EventHandler(this.onOkEnter);
            this.btnOk.Leave += new System.EventHandler(this.onOkLeave);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.Location = new System.Drawing.Point(36, 135);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(30, 30);
            this.btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnCancel.TabIndex = 60;
            this.btnCancel.Click += new System.EventHandler(this.onCancelClick);
            this.btnCancel.Enter += new System.EventHandler(this.onCancelEnter);
            this.btnCancel.Leave += new System.EventHandler(this.onCancelLeave);
            this.btnCancel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.onCancelKeyDown);
            // 
            // btnApply
            // 
            this.btnApply.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnApply.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnApply.Image = ((System.Drawing.Image)(resources.GetObject("btnApply.Image")));
            this.btnApply.Location = new System.Drawing.Point(4, 135);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(30, 30);
            this.btnApply.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnApply.TabIndex = 50;
            this.btnApply.Click += new System.EventHandler(this.onApplyClick);
            this.btnApply.Enter += new System.EventHandler(this.onApplyEnter);
            this.btnApply.Leave += new System.EventHandler(this.onApplyLeave);
            this.btnApply.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.onApplyKeyDown);
            // 
            // checkSmooth
            // 
            this.checkSmooth.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkSmooth.FocusCuesEnabled = false;
            this.checkSmooth.Location = new System.Drawing.Point(2, 106);
            this.checkSmooth.Name = "checkSmooth";
            this.checkSmooth.Size = new System.Drawing.Size(100, 23);
            this.checkSmooth.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkSmooth.TabIndex = 16;
            this.checkSmooth.TabStop = false;
            this.checkSmooth.Text = "checkBoxX1";
            this.checkSmooth.CheckedChanged += new System.EventHandler(this.updateSmooth);
            // 
            // PrimitiveEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.checkSmooth);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.lblnumDivHeight);
            this.Controls.Add(this.checkCreaseT_B);
            this.Controls.Add(this.checkCapTop);
            this.Controls.Add(this.checkCreaseB_T);
            this.Controls.Add(this.checkCapBottom);
            this.Controls.Add(this.lblnumDivRadius);
            this.Controls.Add(this.lblnumHeight);
            this.Controls.Add(this.lblnumRadius);
            this.Controls.Add(this.numHeight);
            this.Controls.Add(this.numRadius);
            this.Controls.Add(this.numDivRadius);
            this.Controls.Add(this.numDivHeight);
            this.Name = "PrimitiveSurfaceEdit";
            this.Size = new System.Drawing.Size(199, 174);
            this.Load += new System.EventHandler(this.loadUserInterface);
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivHeight)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevComponents.DotNetBar.LabelX lblnumDivHeight;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkCreaseT_B;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkCapTop;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkCreaseB_T;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkCapBottom;
        private DevComponents.DotNetBar.LabelX lblnumDivRadius;
        private DevComponents.DotNetBar.LabelX lblnumHeight;
        private DevComponents.DotNetBar.LabelX lblnumRadius;
        private System.Windows.Forms.NumericUpDown numHeight;
        private System.Windows.Forms.NumericUpDown numRadius;
        private System.Windows.Forms.NumericUpDown numDivRadius;
        private System.Windows.Forms.NumericUpDown numDivHeight;
        private DevComponents.DotNetBar.ButtonX btnOk;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private DevComponents.DotNetBar.ButtonX btnApply;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkSmooth;

    }
}
