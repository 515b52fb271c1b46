using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SurfaceTools
{
    internal partial class SelectionBarControl
    {
        private IContainer components = null;
        private DevComponents.DotNetBar.Controls.TextBoxX txtExpName;
        private DevComponents.DotNetBar.ButtonX toolStripButton_DelExp;
        private DevComponents.DotNetBar.ButtonX toolStripButton_Play;
        private DevComponents.DotNetBar.ButtonX toolStripButton_Edit;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionBarControl));
            this.txtExpName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.toolStripButton_DelExp = new DevComponents.DotNetBar.ButtonX();
            this.toolStripButton_Play = new DevComponents.DotNetBar.ButtonX();
            this.toolStripButton_Edit = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // txtExpName
            // 
            this.txtExpName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExpName.Border.Class = StringResources.GetString(168);
            this.txtExpName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtExpName.Location = new System.Drawing.Point(74, 2);
            this.txtExpName.Name = StringResources.GetString(4632);
            this.txtExpName.Size = new System.Drawing.Size(189, 20);
            this.txtExpName.TabIndex = 7;
            this.txtExpName.WatermarkText = UiStrings.No_Name;
            this.txtExpName.TextChanged += new System.EventHandler(this.txtExpName_TextChanged);
            // 
            // toolStripButton_DelExp
            // 
            this.toolStripButton_DelExp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.toolStripButton_DelExp.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.toolStripButton_DelExp.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(4655))));
            this.toolStripButton_DelExp.Location = new System.Drawing.Point(48, 0);
            this.toolStripButton_DelExp.Name = StringResources.GetString(4692);
            this.toolStripButton_DelExp.Size = new System.Drawing.Size(24, 24);
            this.toolStripButton_DelExp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.toolStripButton_DelExp.TabIndex = 6;
            this.toolStripButton_DelExp.Click += new System.EventHandler(this.toolStripButton_DelExp_Click);
            // 
            // toolStripButton_Play
            // 
            this.toolStripButton_Play.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.toolStripButton_Play.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.toolStripButton_Play.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(4717))));
            this.toolStripButton_Play.Location = new System.Drawing.Point(24, 0);
            this.toolStripButton_Play.Name = StringResources.GetString(4750);
            this.toolStripButton_Play.Size = new System.Drawing.Size(24, 24);
            this.toolStripButton_Play.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.toolStripButton_Play.TabIndex = 5;
            this.toolStripButton_Play.Click += new System.EventHandler(this.toolStripButton_Play_Click);
            // 
            // toolStripButton_Edit
            // 
            this.toolStripButton_Edit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.toolStripButton_Edit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.toolStripButton_Edit.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(4771))));
            this.toolStripButton_Edit.Location = new System.Drawing.Point(0, 0);
            this.toolStripButton_Edit.Name = StringResources.GetString(4802);
            this.toolStripButton_Edit.Size = new System.Drawing.Size(24, 24);
            this.toolStripButton_Edit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.toolStripButton_Edit.TabIndex = 4;
            this.toolStripButton_Edit.Click += new System.EventHandler(this.toolStripButton_Edit_Click);
            // 
            // SelectionBarControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.txtExpName);
            this.Controls.Add(this.toolStripButton_DelExp);
            this.Controls.Add(this.toolStripButton_Play);
            this.Controls.Add(this.toolStripButton_Edit);
            this.Name = StringResources.GetString(4821);
            this.Size = new System.Drawing.Size(267, 24);
            this.Load += new System.EventHandler(this.SelectionBarControl_Load);
            this.VisibleChanged += new System.EventHandler(this.SelectionBarControl_VisibleChanged);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
