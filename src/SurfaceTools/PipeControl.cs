/*
 * Shows PipeSettings in the panel's controls and keeps the two in step. The constructor builds the
 * controls from the settings, builds a first preview, and only then hooks the display, so the
 * first draw already has a mesh. After that, each control change goes through the base panel:
 * ReadControls writes every control back into the settings, and UpdatePreview rebuilds the surface
 * and its wire mesh with RadialSweepBuilder.
 */
using System.Windows.Forms;
using Rhino;

namespace SurfaceTools
{
    /// <summary>
    /// Side panel of the pipe command. It previews the pipe that RadialSweepBuilder builds around
    /// the picked curve from the settings, and OK adds that surface to the document.
    /// </summary>
    public class PipeControl : SurfacePreviewPanel
    {
        private readonly PipeSettings settings;
        private NumericUpDown radiusStartNumeric;
        private NumericUpDown radiusEndNumeric;
        private NumericUpDown radialDivNumeric;
        private NumericUpDown alongDivNumeric;
        private CheckBox capStartCheckBox;
        private CheckBox capEndCheckBox;
        private CheckBox creaseStartCheckBox;
        private CheckBox creaseEndCheckBox;

        public PipeControl(RhinoDoc doc, PipeSettings settings)
            : base(doc)
        {
            this.settings = settings;
            InitializeComponent();
            UpdatePreview();
            // Stays hooked until OK or Cancel, where ClearParentControls unhooks it.
            HookDisplay(true);
        }

        protected override void ReadControls()
        {
            settings.RadiusStart = (double)radiusStartNumeric.Value;
            settings.RadiusEnd = (double)radiusEndNumeric.Value;
            settings.DivRadial = (int)radialDivNumeric.Value;
            settings.DivAlongCurve = (int)alongDivNumeric.Value;
            settings.CapStart = capStartCheckBox.Checked;
            settings.CapEnd = capEndCheckBox.Checked;
            settings.CreaseStart = creaseStartCheckBox.Checked;
            settings.CreaseEnd = creaseEndCheckBox.Checked;
        }

        /// <summary>
        /// Builds a new builder from the settings on each change, then takes the surface first and
        /// its mesh second.
        /// </summary>
        protected override void UpdatePreview()
        {
            var builder = new RadialSweepBuilder(settings);
            surface = builder.GetSurface();
            previewMesh = builder.ToMesh();
        }

        /// <summary>
        /// The four numerics take rows 0 to 3 and the check boxes take rows 4 and 5 in two columns,
        /// so the last row ends at y 6 + 5 * 26 + 20 = 156, just above the buttons at 170.
        /// NumericUpDown throws on a starting value outside its range, so the settings must hold
        /// radii of at most 10000, at least 3 radial divisions and at least 2 divisions along the
        /// curve.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            radiusStartNumeric = AddNumeric(UiStrings.Start_Radius, 0, 10000, (decimal)settings.RadiusStart, doc.ModelDistanceDisplayPrecision, 0);
            radiusEndNumeric = AddNumeric(UiStrings.End_Radius, 0, 10000, (decimal)settings.RadiusEnd, doc.ModelDistanceDisplayPrecision, 1);
            radialDivNumeric = AddNumeric(UiStrings.Div, 3, 10000, settings.DivRadial, 0, 2);
            alongDivNumeric = AddNumeric(UiStrings.Div_Along_Curve, 2, 10000, settings.DivAlongCurve, 0, 3);
            capStartCheckBox = AddCheckBox(UiStrings.Cap_Start, settings.CapStart, 4, 0, 96);
            capEndCheckBox = AddCheckBox(UiStrings.Cap_End, settings.CapEnd, 4, 1, 96);
            creaseStartCheckBox = AddCheckBox(UiStrings.Crease_Start, settings.CreaseStart, 5, 0, 96);
            creaseEndCheckBox = AddCheckBox(UiStrings.Crease_End, settings.CreaseEnd, 5, 1, 96);
            AddButtons(170);
            ResumeLayout(false);
        }
    }
}
