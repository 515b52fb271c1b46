using DevComponents.DotNetBar.Metro.ColorTables;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar.Controls;
using System.ComponentModel;

namespace SurfaceTools
{
    partial class SubdivisionPanel2
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.StyleManager styleManager;
        private LabelX labelDivY;
        private LabelX labelDivX;
        private LabelX labelY;
        private LabelX labelX;
        private NumericUpDown numericY;
        private NumericUpDown numericX;
        private NumericUpDown numericDivX;
        private NumericUpDown numericDivY;
        private ButtonX buttonHelp;
        private ButtonX buttonCancel;
        private ButtonX buttonOk;
        private CheckBoxX checkBoxSmooth;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /**
         * Required method for Designer support - do not modify
         * the contents of this method with the code editor.
         */
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.labelDivY = new DevComponents.DotNetBar.LabelX();
            this.labelDivX = new DevComponents.DotNetBar.LabelX();
            this.labelY = new DevComponents.DotNetBar.LabelX();
            this.labelX = new DevComponents.DotNetBar.LabelX();
            this.numericY = new System.Windows.Forms.NumericUpDown();
            this.numericX = new System.Windows.Forms.NumericUpDown();
            this.numericDivX = new System.Windows.Forms.NumericUpDown();
            this.numericDivY = new System.Windows.Forms.NumericUpDown();
            this.buttonHelp = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.checkBoxSmooth = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.numericY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDivX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDivY)).BeginInit();
            this.SuspendLayout();
            // 
            // styleManager
            // 
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Metro;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            // 
            // labelDivY
            // 
            this.labelDivY.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelDivY.Location = new System.Drawing.Point(115, 30);
            this.labelDivY.Name = StringResources.GetString(305);
            this.labelDivY.Size = new System.Drawing.Size(25, 20);
            this.labelDivY.TabIndex = 41;
            this.labelDivY.Text = StringResources.GetString(32737);
            // 
            // labelDivX
            // 
            this.labelDivX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelDivX.Location = new System.Drawing.Point(115, 9);
            this.labelDivX.Name = StringResources.GetString(30654);
            this.labelDivX.Size = new System.Drawing.Size(25, 20);
            this.labelDivX.TabIndex = 40;
            this.labelDivX.Text = StringResources.GetString(32737);
            // 
            // labelY
            // 
            this.labelY.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelY.Location = new System.Drawing.Point(9, 31);
            this.labelY.Name = StringResources.GetString(32898);
            this.labelY.Size = new System.Drawing.Size(12, 20);
            this.labelY.TabIndex = 39;
            this.labelY.Text = StringResources.GetString(28623);
            // 
            // labelX
            // 
            this.labelX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX.Location = new System.Drawing.Point(9, 9);
            this.labelX.Name = StringResources.GetString(32946);
            this.labelX.Size = new System.Drawing.Size(12, 20);
            this.labelX.TabIndex = 38;
            this.labelX.Text = StringResources.GetString(28620);
            // 
            // numericY
            this.numericY.DecimalPlaces = 2;
            this.numericY.Location = new System.Drawing.Point(27, 31);
            this.numericY.Maximum = new decimal(new int[] {-1304428545, 434162106, 542, 0});
            this.numericY.Minimum = new decimal(new int[] {1, 0, 0, 131072});
            this.numericY.Name = StringResources.GetString(33352);
            this.numericY.Size = new System.Drawing.Size(72, 20);
            this.numericY.TabIndex = 1;
            this.numericY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericY.Value = new decimal(new int[] {5, 0, 0, 0});
            this.numericY.ValueChanged += new System.EventHandler(NumericYValueChanged);
            this.numericY.Enter += new System.EventHandler(NumericYEnter);
            // 
            // numericX
            // 
            this.numericX.DecimalPlaces = 2;
            this.numericX.Location = new System.Drawing.Point(27, 9);
            this.numericX.Maximum = new decimal(new int[] {-1304428545, 434162106, 542, 0});
            this.numericX.Minimum = new decimal(new int[] {1, 0, 0, 131072});
            this.numericX.Name = StringResources.GetString(33386);
            this.numericX.Size = new System.Drawing.Size(72, 20);
            this.numericX.TabIndex = 0;
            this.numericX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericX.Value = new decimal(new int[] {5, 0, 0, 0});
            this.numericX.ValueChanged += new System.EventHandler(NumericXValueChanged);
            this.numericX.Enter += new System.EventHandler(NumericXEnter);
            // 
            // numericDivX
            // 
            this.numericDivX.Location = new System.Drawing.Point(144, 9);
            this.numericDivX.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numericDivX.Name = StringResources.GetString(26872);
            this.numericDivX.Size = new System.Drawing.Size(45, 20);
            this.numericDivX.TabIndex = 2;
            this.numericDivX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericDivX.Value = new decimal(new int[] {8, 0, 0, 0});
            this.numericDivX.ValueChanged += new System.EventHandler(NumericDivXValueChanged);
            this.numericDivX.Enter += new System.EventHandler(NumericDivXEnter);
            // 
            // numericDivY
            // 
            this.numericDivY.Location = new System.Drawing.Point(144, 32);
            this.numericDivY.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numericDivY.Name = StringResources.GetString(26895);
            this.numericDivY.Size = new System.Drawing.Size(45, 20);
            this.numericDivY.TabIndex = 3;
            this.numericDivY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericDivY.Value = new decimal(new int[] {8, 0, 0, 0});
            this.numericDivY.ValueChanged += new System.EventHandler(NumericDivYValueChanged);
            this.numericDivY.Enter += new System.EventHandler(NumericDivYEnter);
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.buttonHelp.FocusCuesEnabled = false;
            this.buttonHelp.Image = IconResources.ICO_BUTTON_HELP;
            this.buttonHelp.Location = new System.Drawing.Point(75, 83);
            this.buttonHelp.Name = StringResources.GetString(26283);
            this.buttonHelp.Size = new System.Drawing.Size(26, 29);
            this.buttonHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.buttonHelp.TabIndex = 6;
            this.buttonHelp.Click += new System.EventHandler(ButtonHelpClick);
            this.buttonHelp.Enter += new System.EventHandler(ButtonHelpEnter);
            this.buttonHelp.Leave += new System.EventHandler(ButtonHelpLeave);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.buttonCancel.FocusCuesEnabled = false;
            this.buttonCancel.Image = IconResources.ICO_BUTTON_CANCEL;
            this.buttonCancel.Location = new System.Drawing.Point(41, 83);
            this.buttonCancel.Name = StringResources.GetString(26306);
            this.buttonCancel.Size = new System.Drawing.Size(26, 29);
            this.buttonCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Click += new System.EventHandler(ButtonCancelClick);
            this.buttonCancel.Enter += new System.EventHandler(ButtonCancelEnter);
            this.buttonCancel.Leave += new System.EventHandler(ButtonCancelLeave);
            this.buttonCancel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(ButtonCancelPreviewKeyDown);
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.buttonOk.Image = IconResources.ICO_BUTTON_OK;
            this.buttonOk.Location = new System.Drawing.Point(7, 83);
            this.buttonOk.Name = StringResources.GetString(26333);
            this.buttonOk.Size = new System.Drawing.Size(26, 29);
            this.buttonOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Click += new System.EventHandler(ButtonOkClick);
            this.buttonOk.Enter += new System.EventHandler(ButtonOkEnter);
            this.buttonOk.Leave += new System.EventHandler(ButtonOkLeave);
            this.buttonOk.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(ButtonOkPreviewKeyDown);
            // 
            // checkBoxSmooth
            // 
            this.checkBoxSmooth.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxSmooth.Location = new System.Drawing.Point(10, 56);
            this.checkBoxSmooth.Name = StringResources.GetString(27536);
            this.checkBoxSmooth.Size = new System.Drawing.Size(178, 23);
            this.checkBoxSmooth.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.checkBoxSmooth.TabIndex = 3;
            this.checkBoxSmooth.Text = StringResources.GetString(27565);
            this.checkBoxSmooth.CheckedChanged += new System.EventHandler(CheckBoxSmoothCheckedChanged);
            // 
            // SubdivisionPanel2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.checkBoxSmooth);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.labelDivY);
            this.Controls.Add(this.labelDivX);
            this.Controls.Add(this.labelY);
            this.Controls.Add(this.labelX);
            this.Controls.Add(this.numericY);
            this.Controls.Add(this.numericX);
            this.Controls.Add(this.numericDivX);
            this.Controls.Add(this.numericDivY);
            this.Name = StringResources.GetString(34274);
            this.Size = new System.Drawing.Size(199, 134);
            Load += new System.EventHandler(PanelLoad);
            ((System.ComponentModel.ISupportInitialize)(this.numericY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDivX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDivY)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
