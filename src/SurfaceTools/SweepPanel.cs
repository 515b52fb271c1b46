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
    /// Side panel of the two-rail sweep command. It previews the surface that TwoRailSurfaceBuilder
    /// sweeps from the settings, and OK adds that surface to the document.
    /// </summary>
    public class SweepPanel : HostPanel
    {
        private readonly RhinoDoc doc;
        private readonly RailSweepSettings settings;
        private AlsatiaSurface surface;
        private Mesh previewMesh;
        private NumericUpDown profileDivNumeric;
        private NumericUpDown alongDivNumeric;
        private CheckBox keepHeightCheckBox;
        private CheckBox flipCheckBox;
        private ButtonX okButton;
        private ButtonX cancelButton;

        public SweepPanel(RhinoDoc doc, RailSweepSettings settings)
        {
            this.doc = doc;
            this.settings = settings;
            InitializeComponent();
            UpdatePreview();
            HookDisplay(true);
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            settings.DivSegmentsProfile = (int)profileDivNumeric.Value;
            settings.DivSegmentAlongCurve = (int)alongDivNumeric.Value;
            settings.ManatinHeight = keepHeightCheckBox.Checked;
            settings.FlipSurface = flipCheckBox.Checked;
            UpdatePreview();
            doc.Views.Redraw();
        }

        /// <summary>
        /// The sweep runs again from the settings on every change.
        /// </summary>
        private void UpdatePreview()
        {
            surface = new TwoRailSurfaceBuilder(settings).Surface;
            previewMesh = null;
            if (surface != null)
            {
                surface.TryGetMesh(out previewMesh, true);
            }
        }

        public override void ClearParentControls(bool commit)
        {
            HookDisplay(false);
            if (commit && surface != null)
            {
                uint undoRecord = doc.BeginUndoRecord(UiStrings.Editing_surface);
                MainPlugIn.Instance.Documents.AddSurface(surface, 2);
                doc.EndUndoRecord(undoRecord);
                MainPlugIn.Instance.Documents.SelectionMode = SelectionMode2.Light;
            }
            doc.Views.Redraw();
            if (Parent != null)
            {
                Parent.Controls.Clear();
            }
        }

        /// <summary>
        /// The pipeline events are static, so every enable must be matched by a disable.
        /// </summary>
        private void HookDisplay(bool enable)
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
                e.Display.DrawMeshWires(previewMesh, doc.Layers.CurrentLayer.Color);
            }
        }

        private NumericUpDown AddNumeric(string text, int value, int row)
        {
            var label = new LabelX
            {
                Text = text,
                Location = new System.Drawing.Point(6, 8 + row * 26),
                Size = new System.Drawing.Size(100, 20),
            };
            var numeric = new NumericUpDown
            {
                Minimum = 1,
                Maximum = 100,
                Value = value,
                Location = new System.Drawing.Point(110, 6 + row * 26),
                Size = new System.Drawing.Size(80, 20),
            };
            numeric.ValueChanged += OnValueChanged;
            Controls.Add(label);
            Controls.Add(numeric);
            return numeric;
        }

        private CheckBox AddCheckBox(string text, bool value, int row)
        {
            var checkBox = new CheckBox
            {
                Text = text,
                Checked = value,
                Location = new System.Drawing.Point(6, 6 + row * 26),
                Size = new System.Drawing.Size(180, 20),
            };
            checkBox.CheckedChanged += OnValueChanged;
            Controls.Add(checkBox);
            return checkBox;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            profileDivNumeric = AddNumeric(UiStrings.Divisions_Across, settings.DivSegmentsProfile, 0);
            alongDivNumeric = AddNumeric(UiStrings.Divisions_Along, settings.DivSegmentAlongCurve, 1);
            keepHeightCheckBox = AddCheckBox(UiStrings.Keep_Height, settings.ManatinHeight, 2);
            flipCheckBox = AddCheckBox(UiStrings.Flip_Surface, settings.FlipSurface, 3);
            okButton = new ButtonX
            {
                Image = IconResources.ICO_BUTTON_OK,
                Location = new System.Drawing.Point(130, 112),
                Size = new System.Drawing.Size(26, 29),
            };
            cancelButton = new ButtonX
            {
                Image = IconResources.ICO_BUTTON_CANCEL,
                Location = new System.Drawing.Point(162, 112),
                Size = new System.Drawing.Size(26, 29),
            };
            okButton.Click += (sender, e) => ClearParentControls(true);
            cancelButton.Click += (sender, e) => ClearParentControls(false);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Size = new System.Drawing.Size(200, 150);
            ResumeLayout(false);
        }
    }
}
