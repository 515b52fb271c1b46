/*
 * A double-buffered, DPI-scaled user control that takes its background colour from Rhino's
 * appearance settings when it loads, with a static accessor to the most recently built instance.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Rhino.ApplicationSettings;

namespace SurfaceTools
{
    [Guid("d4f091e1-7728-4532-903e-c3ed84bbe841")]
    public class ThemedPanel : UserControl
    {

        private static ThemedPanel _instance;

        private IContainer components;

        public ThemedPanel()
        {
            // Every construction overwrites the shared instance, so GetInstance returns the newest
            // panel, not necessarily the first.
            _instance = this;
            InitializeComponent();
        }

        public static ThemedPanel GetInstance()
        {
            if (_instance == null)
            {
                // Creates a panel only when none has been constructed yet.
                _instance = new ThemedPanel();
            }
            return _instance;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // The colour is read once on each Load, when the handler wired in InitializeComponent
            // runs.
            this.BackColor = AppearanceSettings.GetPaintColor(PaintColor.NormalEnd);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "ModelUserControl";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
        }
    }
}
