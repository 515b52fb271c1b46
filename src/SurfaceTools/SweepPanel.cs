using System.Windows.Forms;
using Rhino;

namespace SurfaceTools
{
    /// <summary>
    /// Side panel of the two-rail sweep command. It previews the surface that TwoRailSurfaceBuilder
    /// sweeps from the settings, and OK adds that surface to the document.
    /// </summary>
    public class SweepPanel : SurfacePreviewPanel
    {
        private readonly RailSweepSettings settings;
        private NumericUpDown profileDivNumeric;
        private NumericUpDown alongDivNumeric;
        private CheckBox keepHeightCheckBox;
        private CheckBox flipCheckBox;

        public SweepPanel(RhinoDoc doc, RailSweepSettings settings)
            : base(doc)
        {
            this.settings = settings;
            InitializeComponent();
            UpdatePreview();
            HookDisplay(true);
        }

        protected override void ReadControls()
        {
            settings.DivSegmentsProfile = (int)profileDivNumeric.Value;
            settings.DivSegmentAlongCurve = (int)alongDivNumeric.Value;
            settings.MaintainHeight = keepHeightCheckBox.Checked;
            settings.FlipSurface = flipCheckBox.Checked;
        }

        /// <summary>
        /// The sweep runs again from the settings on every change.
        /// </summary>
        protected override void UpdatePreview()
        {
            surface = new TwoRailSurfaceBuilder(settings).Surface;
            previewMesh = null;
            if (surface != null)
            {
                surface.CreateMesh(out previewMesh, true);
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            profileDivNumeric = AddNumeric(UiStrings.Divisions_Across, 1, 100, settings.DivSegmentsProfile, 0, 0);
            alongDivNumeric = AddNumeric(UiStrings.Divisions_Along, 1, 100, settings.DivSegmentAlongCurve, 0, 1);
            keepHeightCheckBox = AddCheckBox(UiStrings.Keep_Height, settings.MaintainHeight, 2, 0, 180);
            flipCheckBox = AddCheckBox(UiStrings.Flip_Surface, settings.FlipSurface, 3, 0, 180);
            AddButtons(112);
            ResumeLayout(false);
        }
    }
}
