namespace SurfaceTools
{
    using System.Linq;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.DotNetBar;
    using System.Windows.Forms;
    using System.Drawing;

    /// <summary>
    /// An UserControl derived type used by the command
    /// </summary>
    public class SlashSurfaceControl : HostPanel
    {
        /// <summary>
        /// An instance of the RhinoDoc class representing the current Rhino document
        /// </summary>
        private readonly Rhino.RhinoDoc _doc;

        /// <summary>
        /// An instance of the ClayExtrudeSettings class containing the command specific settings
        /// </summary>
        private readonly ClayExtrudeSettings _settings;

        /// <summary>
        /// A DisplayMaterial struct used for previews
        /// </summary>
        private Rhino.Display.DisplayMaterial _displayMaterial;

        /// <summary>
        /// A Mesh preview of the cap
        /// </summary>
        private Rhino.Geometry.Mesh _previewMesh;

        /// <summary>
        /// Points applied to the cap
        /// </summary>
        private System.Collections.Generic.List<Rhino.Geometry.Point3d> _points;

        /// <summary>
        /// True to visualize the smoothing, false to show a blocky version
        /// </summary>
        private bool _smooth;

        /// <summary>
        /// The AlsatiaSurface representation of the cap
        /// </summary>
        private Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface _surface;

        /// <summary>
        /// The polylines used for the cap
        /// </summary>
        private System.Collections.Generic.List<Rhino.Geometry.Polyline> _polylines;

        /// <summary>
        /// IContainer reference
        /// </summary>
        private System.ComponentModel.IContainer components;

        private CheckBoxX variableHeightCheckBox;
        private CheckBoxX flipCheckBox;
        private CheckBoxX creaseEndCheckBox;
        private CheckBoxX creaseStartCheckBox;
        private LabelX heightLabel;
        private LabelX sidesLabel;
        private LabelX divisionsLabel;
        private CheckBoxX capStartCheckBox;
        private CheckBoxX symmetryCheckBox;
        private NumericUpDown heightNumeric;
        private NumericUpDown divisionsNumeric;
        private NumericUpDown sidesNumeric;
        private ButtonX helpButton;
        private ButtonX cancelButton;
        private ButtonX acceptButton;
        private StyleManager styleManager;
        private CheckBoxX smoothCheckBox;
        private CheckBoxX flipCurve1CheckBox;
        private CheckBoxX flipCurve2CheckBox;
        private Button addSlashButton;
        private CheckBoxX capEndCheckBox;

        /// <summary>
        /// The list of the dynamic gumball
        /// controls in the bottom left corner
        /// of the perspective viewport.
        /// </summary>
        private readonly System.Collections.Generic.List<NumberDotCallback> _divisionDots = 
			new System.Collections.Generic.List<NumberDotCallback>();

        /// <summary>
        /// Initializes a new instance of the SlashSurfaceControl class.
        /// </summary>
        public SlashSurfaceControl(Rhino.RhinoDoc doc, ClayExtrudeSettings settings)
        {
            InitializeComponent();

            // Store the settings and RhinoDoc calling the command
            _doc = doc;
            _settings = settings;

            // Replace all strings with their respective .NET string resource

            ApplyStrings();
        }

        /// <summary>
        /// Replace all strings with their respective .NET string resource
        /// </summary>
        private void ApplyStrings()
        {
            symmetryCheckBox.Text = UiStrings.Symmetry;
            smoothCheckBox.Text = UiStrings.Smooth;
            variableHeightCheckBox.Text = UiStrings.Variable_height;
            flipCurve2CheckBox.Text = UiStrings.Flip_Curve_2;
            flipCurve1CheckBox.Text = UiStrings.Flip_Curve_1;
            flipCheckBox.Text = UiStrings.Flip;
            creaseStartCheckBox.Text = UiStrings.Crease_Start;
            creaseEndCheckBox.Text = UiStrings.Crease_End;
            capStartCheckBox.Text = UiStrings.Cap_Start;
            capEndCheckBox.Text = UiStrings.Cap_End;
            divisionsLabel.Text = UiStrings.Curves_Division;
            sidesLabel.Text = UiStrings.Sides;
            heightLabel.Text = UiStrings.Height;
            addSlashButton.Text = UiStrings.Add_Slash;
        }

        /// <summary>
        /// Runs whenever the panel should be closed
        /// </summary>
        public override void ClearParentControls(bool accept)
        {
            // Accept the changes if true
            if (accept)
            {
                var undoRecord = _doc.BeginUndoRecord(UiStrings.Editing_surface);

                MainPlugIn.Instance.Documents.AddSurface(_surface, smoothCheckBox.Checked ? 2 : 0);

                _doc.EndUndoRecord(undoRecord);
            }

            // Remove the draw event
            Rhino.Display.DisplayPipeline.PostDrawObjects -= OnPostDrawObjects;
            Rhino.Display.DisplayPipeline.CalculateBoundingBox -= OnCalculateBoundingBox;
            Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents -= OnCalculateBoundingBoxZoomExtents;

            // Remove all controls from the user interface
            if (Parent != null)
            {
                Parent.Controls.Clear();
            }

            // Show the input objects
            _doc.Objects.Show(_settings.Id1, true);
            _doc.Objects.Show(_settings.Id2, true);

            // Disable the controls for the start, mid, end gumballs
            foreach (var gumball in _divisionDots)
            {
                gumball.Active = false;
            }
            // Clear the list
            _divisionDots.Clear();

            // Redraw all perspective viewports
            _doc.Views.Redraw();
        }

        /// <summary>
        /// Updates the cap
        /// </summary>
        private void UpdateSurface()
        {
            // Collect the division numbers of all gumballs
            _settings.MultipleDivisions.Clear();

            foreach (var gumball in _divisionDots)
            {
                _settings.MultipleDivisions.Add(gumball.Number);
            }

            // Create a new AlsatiaSurface
            Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface.CreateBulgedSurfaces(_settings, out _surface, out _points);

            if (_smooth)
            {
                // CATMULLCLARK
                _previewMesh = Alsatia.Kernel.Geometry.CatmullClark
					.SubdivideToMesh(_surface, 2, out _polylines);
            }
            else
            {
                // BASICMESH

                // Cache mesh
                _surface.CreateMesh(out _previewMesh, false);

                // Cache centerlines
                if (_surface != null)
                {
                    _surface.TryGetPolylines(out _polylines);
                }
            }

            // Redraw 3d views
            _doc.Views.Redraw();
        }

        /// <summary>
        /// Updates the settings from the controls
        /// </summary>
        private void ReadSettings()
        {
            _settings.Divisions = (int) divisionsNumeric.Value;
            _settings.Sides = (int) sidesNumeric.Value;
            _settings.Height = (double)heightNumeric.Value;
            _settings.CapStart = capStartCheckBox.Checked;
            _settings.CapEnd = capEndCheckBox.Checked;
            _settings.FlipCurve1 = flipCurve1CheckBox.Checked;
            _settings.FlipCurve2 = flipCurve2CheckBox.Checked;
            _settings.CreaseStart = creaseStartCheckBox.Checked;
            _settings.CreaseEnd = creaseEndCheckBox.Checked;
            _settings.VariableHeight = variableHeightCheckBox.Checked;
            _settings.Symmetry = symmetryCheckBox.Checked;
            _settings.Flip = flipCheckBox.Checked;

            // _settings.MultipleDivisions is handled in UpdateSurface()

            // Disable the creases if there is no end cap
            if (!_settings.CapEnd)
            {
                _settings.CreaseStart = false;
                _settings.CreaseEnd = false;
            }
        }

        /// <summary>
        /// Runs whenever the user control is loaded
        /// </summary>
        private void OnPanelLoad(object sender, System.EventArgs e)
        {
            // Hide the input objects
            _doc.Objects.Hide(_settings.Id1, true);
            _doc.Objects.Hide(_settings.Id2, true);

            // Set decimal places for the numericupdown according to the Rhinoceros units
            heightNumeric.DecimalPlaces = _doc.ModelDistanceDisplayPrecision;

            // Create the cap
            UpdateSurface();

            // Get the current Rhino material (not the displayed)
            int materialIndex = _doc.Layers.CurrentLayer.RenderMaterialIndex;
            var material = _doc.Materials[materialIndex];

            // Construct a displaymaterial
            _displayMaterial = new Rhino.Display.DisplayMaterial(material);

            // Add the draw event
            Rhino.Display.DisplayPipeline.PostDrawObjects += OnPostDrawObjects;
            Rhino.Display.DisplayPipeline.CalculateBoundingBox += OnCalculateBoundingBox;
            Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents += OnCalculateBoundingBoxZoomExtents;

            // Redraw 3d views
            _doc.Views.Redraw();

            // Refresh the user-inteface controls
            Refresh();
        }

        private void AcceptButtonPreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ClearParentControls(true);
            }
        }

        private void AcceptButtonEnter(object sender, System.EventArgs e)
        {
            acceptButton.Checked = true;
        }

        private void AcceptButtonLeave(object sender, System.EventArgs e)
        {
            acceptButton.Checked = false;
        }

        private void AcceptButtonClick(object sender, System.EventArgs e)
        {
            ClearParentControls(true);
        }

        private void CancelButtonClick(object sender, System.EventArgs e)
        {
            ClearParentControls(false);
        }

        private void CancelButtonEnter(object sender, System.EventArgs e)
        {
            cancelButton.Checked = true;
        }

        private void CancelButtonLeave(object sender, System.EventArgs e)
        {
            cancelButton.Checked = false;
        }

        private void CancelButtonPreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ClearParentControls(false);
            }
        }

        private void HelpButtonEnter(object sender, System.EventArgs e)
        {
            helpButton.Checked = true;
        }

        private void HelpButtonLeave(object sender, System.EventArgs e)
        {
            helpButton.Checked = false;
        }

        private void DivisionsValueChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void SidesValueChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void HeightValueChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void SymmetryCheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void FlipCheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void CapStartCheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void VariableHeightCheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void CreaseStartCheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void CreaseEndCheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        /// <summary>
        /// Runs whenever something is drawn to any perspective view
        /// to calculate the bounding box
        /// </summary>
        private void OnCalculateBoundingBoxZoomExtents(object sender, Rhino.Display.CalculateBoundingBoxEventArgs e)
        {
            if (_previewMesh != null)
            {
                e.IncludeBoundingBox(_previewMesh.GetBoundingBox(true));
            }
        }

        /// <summary>
        /// Runs whenever something is drawn to any perspective view
        /// to calculate the bounding box
        /// </summary>
        private void OnCalculateBoundingBox(object sender, Rhino.Display.CalculateBoundingBoxEventArgs e)
        {
            if (_previewMesh != null)
            {
                e.IncludeBoundingBox(_previewMesh.GetBoundingBox(true));
            }
        }

        /// <summary>
        /// Runs whenever something is drawn to any perspective view
        /// to draw the cap
        /// </summary>
        private void OnPostDrawObjects(object sender, Rhino.Display.DrawEventArgs e)
        {
            // Get the current rhino document and layer color
            var layerColor = _doc.Layers.CurrentLayer.Color;
            var currentMaterial = new Rhino.Display.DisplayMaterial(_doc.Materials[_doc.Materials.CurrentMaterialIndex]);

            // Draw the points
            e.Display.DrawPoints(_points, Rhino.Display.PointStyle.ControlPoint, 2, System.Drawing.Color.Brown);

            // Draw the input curves
            e.Display.DrawCurve(_settings.Curve1, layerColor, 3);
            e.Display.DrawCurve(_settings.Curve2, layerColor, 3);

            switch (e.Viewport.DisplayMode.EnglishName)
            {
                case Alsatia.Kernel.Constantes.wire_frame:

                    // Centerlines
                    if (_polylines != null)
                    {
                        foreach (var polyline in _polylines)
                        {
                            e.Display.DrawPolyline(polyline, layerColor, 1);
                        }
                    }

                    break;
                case "Shaded":

                    // Cap mesh
                    if (_previewMesh != null)
                    {
                        e.Display.DrawMeshShaded(_previewMesh, _displayMaterial);
                    }

                    // Centerlines
                    if (_polylines != null)
                    {
                        foreach (var polyline in _polylines)
                        {
                            e.Display.DrawPolyline(polyline, layerColor, 1);
                        }
                    }

                    break;
                default:

                    // Cap mesh
                    if (_previewMesh != null)
                    {
                        e.Display.DrawMeshShaded(_previewMesh, currentMaterial);
                    }

                    // Centerlines
                    if (_polylines != null)
                    {   
                        foreach (var polyline in _polylines)
                        {
                            e.Display.DrawPolyline(polyline, layerColor, 1);
                        }
                    }

                    break;
            }

            // Slash lines
            foreach (var slash in _settings.SlashInfo)
            {
                e.Display.DrawLine(
                    new Rhino.Geometry.Line(                    
                        _settings.Curve1.PointAt(slash.Start),                                                
                        _settings.Curve2.PointAt(slash.End)), System.Drawing.Color.Red, 2);
            }
        }

        private void SmoothCheckedChanged(object sender, System.EventArgs e)
        {
            _smooth = smoothCheckBox.Checked;
            UpdateSurface();
        }

        private void CapEndCheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void FlipCurve1CheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        private void FlipCurve2CheckedChanged(object sender, System.EventArgs e)
        {
            ReadSettings();
            UpdateSurface();
        }

        /// <summary>
        /// Creates new slash lines
        /// </summary>
        private void AddSlashMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Add new list
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                double startParameter;
                double endParameter;

                var picked = CurvePointPicker.PickClosestParameters(_settings.Curve1, _settings.Curve2, out startParameter, out endParameter);

                if (picked)
                {
                    _settings.SlashInfo.Add(new SlashSpan(startParameter, endParameter));
                    UpdateGumballs();
                }
            }
                // Reset
            else
            {
                _settings.SlashInfo.Clear();
                UpdateGumballs();
            }

            // Redraw
            _doc.Views.Redraw();
        }

        /// <summary>
        /// Updates the gumballs and redraws the cap
        /// </summary>
        private void UpdateGumballs()
        {
            // Disable the controls for the gumballs
            foreach (var gumball in _divisionDots)
            {
                gumball.Active = false;
            }

            // Clear the list
            _divisionDots.Clear();

            // Add new gumballs if there are slashes
            if (_settings.SlashInfo.Count > 0)
            {
                var curve = _settings.Curve1.DuplicateCurve();

                // Split curve1 at all stored slash points
                var splitParameters = _settings.SlashInfo.Select(slash => slash.Start).ToList();
                var pieces = curve.Split(splitParameters);

                // Add a new gumball for each split piece
                var index = 0;

                foreach (var piece in pieces)
                {
                    // Get the points (for placing the gumballs)
                    var midPoint = piece.PointAt(piece.Domain.Mid);

                    // Construct a new gumball
                    var gumball = new NumberDotCallback(5, midPoint) { Index = index };

                    // Add the value changed event
                    gumball.ValueChanged += GumballValueChanged;

                    // Activate the gumball
                    gumball.Active = true;

                    // Add to the list
                    _divisionDots.Add(gumball);

                    // Increment counter
                    index++;
                }
            }

            // Update cap
            UpdateSurface();

            // Redraw 3d views
            _doc.Views.Redraw();
        }

        /// <summary>
        /// Updates the cap if any associated normal handle is changed
        /// </summary>
        private void GumballValueChanged(object sender, System.EventArgs e)
        {
            UpdateSurface();
        }

        private void HelpButtonClick(object sender, System.EventArgs e)
        {
            // Launch help docs
            LanguageScriptRunner.RunLocalizedScript("Capping-Tool");
        }

        /// <summary>
        /// Required by the Visual Studio .NET Windows Forms designer
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is used by the Visual Studio .NET Windows Form designer.
        /// It can be modified using the Visual Studio .NET Windows Form designer.
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SlashSurfaceControl));
            variableHeightCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            flipCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            creaseEndCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            creaseStartCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            heightLabel = new DevComponents.DotNetBar.LabelX();
            sidesLabel = new DevComponents.DotNetBar.LabelX();
            divisionsLabel = new DevComponents.DotNetBar.LabelX();
            capStartCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            symmetryCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            heightNumeric = new System.Windows.Forms.NumericUpDown();
            divisionsNumeric = new System.Windows.Forms.NumericUpDown();
            sidesNumeric = new System.Windows.Forms.NumericUpDown();
            helpButton = new DevComponents.DotNetBar.ButtonX();
            cancelButton = new DevComponents.DotNetBar.ButtonX();
            acceptButton = new DevComponents.DotNetBar.ButtonX();
            styleManager = new DevComponents.DotNetBar.StyleManager(components);
            smoothCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            flipCurve1CheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            flipCurve2CheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            addSlashButton = new System.Windows.Forms.Button();
            capEndCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(heightNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(divisionsNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sidesNumeric)).BeginInit();
            SuspendLayout();
            // 
            // V_Height
            // 
            variableHeightCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            variableHeightCheckBox.Location = new System.Drawing.Point(100, 165);
            variableHeightCheckBox.Name = "V_Height";
            variableHeightCheckBox.Size = new System.Drawing.Size(97, 23);
            variableHeightCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            variableHeightCheckBox.TabIndex = 9;
            variableHeightCheckBox.Text = "V. Height";
            variableHeightCheckBox.CheckedChanged += new System.EventHandler(VariableHeightCheckedChanged);
            // 
            // Flip
            // 
            flipCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            flipCheckBox.Location = new System.Drawing.Point(100, 189);
            flipCheckBox.Name = "Flip";
            flipCheckBox.Size = new System.Drawing.Size(100, 23);
            flipCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            flipCheckBox.TabIndex = 8;
            flipCheckBox.Text = "Flip";
            flipCheckBox.CheckedChanged += new System.EventHandler(FlipCheckedChanged);
            // 
            // End_Crease
            // 
            creaseEndCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            creaseEndCheckBox.Location = new System.Drawing.Point(100, 117);
            creaseEndCheckBox.Name = "End_Crease";
            creaseEndCheckBox.Size = new System.Drawing.Size(100, 23);
            creaseEndCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            creaseEndCheckBox.TabIndex = 10;
            creaseEndCheckBox.Text = "End Crease";
            creaseEndCheckBox.CheckedChanged += new System.EventHandler(CreaseEndCheckedChanged);
            // 
            // Start_Crease
            // 
            creaseStartCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            creaseStartCheckBox.Location = new System.Drawing.Point(3, 117);
            creaseStartCheckBox.Name = "Start_Crease";
            creaseStartCheckBox.Size = new System.Drawing.Size(94, 23);
            creaseStartCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            creaseStartCheckBox.TabIndex = 7;
            creaseStartCheckBox.Text = "Start Crease";
            creaseStartCheckBox.CheckedChanged += new System.EventHandler(CreaseStartCheckedChanged);
            // 
            // Height
            // 
            heightLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            heightLabel.Location = new System.Drawing.Point(7, 57);
            heightLabel.Name = "Height";
            heightLabel.Size = new System.Drawing.Size(108, 20);
            heightLabel.TabIndex = 54;
            heightLabel.Text = "Height";
            // 
            // Sides
            // 
            sidesLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            sidesLabel.Location = new System.Drawing.Point(7, 34);
            sidesLabel.Name = "Sides";
            sidesLabel.Size = new System.Drawing.Size(108, 20);
            sidesLabel.TabIndex = 53;
            sidesLabel.Text = "Sides";
            // 
            // Divisions
            // 
            divisionsLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            divisionsLabel.Location = new System.Drawing.Point(7, 11);
            divisionsLabel.Name = "Divisions";
            divisionsLabel.Size = new System.Drawing.Size(108, 20);
            divisionsLabel.TabIndex = 52;
            divisionsLabel.Text = "Curves division";
            // 
            // Cap_Start
            // 
            capStartCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            capStartCheckBox.Location = new System.Drawing.Point(3, 93);
            capStartCheckBox.Name = "Cap_Start";
            capStartCheckBox.Size = new System.Drawing.Size(94, 23);
            capStartCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            capStartCheckBox.TabIndex = 6;
            capStartCheckBox.Text = "Start Cap";
            capStartCheckBox.CheckedChanged += new System.EventHandler(CapStartCheckedChanged);
            // 
            // Symmetry
            // 
            symmetryCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            symmetryCheckBox.Location = new System.Drawing.Point(3, 189);
            symmetryCheckBox.Name = "Symmetry";
            symmetryCheckBox.Size = new System.Drawing.Size(94, 23);
            symmetryCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            symmetryCheckBox.TabIndex = 5;
            symmetryCheckBox.Text = "Symmetry";
            symmetryCheckBox.CheckedChanged += new System.EventHandler(SymmetryCheckedChanged);
            // 
            // Height
            // 
            heightNumeric.DecimalPlaces = 2;
            heightNumeric.Location = new System.Drawing.Point(120, 58);
            heightNumeric.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            heightNumeric.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            heightNumeric.Name = "Height";
            heightNumeric.Size = new System.Drawing.Size(60, 20);
            heightNumeric.TabIndex = 4;
            heightNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            heightNumeric.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            heightNumeric.ValueChanged += new System.EventHandler(HeightValueChanged);
            // 
            // Divisions
            // 
            divisionsNumeric.Location = new System.Drawing.Point(120, 12);
            divisionsNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            divisionsNumeric.Name = "Divisions";
            divisionsNumeric.Size = new System.Drawing.Size(60, 20);
            divisionsNumeric.TabIndex = 1;
            divisionsNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            divisionsNumeric.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            divisionsNumeric.ValueChanged += new System.EventHandler(DivisionsValueChanged);
            // 
            // Sides
            // 
            sidesNumeric.Location = new System.Drawing.Point(120, 35);
            sidesNumeric.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            sidesNumeric.Name = "Sides";
            sidesNumeric.Size = new System.Drawing.Size(60, 20);
            sidesNumeric.TabIndex = 2;
            sidesNumeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            sidesNumeric.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            sidesNumeric.ValueChanged += new System.EventHandler(SidesValueChanged);
            // 
            // _help
            // 
            helpButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            helpButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            helpButton.FocusCuesEnabled = false;
            helpButton.Image = (System.Drawing.Image) resources.GetObject("_help.Image");
            helpButton.Location = new System.Drawing.Point(67, 250);
            helpButton.Name = "_help";
            helpButton.Size = new System.Drawing.Size(30, 30);
            helpButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            helpButton.TabIndex = 13;
            helpButton.Click += new System.EventHandler(HelpButtonClick);
            helpButton.Enter += new System.EventHandler(HelpButtonEnter);
            helpButton.Leave += new System.EventHandler(HelpButtonLeave);
            // 
            // _cancel
            // 
            cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            cancelButton.FocusCuesEnabled = false;
            cancelButton.Image = (System.Drawing.Image) resources.GetObject("_cancel.Image");
            cancelButton.Location = new System.Drawing.Point(37, 250);
            cancelButton.Name = "_cancel";
            cancelButton.Size = new System.Drawing.Size(30, 30);
            cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            cancelButton.TabIndex = 12;
            cancelButton.Click += new System.EventHandler(CancelButtonClick);
            cancelButton.Enter += new System.EventHandler(CancelButtonEnter);
            cancelButton.Leave += new System.EventHandler(CancelButtonLeave);
            cancelButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(CancelButtonPreviewKeyDown);
            // 
            // _accept
            // 
            acceptButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            acceptButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            acceptButton.FocusCuesEnabled = false;
            acceptButton.Image = (System.Drawing.Image) resources.GetObject("_accept.Image");
            acceptButton.Location = new System.Drawing.Point(7, 250);
            acceptButton.Name = "_accept";
            acceptButton.Size = new System.Drawing.Size(30, 30);
            acceptButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            acceptButton.TabIndex = 11;
            acceptButton.Click += new System.EventHandler(AcceptButtonClick);
            acceptButton.Enter += new System.EventHandler(AcceptButtonEnter);
            acceptButton.Leave += new System.EventHandler(AcceptButtonLeave);
            acceptButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(AcceptButtonPreviewKeyDown);
            // 
            // styleManager
            // 
            styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Silver;
            styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(142)))), ((int)(((byte)(0))))));
            // 
            // Smooth
            // 
            smoothCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            smoothCheckBox.FocusCuesEnabled = false;
            smoothCheckBox.Location = new System.Drawing.Point(3, 165);
            smoothCheckBox.Name = "Smooth";
            smoothCheckBox.Size = new System.Drawing.Size(94, 23);
            smoothCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            smoothCheckBox.TabIndex = 59;
            smoothCheckBox.Text = "Smooth";
            smoothCheckBox.CheckedChanged += new System.EventHandler(SmoothCheckedChanged);
            // 
            // Flip_Curve_1
            // 
            flipCurve1CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            flipCurve1CheckBox.FocusCuesEnabled = false;
            flipCurve1CheckBox.Location = new System.Drawing.Point(3, 141);
            flipCurve1CheckBox.Name = "Flip_Curve_1";
            flipCurve1CheckBox.Size = new System.Drawing.Size(100, 23);
            flipCurve1CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            flipCurve1CheckBox.TabIndex = 60;
            flipCurve1CheckBox.Text = "Flip Curve 1";
            flipCurve1CheckBox.CheckedChanged += new System.EventHandler(FlipCurve1CheckedChanged);
            // 
            // Flip_Curve_2
            // 
            flipCurve2CheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            flipCurve2CheckBox.FocusCuesEnabled = false;
            flipCurve2CheckBox.Location = new System.Drawing.Point(100, 141);
            flipCurve2CheckBox.Name = "Flip_Curve_2";
            flipCurve2CheckBox.Size = new System.Drawing.Size(100, 23);
            flipCurve2CheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            flipCurve2CheckBox.TabIndex = 61;
            flipCurve2CheckBox.Text = "Flip Curve 2";
            flipCurve2CheckBox.CheckedChanged += new System.EventHandler(FlipCurve2CheckedChanged);
            // 
            // Add_Split
            // 
            addSlashButton.Location = new System.Drawing.Point(7, 221);
            addSlashButton.Name = "Add_Split";
            addSlashButton.Size = new System.Drawing.Size(184, 23);
            addSlashButton.TabIndex = 62;
            addSlashButton.Text = UiStrings.Add_Slash;
            addSlashButton.UseVisualStyleBackColor = true;
            addSlashButton.MouseDown += new System.Windows.Forms.MouseEventHandler(AddSlashMouseDown);
            // 
            // End_Cap
            // 
            capEndCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            capEndCheckBox.Location = new System.Drawing.Point(100, 93);
            capEndCheckBox.Name = "End_Cap";
            capEndCheckBox.Size = new System.Drawing.Size(94, 23);
            capEndCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            capEndCheckBox.TabIndex = 63;
            capEndCheckBox.Text = "End Cap";
            capEndCheckBox.CheckedChanged += new System.EventHandler(CapEndCheckedChanged);
            // 
            // PanelControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(capEndCheckBox);
            Controls.Add(addSlashButton);
            Controls.Add(flipCurve2CheckBox);
            Controls.Add(flipCurve1CheckBox);
            Controls.Add(smoothCheckBox);
            Controls.Add(helpButton);
            Controls.Add(cancelButton);
            Controls.Add(acceptButton);
            Controls.Add(variableHeightCheckBox);
            Controls.Add(flipCheckBox);
            Controls.Add(creaseEndCheckBox);
            Controls.Add(creaseStartCheckBox);
            Controls.Add(heightLabel);
            Controls.Add(sidesLabel);
            Controls.Add(divisionsLabel);
            Controls.Add(capStartCheckBox);
            Controls.Add(symmetryCheckBox);
            Controls.Add(heightNumeric);
            Controls.Add(divisionsNumeric);
            Controls.Add(sidesNumeric);
            Name = "PanelControl";
            Size = new System.Drawing.Size(200, 293);
            Load += new System.EventHandler(OnPanelLoad);
            ((System.ComponentModel.ISupportInitialize)(heightNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(divisionsNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sidesNumeric)).EndInit();
            ResumeLayout(false);
        }
    }
}
