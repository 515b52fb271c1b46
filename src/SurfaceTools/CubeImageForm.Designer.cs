using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Metro.ColorTables;
using Alsatia.Kernel;

namespace SurfaceTools
{
    partial class CubeImageForm
    {
        #region Private Methods

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._btnShowSide = new DevComponents.DotNetBar.ButtonX();
            this._btnShowFront = new DevComponents.DotNetBar.ButtonX();
            this._btnShowTop = new DevComponents.DotNetBar.ButtonX();
            this._btnShowBack = new DevComponents.DotNetBar.ButtonX();
            this._btnHelp = new DevComponents.DotNetBar.ButtonX();
            this._btnExit = new DevComponents.DotNetBar.ButtonX();
            this._btnAccept = new DevComponents.DotNetBar.ButtonX();
            styleManager = new DevComponents.DotNetBar.StyleManager(this.components);


            this.SuspendLayout();

            this._btnShowSide.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnShowSide.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this._btnShowSide.Location = new System.Drawing.Point(65, 5);
            this._btnShowSide.Name = "_btnShowSize";
            this._btnShowSide.Size = new System.Drawing.Size(60, 60);
            this._btnShowSide.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._btnShowSide.TabIndex = 7;
            this._btnShowSide.Text = "Side";
            this._btnShowSide.Click += new System.EventHandler(this._btnShowSide_Click);

            this._btnShowFront.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnShowFront.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this._btnShowFront.Location = new System.Drawing.Point(2, 68);
            this._btnShowFront.Name = "_btnShowFront";
            this._btnShowFront.Size = new System.Drawing.Size(60, 60);
            this._btnShowFront.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._btnShowFront.TabIndex = 4;
            this._btnShowFront.Text = "Front";
            this._btnShowFront.Click += new System.EventHandler(this._btnShowFront_Click);

            this._btnShowTop.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnShowTop.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this._btnShowTop.Location = new System.Drawing.Point(65, 68);
            this._btnShowTop.Name = "_btnShowTop";
            this._btnShowTop.Size = new System.Drawing.Size(60, 60);
            this._btnShowTop.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._btnShowTop.TabIndex = 5;
            this._btnShowTop.Text = "Top";
            this._btnShowTop.Click += new System.EventHandler(this._btnShowTop_Click);

            this._btnShowBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnShowBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this._btnShowBack.Location = new System.Drawing.Point(128, 68);
            this._btnShowBack.Name = "_btnShowBack";
            this._btnShowBack.Size = new System.Drawing.Size(60, 60);
            this._btnShowBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._btnShowBack.TabIndex = 6;
            this._btnShowBack.Text = "Back";
            this._btnShowBack.Click += new System.EventHandler(this._btnShowBack_Click);

            this._btnHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._btnHelp.FocusCuesEnabled = false;
            this._btnHelp.Image = global::SurfaceTools.IconResources.ICO_BUTTON_HELP;
            this._btnHelp.Location = new System.Drawing.Point(71, 134);
            this._btnHelp.Name = "_btnHelp";
            this._btnHelp.Size = new System.Drawing.Size(26, 29);
            this._btnHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._btnHelp.TabIndex = 13;
            this._btnHelp.Click += new System.EventHandler(this._btnHelp_Click);

            this._btnExit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnExit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._btnExit.FocusCuesEnabled = false;
            this._btnExit.Image = global::SurfaceTools.IconResources.ICO_BUTTON_CANCEL;
            this._btnExit.Location = new System.Drawing.Point(37, 134);
            this._btnExit.Name = "_btnExit";
            this._btnExit.Size = new System.Drawing.Size(26, 29);
            this._btnExit.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._btnExit.TabIndex = 12;
            this._btnExit.Click += new System.EventHandler(this._btnExit_Click);

            this._btnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._btnAccept.FocusCuesEnabled = false;
            this._btnAccept.Image = global::SurfaceTools.IconResources.ICO_BUTTON_OK;
            this._btnAccept.Location = new System.Drawing.Point(3, 134);
            this._btnAccept.Name = "_btnAccept";
            this._btnAccept.Size = new System.Drawing.Size(26, 29);
            this._btnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._btnAccept.TabIndex = 11;
            this._btnAccept.Click += new System.EventHandler(this._btnAccept_Click);

            // 
            // styleManager
            // 
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Metro;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._btnHelp);
            this.Controls.Add(this._btnExit);
            this.Controls.Add(this._btnAccept);
            this.Controls.Add(this._btnShowSide);
            this.Controls.Add(this._btnShowBack);
            this.Controls.Add(this._btnShowTop);
            this.Controls.Add(this._btnShowFront);
            this.Name = "BluePrintAdvForm";
            this.Size = new System.Drawing.Size(200, 168);
            this.Load += new System.EventHandler(this.SerializPanel_Load);
            this.ResumeLayout(false);
        }


        #endregion /Private Methods
    }
}
