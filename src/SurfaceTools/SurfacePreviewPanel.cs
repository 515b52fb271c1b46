/*
 * Gives the creation side panels their shared preview and layout. Subclasses fill surface and
 * previewMesh in UpdatePreview. Each numeric and check box made through AddNumeric or AddCheckBox
 * sends its change to OnValueChanged, which reads the controls back, rebuilds the preview and
 * redraws the views. While HookDisplay is on, the static pipeline handlers widen the view bounds
 * to the mesh and draw its wires. OK and Cancel both end in ClearParentControls, which unhooks the
 * display, adds the surface only on OK, and empties the parent.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;

namespace SurfaceTools
{
    /// <summary>
    /// Side panel that previews the surface its builder makes from the panel's settings, builds it
    /// again on every change, and adds it to the document on OK.
    /// </summary>
    public abstract class SurfacePreviewPanel : HostPanel
    {
        protected readonly RhinoDoc doc;
        /// <summary>
        /// While null, OK adds nothing to the document.
        /// </summary>
        protected AlsatiaSurface surface;
        /// <summary>
        /// Used only for drawing and bounds; while null there is no preview and the view bounds are
        /// left unchanged.
        /// </summary>
        protected Mesh previewMesh;

        protected SurfacePreviewPanel(RhinoDoc doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Reads the settings back from the controls.
        /// </summary>
        protected abstract void ReadControls();

        /// <summary>
        /// Must set surface and previewMesh from the current settings; on each change it runs right
        /// after ReadControls.
        /// </summary>
        protected abstract void UpdatePreview();

        /// <summary>
        /// ReadControls has to run first, because UpdatePreview builds from the settings and not
        /// from the controls.
        /// </summary>
        protected void OnValueChanged(object sender, EventArgs e)
        {
            ReadControls();
            UpdatePreview();
            doc.Views.Redraw();
        }

        public override void ClearParentControls(bool commit)
        {
            // Unhooking first keeps the redraw below from showing the preview mesh again, on OK
            // and Cancel alike.
            HookDisplay(false);
            if (commit && surface != null)
            {
                // Wrapping the add in one undo record makes it a single undoable step.
                uint undoRecord = doc.BeginUndoRecord(UiStrings.Editing_surface);
                MainPlugIn.Instance.Documents.AddSurface(surface, 2);
                doc.EndUndoRecord(undoRecord);
                MainPlugIn.Instance.Documents.SelectionMode = SelectionMode2.Light;
            }
            doc.Views.Redraw();
            // A panel that was never placed in a parent has nothing to clear.
            if (Parent != null)
            {
                Parent.Controls.Clear();
            }
        }

        /// <summary>
        /// The pipeline events are static, so every enable must be matched by a disable.
        /// </summary>
        protected void HookDisplay(bool enable)
        {
            if (enable)
            {
                DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
                DisplayPipeline.PostDrawObjects += OnPostDrawObjects;
            }
            else
            {
                DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
                DisplayPipeline.PostDrawObjects -= OnPostDrawObjects;
            }
        }

        private void OnCalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (previewMesh != null)
            {
                e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
            }
        }

        private void OnPostDrawObjects(object sender, DrawEventArgs e)
        {
            if (previewMesh != null)
            {
                // The colour is read at each draw, so the wires follow the current layer's colour.
                e.Display.DrawMeshWires(previewMesh, doc.Layers.CurrentLayer.Color);
            }
        }

        /// <summary>
        /// Rows are 26 pixels apart, and the numeric sits 2 pixels above its label: row 2 puts the
        /// label at y 60 and the numeric at y 58.
        /// </summary>
        protected NumericUpDown AddNumeric(string text, decimal minimum, decimal maximum, decimal value, int decimals, int row)
        {
            var label = new LabelX
            {
                Text = text,
                Location = new System.Drawing.Point(6, 8 + row * 26),
                Size = new System.Drawing.Size(100, 20),
            };
            // Value is assigned after Minimum, Maximum and DecimalPlaces so that the range already
            // applies; a value outside it makes NumericUpDown throw ArgumentOutOfRangeException.
            var numeric = new NumericUpDown
            {
                Minimum = minimum,
                Maximum = maximum,
                DecimalPlaces = decimals,
                Value = value,
                Location = new System.Drawing.Point(110, 6 + row * 26),
                Size = new System.Drawing.Size(80, 20),
            };
            // The handler is attached after Value is set, so filling in the starting value does
            // not rebuild the preview.
            numeric.ValueChanged += OnValueChanged;
            Controls.Add(label);
            Controls.Add(numeric);
            return numeric;
        }

        /// <summary>
        /// Each column is 100 pixels wide, so column 1 starts at x 106; rows use the same 26-pixel
        /// step as AddNumeric.
        /// </summary>
        protected CheckBox AddCheckBox(string text, bool value, int row, int column, int width)
        {
            var checkBox = new CheckBox
            {
                Text = text,
                Checked = value,
                Location = new System.Drawing.Point(6 + column * 100, 6 + row * 26),
                Size = new System.Drawing.Size(width, 20),
            };
            checkBox.CheckedChanged += OnValueChanged;
            Controls.Add(checkBox);
            return checkBox;
        }

        /// <summary>
        /// OK and Cancel at the given height, and the panel's size below them.
        /// </summary>
        protected void AddButtons(int top)
        {
            var okButton = new ButtonX
            {
                Image = IconResources.ICO_BUTTON_OK,
                Location = new System.Drawing.Point(130, top),
                Size = new System.Drawing.Size(26, 29),
            };
            var cancelButton = new ButtonX
            {
                Image = IconResources.ICO_BUTTON_CANCEL,
                Location = new System.Drawing.Point(162, top),
                Size = new System.Drawing.Size(26, 29),
            };
            // Both buttons end the panel, but only OK commits the surface.
            okButton.Click += (sender, e) => ClearParentControls(true);
            cancelButton.Click += (sender, e) => ClearParentControls(false);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            // The height leaves room below the 29-pixel buttons: AddButtons(170) gives a 200 by
            // 210 panel.
            Size = new System.Drawing.Size(200, top + 40);
        }
    }
}
