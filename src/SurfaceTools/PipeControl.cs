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
    /// Side panel of the pipe command. It previews the pipe that RadialSweepBuilder builds around
    /// the picked curve from the settings, and OK adds that surface to the document.
    /// </summary>
    public class PipeControl : HostPanel
    {
        private readonly RhinoDoc doc;
        private readonly PipeSettings settings;
        private AlsatiaSurface surface;
        private Mesh previewMesh;
        private NumericUpDown radiusStartNumeric;
        private NumericUpDown radiusEndNumeric;
        private NumericUpDown radialDivNumeric;
        private NumericUpDown alongDivNumeric;
        private CheckBox capStartCheckBox;
        private CheckBox capEndCheckBox;
        private CheckBox creaseStartCheckBox;
        private CheckBox creaseEndCheckBox;
        private ButtonX okButton;
        private ButtonX cancelButton;

        public PipeControl(RhinoDoc doc, PipeSettings settings)
        {
            this.doc = doc;
            this.settings = settings;
            InitializeComponent();
            UpdatePreview();
            HookDisplay(true);
        }

        /// <summary>
        /// The settings are read back from the controls and the builder runs again on every change.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            settings.RadiusStart = (double)radiusStartNumeric.Value;
            settings.RadiusEnd = (double)radiusEndNumeric.Value;
            settings.DivRadial = (int)radialDivNumeric.Value;
            settings.DivAlongCurve = (int)alongDivNumeric.Value;
            settings.CapStart = capStartCheckBox.Checked;
            settings.CapEnd = capEndCheckBox.Checked;
            settings.CreaseStart = creaseStartCheckBox.Checked;
            settings.CreaseEnd = creaseEndCheckBox.Checked;
            UpdatePreview();
            doc.Views.Redraw();
        }

        private void UpdatePreview()
        {
            var builder = new RadialSweepBuilder(settings);
            surface = builder.GetSurface();
            previewMesh = builder.ToMesh();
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

        private NumericUpDown AddNumeric(string text, decimal minimum, decimal value, int decimals, int row)
        {
            var label = new LabelX
            {
                Text = text,
                Location = new System.Drawing.Point(6, 8 + row * 26),
                Size = new System.Drawing.Size(100, 20),
            };
            var numeric = new NumericUpDown
            {
                Minimum = minimum,
                Maximum = 10000,
                DecimalPlaces = decimals,
                Value = value,
                Location = new System.Drawing.Point(110, 6 + row * 26),
                Size = new System.Drawing.Size(80, 20),
            };
            numeric.ValueChanged += OnValueChanged;
            Controls.Add(label);
            Controls.Add(numeric);
            return numeric;
        }

        private CheckBox AddCheckBox(string text, bool value, int row, int column)
        {
            var checkBox = new CheckBox
            {
                Text = text,
                Checked = value,
                Location = new System.Drawing.Point(6 + column * 100, 6 + row * 26),
                Size = new System.Drawing.Size(96, 20),
            };
            checkBox.CheckedChanged += OnValueChanged;
            Controls.Add(checkBox);
            return checkBox;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            radiusStartNumeric = AddNumeric(UiStrings.Start_Radius, 0, (decimal)settings.RadiusStart, doc.ModelDistanceDisplayPrecision, 0);
            radiusEndNumeric = AddNumeric(UiStrings.End_Radius, 0, (decimal)settings.RadiusEnd, doc.ModelDistanceDisplayPrecision, 1);
            radialDivNumeric = AddNumeric(UiStrings.Div, 3, settings.DivRadial, 0, 2);
            alongDivNumeric = AddNumeric(UiStrings.Div_Along_Curve, 2, settings.DivAlongCurve, 0, 3);
            capStartCheckBox = AddCheckBox(UiStrings.Cap_Start, settings.CapStart, 4, 0);
            capEndCheckBox = AddCheckBox(UiStrings.Cap_End, settings.CapEnd, 4, 1);
            creaseStartCheckBox = AddCheckBox(UiStrings.Crease_Start, settings.CreaseStart, 5, 0);
            creaseEndCheckBox = AddCheckBox(UiStrings.Crease_End, settings.CreaseEnd, 5, 1);
            okButton = new ButtonX
            {
                Image = IconResources.ICO_BUTTON_OK,
                Location = new System.Drawing.Point(130, 170),
                Size = new System.Drawing.Size(26, 29),
            };
            cancelButton = new ButtonX
            {
                Image = IconResources.ICO_BUTTON_CANCEL,
                Location = new System.Drawing.Point(162, 170),
                Size = new System.Drawing.Size(26, 29),
            };
            okButton.Click += (sender, e) => ClearParentControls(true);
            cancelButton.Click += (sender, e) => ClearParentControls(false);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Size = new System.Drawing.Size(200, 210);
            ResumeLayout(false);
        }
    }
}
