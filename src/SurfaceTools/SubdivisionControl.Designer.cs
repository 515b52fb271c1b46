namespace SurfaceTools {
    public partial class SubdivisionControl : HostPanel
    {
        private Rhino.RhinoDoc doc;
        private BoxSettings settings;
        private Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface surface;
        private bool handleValueChanges;
        private PlaneGizmo gizmo;
        private PlaneDistanceCallback xDistance;
        private PlaneDistanceCallback yDistance;
        private PlaneDistanceCallback zDistance;
        private Rhino.Display.DisplayMaterial displayMaterial;
        private Rhino.Geometry.Mesh previewMesh;
        private bool smooth;
        private System.Collections.Generic.List<Rhino.Geometry.Polyline> polylines;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.helpButton = new DevComponents.DotNetBar.ButtonX();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.sizeZNumeric = new System.Windows.Forms.NumericUpDown();
            this.divZNumeric = new System.Windows.Forms.NumericUpDown();
            this.yLabel = new System.Windows.Forms.Label();
            this.divZLabel = new System.Windows.Forms.Label();
            this.sizeXNumeric = new System.Windows.Forms.NumericUpDown();
            this.divYNumeric = new System.Windows.Forms.NumericUpDown();
            this.divXNumeric = new System.Windows.Forms.NumericUpDown();
            this.sizeYNumeric = new System.Windows.Forms.NumericUpDown();
            this.divYLabel = new System.Windows.Forms.Label();
            this.zLabel = new System.Windows.Forms.Label();
            this.divXLabel = new System.Windows.Forms.Label();
            this.xLabel = new System.Windows.Forms.Label();
            this.smoothCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.sizeZNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.divZNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizeXNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.divYNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.divXNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizeYNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // styleManager
            // 
            this.styleManager.ManagerStyle =  DevComponents.DotNetBar.eStyle.OfficeMobile2014 ;
            this.styleManager.MetroColorParameters = new  DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(237, 142, 0));
            // 
            // helpButton
            // 
            this.helpButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.helpButton.ColorTable =  DevComponents.DotNetBar.eButtonColor.OrangeWithBackground ;
            this.helpButton.FocusCuesEnabled = false;
            this.helpButton.Image = global::SurfaceTools.IconResources.ICO_BUTTON_HELP;
            this.helpButton.Location = new System.Drawing.Point(71, 110);
            this.helpButton.Name = "c039ea39fc8b81e0abc50857865074d8c";
            this.helpButton.Size = new System.Drawing.Size(26, 29);
            this.helpButton.Style =  DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled ;
            this.helpButton.TabIndex = 8;
            this.helpButton.Click += new System.EventHandler(this.OnHelpClick);
            this.helpButton.Enter += new System.EventHandler(this.OnHelpEnter);
            this.helpButton.Leave += new System.EventHandler(this.OnHelpLeave);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable =  DevComponents.DotNetBar.eButtonColor.OrangeWithBackground ;
            this.cancelButton.FocusCuesEnabled = false;
            this.cancelButton.Image = global::SurfaceTools.IconResources.ICO_BUTTON_CANCEL;
            this.cancelButton.Location = new System.Drawing.Point(37, 110);
            this.cancelButton.Name = "c43dc5f2fad67299e9276e3c8a49f7e84";
            this.cancelButton.Size = new System.Drawing.Size(26, 29);
            this.cancelButton.Style =  DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled ;
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
            this.cancelButton.Enter += new System.EventHandler(this.OnCancelEnter);
            this.cancelButton.Leave += new System.EventHandler(this.OnCancelLeave);
            this.cancelButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnCancelPreviewKeyDown);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable =  DevComponents.DotNetBar.eButtonColor.Office2007WithBackground ;
            this.okButton.EnableMnemonicWithAltKeyOnly = true;
            this.okButton.Image = global::SurfaceTools.IconResources.ICO_BUTTON_OK;
            this.okButton.Location = new System.Drawing.Point(3, 110);
            this.okButton.Name = "ccd4e15dabe5c68b9c8e8c787ed808cfa";
            this.okButton.Size = new System.Drawing.Size(26, 29);
            this.okButton.Style =  DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled ;
            this.okButton.TabIndex = 6;
            this.okButton.Click += new System.EventHandler(this.OnOkClick);
            this.okButton.Enter += new System.EventHandler(this.OnOkEnter);
            this.okButton.Leave += new System.EventHandler(this.OnOkLeave);
            this.okButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnOkPreviewKeyDown);
            // 
            // sizeZNumeric
            // 
            this.sizeZNumeric.DecimalPlaces = 2;
            this.sizeZNumeric.Location = new System.Drawing.Point(27, 53);
            this.sizeZNumeric.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.sizeZNumeric.Name = "cd62edbf9b19140a09c133f22d6e98618";
            this.sizeZNumeric.Size = new System.Drawing.Size(70, 20);
            this.sizeZNumeric.TabIndex = 2;
            this.sizeZNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.sizeZNumeric.ValueChanged += new System.EventHandler(this.OnSizeZChanged);
            this.sizeZNumeric.Enter += new System.EventHandler(this.OnSizeZEnter);
            // 
            // divZNumeric
            // 
            this.divZNumeric.AutoSize = true;
            this.divZNumeric.Location = new System.Drawing.Point(136, 53);
            this.divZNumeric.MaximumSize = new System.Drawing.Size(90, 0);
            this.divZNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.divZNumeric.MinimumSize = new System.Drawing.Size(49, 0);
            this.divZNumeric.Name = "c33cd25ca1cd2d791b75ab7ab18be50e6";
            this.divZNumeric.Size = new System.Drawing.Size(49, 20);
            this.divZNumeric.TabIndex = 5;
            this.divZNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.divZNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.divZNumeric.ValueChanged += new System.EventHandler(this.OnDivZChanged);
            this.divZNumeric.Enter += new System.EventHandler(this.OnDivZEnter);
            // 
            // yLabel
            // 
            this.yLabel.AutoSize = true;
            this.yLabel.BackColor = System.Drawing.Color.Transparent;
            this.yLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.yLabel.Location = new System.Drawing.Point(8, 34);
            this.yLabel.Name = "c007793b3b4500f46d2caf27b35547538";
            this.yLabel.Size = new System.Drawing.Size(14, 13);
            this.yLabel.TabIndex = 23;
            this.yLabel.Text = "Y";
            // 
            // divZLabel
            // 
            this.divZLabel.AutoSize = true;
            this.divZLabel.BackColor = System.Drawing.Color.Transparent;
            this.divZLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.divZLabel.Location = new System.Drawing.Point(107, 57);
            this.divZLabel.Name = "cfb600d7ae1c8cb0260632ba707738511";
            this.divZLabel.Size = new System.Drawing.Size(23, 13);
            this.divZLabel.TabIndex = 31;
            this.divZLabel.Text = "# X";
            // 
            // sizeXNumeric
            // 
            this.sizeXNumeric.DecimalPlaces = 2;
            this.sizeXNumeric.Location = new System.Drawing.Point(27, 7);
            this.sizeXNumeric.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.sizeXNumeric.Name = "c213ecdd8f397930f9ed7c904e194d4f4";
            this.sizeXNumeric.Size = new System.Drawing.Size(70, 20);
            this.sizeXNumeric.TabIndex = 0;
            this.sizeXNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.sizeXNumeric.ValueChanged += new System.EventHandler(this.OnSizeXChanged);
            this.sizeXNumeric.Enter += new System.EventHandler(this.OnSizeXEnter);
            // 
            // divYNumeric
            // 
            this.divYNumeric.AutoSize = true;
            this.divYNumeric.Location = new System.Drawing.Point(136, 29);
            this.divYNumeric.MaximumSize = new System.Drawing.Size(90, 0);
            this.divYNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.divYNumeric.MinimumSize = new System.Drawing.Size(49, 0);
            this.divYNumeric.Name = "c76399f82a1f58ed30d416fbf0ff8008e";
            this.divYNumeric.Size = new System.Drawing.Size(49, 20);
            this.divYNumeric.TabIndex = 4;
            this.divYNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.divYNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.divYNumeric.ValueChanged += new System.EventHandler(this.OnDivYChanged);
            this.divYNumeric.Enter += new System.EventHandler(this.OnDivYEnter);
            // 
            // divXNumeric
            // 
            this.divXNumeric.AutoSize = true;
            this.divXNumeric.Location = new System.Drawing.Point(136, 7);
            this.divXNumeric.MaximumSize = new System.Drawing.Size(90, 0);
            this.divXNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.divXNumeric.MinimumSize = new System.Drawing.Size(49, 0);
            this.divXNumeric.Name = "c26862868f1e1e5cf69c5c8f0cbafbdb8";
            this.divXNumeric.Size = new System.Drawing.Size(49, 20);
            this.divXNumeric.TabIndex = 3;
            this.divXNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.divXNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.divXNumeric.ValueChanged += new System.EventHandler(this.OnDivXChanged);
            this.divXNumeric.Enter += new System.EventHandler(this.OnDivXEnter);
            // 
            // sizeYNumeric
            // 
            this.sizeYNumeric.DecimalPlaces = 2;
            this.sizeYNumeric.Location = new System.Drawing.Point(27, 30);
            this.sizeYNumeric.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.sizeYNumeric.Name = "c4965ef13ee67a39f05b8b66d00db7a43";
            this.sizeYNumeric.Size = new System.Drawing.Size(70, 20);
            this.sizeYNumeric.TabIndex = 1;
            this.sizeYNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.sizeYNumeric.ValueChanged += new System.EventHandler(this.OnSizeYChanged);
            this.sizeYNumeric.Enter += new System.EventHandler(this.OnSizeYEnter);
            // 
            // divYLabel
            // 
            this.divYLabel.AutoSize = true;
            this.divYLabel.BackColor = System.Drawing.Color.Transparent;
            this.divYLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.divYLabel.Location = new System.Drawing.Point(107, 34);
            this.divYLabel.Name = "cec671ceb0ab75759743f041c6d3196e2";
            this.divYLabel.Size = new System.Drawing.Size(23, 13);
            this.divYLabel.TabIndex = 27;
            this.divYLabel.Text = "# X";
            // 
            // zLabel
            // 
            this.zLabel.AutoSize = true;
            this.zLabel.BackColor = System.Drawing.Color.Transparent;
            this.zLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zLabel.Location = new System.Drawing.Point(8, 56);
            this.zLabel.Name = "ceffтакое4962c8f8b7f36fb528579";
            this.zLabel.Size = new System.Drawing.Size(14, 13);
            this.zLabel.TabIndex = 29;
            this.zLabel.Text = "Z";
            // 
            // divXLabel
            // 
            this.divXLabel.AutoSize = true;
            this.divXLabel.BackColor = System.Drawing.Color.Transparent;
            this.divXLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.divXLabel.Location = new System.Drawing.Point(107, 10);
            this.divXLabel.Name = "c8ad9d3ebf3b69fc05421a239ff9b7f01";
            this.divXLabel.Size = new System.Drawing.Size(23, 13);
            this.divXLabel.TabIndex = 25;
            this.divXLabel.Text = "# X";
            // 
            // xLabel
            // 
            this.xLabel.AutoSize = true;
            this.xLabel.BackColor = System.Drawing.Color.Transparent;
            this.xLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xLabel.Location = new System.Drawing.Point(8, 11);
            this.xLabel.Name = "cb57c1fab0122501b3cc8a50ca04ce4eb";
            this.xLabel.Size = new System.Drawing.Size(14, 13);
            this.xLabel.TabIndex = 21;
            this.xLabel.Text = "X";
            // 
            // smoothCheckBox
            // 
            // 
            // 
            // 
            this.smoothCheckBox.BackgroundStyle.CornerType =  DevComponents.DotNetBar.eCornerType.Square ;
            this.smoothCheckBox.Location = new System.Drawing.Point(7, 80);
            this.smoothCheckBox.Name = "c187c18b1b7865750cc1230d97a2de256";
            this.smoothCheckBox.Size = new System.Drawing.Size(178, 23);
            this.smoothCheckBox.Style =  DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled ;
            this.smoothCheckBox.TabIndex = 32;
            this.smoothCheckBox.Text = "Smooth# Object";
            this.smoothCheckBox.CheckedChanged += new System.EventHandler(this.OnSmoothCheckedChanged);
            // 
            // SubdivisionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.smoothCheckBox);
            this.Controls.Add(this.sizeZNumeric);
            this.Controls.Add(this.divZNumeric);
            this.Controls.Add(this.yLabel);
            this.Controls.Add(this.divZLabel);
            this.Controls.Add(this.sizeXNumeric);
            this.Controls.Add(this.divYNumeric);
            this.Controls.Add(this.divXNumeric);
            this.Controls.Add(this.sizeYNumeric);
            this.Controls.Add(this.divYLabel);
            this.Controls.Add(this.zLabel);
            this.Controls.Add(this.divXLabel);
            this.Controls.Add(this.xLabel);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Name = "c957dd82a51c52a91dfa6bc1e27ce37e6";
            this.Size = new System.Drawing.Size(218, 167);
            this.Load += new System.EventHandler(this.OnControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.sizeZNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.divZNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizeXNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.divYNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.divXNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizeYNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevComponents.DotNetBar.StyleManager styleManager;
        private DevComponents.DotNetBar.ButtonX helpButton;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private System.Windows.Forms.NumericUpDown sizeZNumeric;
        private System.Windows.Forms.NumericUpDown divZNumeric;
        private System.Windows.Forms.Label yLabel;
        private System.Windows.Forms.Label divZLabel;
        private System.Windows.Forms.NumericUpDown sizeXNumeric;
        private System.Windows.Forms.NumericUpDown divYNumeric;
        private System.Windows.Forms.NumericUpDown divXNumeric;
        private System.Windows.Forms.NumericUpDown sizeYNumeric;
        private System.Windows.Forms.Label divYLabel;
        private System.Windows.Forms.Label zLabel;
        private System.Windows.Forms.Label divXLabel;
        private System.Windows.Forms.Label xLabel;
        private DevComponents.DotNetBar.Controls.CheckBoxX smoothCheckBox;
    }
}
