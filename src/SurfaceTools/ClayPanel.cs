using Rhino;
using Rhino.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SurfaceTools
{
    /// <summary>
    /// Every Clay command passes this same Guid literal to Panels.OpenPanel, so both must change
    /// together.
    /// </summary>
    [Guid("fafd7627-5f99-4bc8-a536-a6415698fe98")]
    public class ClayPanel : UserControl
    {
        /// <summary>
        /// The most recently constructed panel wins; GetInstance returns null until the host has
        /// built one.
        /// </summary>
        private static ClayPanel instance;
        private IContainer components;
        public ClayPanel()
            : base()
        {
            instance = this;
            InitializeComponent();
        }

        public static ClayPanel GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// What the added Clay commands do after their licence check, as the other Clay commands
        /// do it: opens the panel; a second run commits the hosted editor of type T, and any other
        /// editor is cleared. Returns the panel to host a new T in, or null and the command's
        /// result.
        /// </summary>
        internal static ClayPanel OpenForEditor<T>(out Rhino.Commands.Result result) where T : HostPanel
        {
            Panels.OpenPanel(new Guid("fafd7627-5f99-4bc8-a536-a6415698fe98"));
            result = Rhino.Commands.Result.Success;
            if (instance == null)
            {
                result = Rhino.Commands.Result.Failure;
                return null;
            }
            if (instance.Controls.Count > 0)
            {
                HostPanel hosted = (HostPanel)instance.Controls[0];
                if (hosted is T)
                {
                    hosted.ClearParentControls(true);
                    return null;
                }
                hosted.ClearParentControls(false);
            }
            return instance;
        }

        void ClayPanel_Load(object sender, EventArgs e)
        {
            // Load runs after InitializeComponent, so this host paint colour replaces the
            // designer's SystemColors.Control.
            BackColor = Rhino.ApplicationSettings.AppearanceSettings.GetPaintColor(Rhino.ApplicationSettings.PaintColor.NormalEnd);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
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
            this.SuspendLayout();
            // 
            // ClayPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.DoubleBuffered = true;
            this.Name = "In Progress";
            this.Load += new System.EventHandler(this.ClayPanel_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
