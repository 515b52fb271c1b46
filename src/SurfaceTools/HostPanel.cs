/*
 * A DPI-scaled, double-buffered WinForms user control that can empty the container it is placed
 * in.
 */
using Rhino.ApplicationSettings;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SurfaceTools
{
    [Guid("ac236cf5-c5e9-476b-8736-b34b517cafc3")]
    public class HostPanel : UserControl
    {
        public HostPanel()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Removes every control from Parent, this panel included, so the panel must already sit in
        /// a container.
        /// </summary>
        public virtual void ClearParentControls(bool clear)
        {
            if (Parent.Controls.Count > 0)
            {
                Parent.Controls.Clear();
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "StartedUserControl";
            this.ResumeLayout(false);

        }

        private void OnLoad(object sender, EventArgs e)
        {
         
        }
    }
}
