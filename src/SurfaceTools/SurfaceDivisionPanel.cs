/*
 * Hosts a panel that edits a shared RadialFillSettings object and previews the revolved surface it
 * describes in the Rhino viewports. Each control or gizmo event writes into the settings and then
 * calls DoPreview, which rebuilds alsatiaSurface and mesh. The static display pipeline handlers
 * draw that mesh each frame. Panel_Load subscribes those handlers and the gizmo events, then sets
 * initialized, which gates writes from the controls. ClearParentControls ends the session: on
 * accept it adds the surface inside an undo record, and in both cases it unsubscribes, hides the
 * gizmo and empties the parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using DevComponents.DotNetBar;
using Alsatia.Kernel;
using Alsatia.Kernel.Geometry;
using Alsatia.Kernel.Geometry.BaseGeometry;
using AlsatiaSurface = Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface;


namespace SurfaceTools
{
    /// <summary>
    /// Docked editor whose lifetime runs from the Load event to ClearParentControls; the host
    /// removes it by clearing the parent's controls.
    /// </summary>
    public class SurfaceDivisionPanel : HostPanel
    {
        readonly RhinoDoc doc;
        readonly PlaneGizmo gumballHandler;
        /// <summary>
        /// The constructor's object itself; every handler writes straight into it rather than into
        /// a copy.
        /// </summary>
        readonly RadialFillSettings settings;

        //cypla
        AlsatiaSurface alsatiaSurface;
        /// <summary>
        /// Stays false through construction so that control values pushed from the settings cannot
        /// write back into them or open the line prompt in Axis_SelectedIndexChanged.
        /// </summary>
        bool initialized;

        //UV
        DisplayMaterial displayMaterial;
        /// <summary>
        /// Rebuilt by each DoPreview and left null when surface creation yields nothing, so both
        /// pipeline handlers skip drawing it.
        /// </summary>
        Mesh mesh;
        /// <summary>
        /// Toggled by the preview checkbox; true takes the subdivision path with isocurves, false
        /// the direct mesh drawn as wires.
        /// </summary>
        bool preview;
        /// <summary>
        /// Filled only by the subdivision path; it keeps its last contents when preview is off, but
        /// it is drawn only while preview is true.
        /// </summary>
        List<Polyline> uIsocurves;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NumericUpDown numericUpDownC;
        private DevComponents.DotNetBar.LabelX labelX3;
        private System.Windows.Forms.NumericUpDown numericUpDownXDiv;
        private System.Windows.Forms.NumericUpDown numericUpDownYDiv;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxAxis;
        private DevComponents.Editors.ComboItem comboItem1;
        private DevComponents.Editors.ComboItem comboItem2;
        private DevComponents.Editors.ComboItem comboItem3;
        private DevComponents.Editors.ComboItem comboItem4;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX11;
        private DevComponents.DotNetBar.LabelX labelX10;
        private DevComponents.DotNetBar.ButtonX buttonXCancel;
        private DevComponents.DotNetBar.ButtonX buttonXHelp;
        private DevComponents.DotNetBar.ButtonX buttonXOk;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXFlip;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXPreview;


        /// <summary>
        /// Order matters: the controls must exist before Localization, and doc and settings must be
        /// set before UpdatePanelControlsFromOptions, because that call fires ValueChanged handlers
        /// which run DoPreview and redraw doc.Views.
        /// </summary>
        public SurfaceDivisionPanel(RhinoDoc doc, RadialFillSettings Settings)
        {


            initialized = false;
            InitializeComponent();
            this.Localization();

            this.doc = doc;
            settings = Settings;


            // These assignments raise the change events; with initialized still false,
            // UpdateOptionsFromPanelControls returns early, but DoPreview still runs.
            this.UpdatePanelControlsFromOptions();

            this.gumballHandler = new PlaneGizmo(settings.Plane);

        }


        /// <summary>
        /// Replaces the label texts assigned in InitializeComponent, so it has to run after it.
        /// </summary>
        private void Localization()
        {
            labelX10.Text = UiStrings.Divisions_Along;
            labelX11.Text = UiStrings.Divisions_Across;
            labelX3.Text = UiStrings.Angle_to_Fill;
            labelX2.Text = UiStrings.Axis;
            checkBoxXFlip.Text = UiStrings.Flip;
            checkBoxXPreview.Text = UiStrings.Preview;
        }


        #region UI Handlers

        /// <summary>
        /// Combo index 0, 1 and 2 map to Standard, Alternating and Diagonal; any other index,
        /// including -1 when nothing is selected, becomes Spiral.
        /// </summary>
        private void UpdateOptionsFromPanelControls()
        {
            if (!initialized)
                return;

            settings.DivX = (int)numericUpDownXDiv.Value;
            settings.DivY = (int)numericUpDownYDiv.Value;
            settings.AngleToFill = (double)numericUpDownC.Value;
            settings.Flip = checkBoxXFlip.Checked;

            int index = comboBoxAxis.SelectedIndex;
            switch (index)
            {
                case 0:
                    settings.Fill = RadialFillSettings.FillMode.Standard;
                    break;

                case 1:
                    settings.Fill = RadialFillSettings.FillMode.Alternating;
                    break;

                case 2:
                    settings.Fill = RadialFillSettings.FillMode.Diagonal;
                    break;
                default:
                    settings.Fill = RadialFillSettings.FillMode.Spiral;
                    break;
            }
        }

        /// <summary>
        /// NumericUpDown throws ArgumentOutOfRangeException for values outside Minimum..Maximum, so
        /// AngleToFill must lie in 0..360 and DivX and DivY in the default 0..100. Setting
        /// SelectedIndex fires Axis_SelectedIndexChanged; for example, a Spiral fill selects index
        /// 3, which would prompt for a line if initialized were already true.
        /// </summary>
        private void UpdatePanelControlsFromOptions()
        {
            numericUpDownXDiv.Value = (decimal)settings.DivX;
            numericUpDownYDiv.Value = (decimal)settings.DivY;
            numericUpDownC.Value = (decimal)settings.AngleToFill;
            checkBoxXFlip.Checked = settings.Flip;

            switch(settings.Fill)
            {
                case RadialFillSettings.FillMode.Standard:
                    {
                        comboBoxAxis.SelectedIndex = 0;
                        break;
                    }
                case RadialFillSettings.FillMode.Alternating:
                    {
                        comboBoxAxis.SelectedIndex = 1;
                        break;
                    }
                case RadialFillSettings.FillMode.Diagonal:
                    {
                        comboBoxAxis.SelectedIndex = 2;
                        break;
                    }
                default:
                    {
                        comboBoxAxis.SelectedIndex = 3;
                        break;
                    }

            }
        }

        #endregion

        #region Doing UV

        /// <summary>
        /// Clears mesh first so a failed build leaves nothing on screen, then builds the surface
        /// from the current settings. It meshes the surface either by subdivision (passing 2) with
        /// isocurves or directly, and redraws so the pipeline handlers show the result.
        /// </summary>
        private void DoPreview()
        {
            mesh = null;

            AlsatiaSurface.CreateRevolvedSurface(settings, out alsatiaSurface);

            if (alsatiaSurface != null)
            {
                alsatiaSurface.RemoveUnusedVertices();

                if (alsatiaSurface != null)
                {
                    if (preview)
                    {
                        mesh = CatmullClark.SubdivideToMesh(alsatiaSurface, 2, out uIsocurves);
                    }
                    else
                        alsatiaSurface.CreateMesh(out mesh, false);
                }
                
            }


            doc.Views.Redraw();
        }

        #endregion

        #region Overriden Dialog Methods

        /// <summary>
        /// Accept adds the rebuilt surface to the plug-in's documents; cancel adds nothing. Both
        /// paths detach the preview so it stops drawing.
        /// </summary>
        public override void ClearParentControls(bool Accept)
        {
            if (Accept)
            {
                // Forced off so the final build takes the rough path before the surface is added.
                preview = false;
                DoPreview();

                if (alsatiaSurface != null)
                {
                    // Wrapping the addition in an undo record makes Apply a single undo step.
                    uint undoRecord = doc.BeginUndoRecord(UiStrings.Editing_surface);
                    MainPlugIn.Instance.Documents.AddSurface(alsatiaSurface, 2);

                    doc.EndUndoRecord(undoRecord);
                }


                
            }


            // These must mirror the subscriptions in Panel_Load; DisplayPipeline events are
            // static, so a handler left attached would keep drawing the last mesh after the panel
            // is gone.
            DisplayPipeline.CalculateBoundingBox -= DisplayPipeline_CalculateBoundingBox;
            DisplayPipeline.PostDrawObjects -= DisplayPipeline_PostDrawObjects;

            gumballHandler.GumballPlaneChanged -= gumballHandler_GumballPlaneChanged;
            gumballHandler.GumballPlaneDragging -= gumballHandler_GumballPlaneDragging;
            gumballHandler.Visible = false;





            // Clearing the parent's controls removes this panel from its host.
            if (this.Parent != null)
                    this.Parent.Controls.Clear();


            doc.Views.Redraw();
        }

        #endregion

        #region Self Handling Events

        private void Help_Button_Click(object sender, EventArgs e)
        {
            // Opens help by running a localized script chosen by a resource string.
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(28379));
        }

        /// <summary>
        /// DoPreview runs before initialized is set, so the first build uses the settings as they
        /// were passed in. Only after that do control edits write back.
        /// </summary>
        void Panel_Load(object sender, System.EventArgs e)
        {
            DisplayPipeline.CalculateBoundingBox += DisplayPipeline_CalculateBoundingBox;
            DisplayPipeline.PostDrawObjects += DisplayPipeline_PostDrawObjects;


            // The layer's material is read once here; later layer changes do not reach the Shaded
            // preview.
            int index = doc.Layers.CurrentLayer.RenderMaterialIndex;



            Material material = doc.Materials[index];
            displayMaterial = new DisplayMaterial(material);


            gumballHandler.GumballPlaneChanged += gumballHandler_GumballPlaneChanged;
            gumballHandler.GumballPlaneDragging += gumballHandler_GumballPlaneDragging;
            gumballHandler.Visible = true;

            DoPreview();
            initialized = true;

            doc.Views.Redraw();
        }

        #endregion

        #region UI Handlers

        /// <summary>
        /// Like the other value handlers, this copies every control into the settings, not just the
        /// one that changed, and then rebuilds.
        /// </summary>
        void XDiv_ValueChanged(object sender, EventArgs e)
        {
            UpdateOptionsFromPanelControls();
            DoPreview();
        }
        void YDiv_ValueChanged(object sender, EventArgs e)
        {
            UpdateOptionsFromPanelControls();
            DoPreview();
        }

        void AngleToFill_ValueChanged(object sender, EventArgs e)
        {
            UpdateOptionsFromPanelControls();
            DoPreview();
        }

        /// <summary>
        /// Changes only the revolution plane; Fill follows the combo index only when another
        /// control next calls UpdateOptionsFromPanelControls.
        /// </summary>
        void Axis_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            int index = comboBoxAxis.SelectedIndex;

            switch (index)
            {
                case 0://Construction plane X
                    {
                        // Plane(origin, normal) keeps the current origin and makes the chosen
                        // construction plane axis the new plane's normal; for example, picking X
                        // gives a plane whose Z points along the construction plane's X axis.
                        settings.Plane = new Plane(settings.Plane.Origin, doc.Views.ActiveView.ActiveViewport.ConstructionPlane().XAxis);

                        if (gumballHandler != null)
                            gumballHandler.GumballPlane = settings.Plane;
                    }
                    break;

                case 1://Construction plane Y
                    {

                        settings.Plane = new Plane(settings.Plane.Origin, doc.Views.ActiveView.ActiveViewport.ConstructionPlane().YAxis);
                        if (gumballHandler != null)
                            gumballHandler.GumballPlane = settings.Plane;
                    }
                    break;

                case 2://Construction plane Z
                    {

                        settings.Plane = new Plane(settings.Plane.Origin, doc.Views.ActiveView.ActiveViewport.ConstructionPlane().ZAxis);
                        if (gumballHandler != null)
                            gumballHandler.GumballPlane = settings.Plane;
                    }
                    break;

                case 3://Pick one
                    {
                        Line line;

                        // If the prompt is cancelled or fails, the plane stays as it was, but
                        // DoPreview below still rebuilds.
                        Result r = RhinoGet.GetLine(out line);
                        if (r != Result.Success)
                            break;

                        // The picked line's start becomes the origin and its direction becomes the
                        // normal.
                        settings.Plane = new Plane(line.From, line.UnitTangent);

                        if (gumballHandler != null)
                            gumballHandler.GumballPlane = settings.Plane;

                        break;
                    }

            }

            DoPreview();
        }

        void Flip_CheckedChanged(object sender, EventArgs e)
        {
            UpdateOptionsFromPanelControls();
            DoPreview();
        }


        void gumballHandler_GumballPlaneChanged(object sender, EventArgs e)
        {
            settings.Plane = gumballHandler.GumballPlane;
            DoPreview();
        }

        /// <summary>
        /// Fires repeatedly during a drag, so the surface is rebuilt for each gizmo move.
        /// </summary>
        void gumballHandler_GumballPlaneDragging(object sender, EventArgs e)
        {
            settings.Plane = gumballHandler.GumballPlane;
            DoPreview();
        }

        /// <summary>
        /// First draws edges in the current layer colour: isocurves in preview mode, or mesh wires
        /// otherwise. It then shades the mesh in every mode except the one matching
        /// Constantes.wire_frame.
        /// </summary>
        void DisplayPipeline_PostDrawObjects(object sender, Rhino.Display.DrawEventArgs e)
        {
            Color edgeColor = doc.Layers.CurrentLayer.Color;
            // Rebuilt each frame from the document's current material; it is used for every
            // display mode other than Shaded.
            DisplayMaterial currentMaterial = new DisplayMaterial(doc.Materials[doc.Materials.CurrentMaterialIndex]);

            if (preview)
            {
                if (uIsocurves != null)
                {
                    if (uIsocurves.Count > 0)
                    {
                        foreach (Polyline poly in uIsocurves)
                        {
                            e.Display.DrawPolyline(poly, edgeColor, 1);
                        }
                    }

                }
            }
            else if (mesh != null)//preview false
            {
                e.Display.DrawMeshWires(mesh, edgeColor);
            }


            switch (e.Viewport.DisplayMode.EnglishName)
            {
                case Constantes.wire_frame:
                    {
                        break;
                    }
                case "Shaded":
                    {
                        if (mesh != null)
                            e.Display.DrawMeshShaded(mesh, displayMaterial);

                        break;
                    }
                default:
                    {
                        if (mesh != null)
                            e.Display.DrawMeshShaded(mesh, currentMaterial);

                        break;
                    }


            }


        }

        /// <summary>
        /// Adds the preview mesh's box so the viewport's clipping bounds cover geometry that is not
        /// in the document.
        /// </summary>
        void DisplayPipeline_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (mesh != null)
                e.IncludeBoundingBox(mesh.GetBoundingBox(true));
        }

        /// <summary>
        /// The OK button accepts; Cancel below discards.
        /// </summary>
        private void ApplyChanges(object sender, System.EventArgs e)
        {
            ClearParentControls(true);
        }

        private void CancelChanges(object sender, System.EventArgs e)
        {
            ClearParentControls(false);
        }

        private void PreviewClicked(object sender, EventArgs e)
        {
            // Flips the flag rather than reading the checkbox, so it relies on each CheckedChanged
            // event meaning one toggle.
            preview = !preview;
            DoPreview();

            doc.Views.Redraw();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer's component container along with the base control.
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
        /// Each control's value is set before its change handler is attached, so these defaults
        /// raise no events. Control names, tags and texts come from StringResources lookups, and
        /// Localization overrides the label texts afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.numericUpDownC = new System.Windows.Forms.NumericUpDown();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.numericUpDownXDiv = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownYDiv = new System.Windows.Forms.NumericUpDown();
            this.comboBoxAxis = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboItem1 = new DevComponents.Editors.ComboItem();
            this.comboItem2 = new DevComponents.Editors.ComboItem();
            this.comboItem3 = new DevComponents.Editors.ComboItem();
            this.comboItem4 = new DevComponents.Editors.ComboItem();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX11 = new DevComponents.DotNetBar.LabelX();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.buttonXCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonXHelp = new DevComponents.DotNetBar.ButtonX();
            this.buttonXOk = new DevComponents.DotNetBar.ButtonX();
            this.checkBoxXFlip = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXPreview = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownXDiv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownYDiv)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDownC
            // 
            this.numericUpDownC.Location = new System.Drawing.Point(112, 54);
            this.numericUpDownC.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
            this.numericUpDownC.Name = StringResources.GetString(28506);
            this.numericUpDownC.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownC.TabIndex = 253;
            this.numericUpDownC.Tag = StringResources.GetString(14849);
            this.numericUpDownC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDownC.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numericUpDownC.ValueChanged += new System.EventHandler(this.AngleToFill_ValueChanged);
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(2, 52);
            this.labelX3.Name = StringResources.GetString(28543);
            this.labelX3.Size = new System.Drawing.Size(103, 23);
            this.labelX3.TabIndex = 255;
            this.labelX3.Text = StringResources.GetString(28564);
            // 
            // numericUpDownXDiv
            // 
            this.numericUpDownXDiv.Location = new System.Drawing.Point(113, 6);
            this.numericUpDownXDiv.Name = StringResources.GetString(26872);
            this.numericUpDownXDiv.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownXDiv.TabIndex = 251;
            this.numericUpDownXDiv.Tag = StringResources.GetString(12000);
            this.numericUpDownXDiv.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDownXDiv.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numericUpDownXDiv.ValueChanged += new System.EventHandler(this.XDiv_ValueChanged);
            // 
            // numericUpDownYDiv
            // 
            this.numericUpDownYDiv.Location = new System.Drawing.Point(113, 30);
            this.numericUpDownYDiv.Name = StringResources.GetString(26895);
            this.numericUpDownYDiv.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownYDiv.TabIndex = 252;
            this.numericUpDownYDiv.Tag = StringResources.GetString(14846);
            this.numericUpDownYDiv.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDownYDiv.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numericUpDownYDiv.ValueChanged += new System.EventHandler(this.YDiv_ValueChanged);
            // 
            // comboBoxAxis
            // 
            this.comboBoxAxis.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAxis.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxAxis.FormattingEnabled = true;
            this.comboBoxAxis.ItemHeight = 14;
            this.comboBoxAxis.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3,
            this.comboItem4});
            this.comboBoxAxis.Location = new System.Drawing.Point(112, 78);
            this.comboBoxAxis.Name = StringResources.GetString(28591);
            this.comboBoxAxis.Size = new System.Drawing.Size(80, 20);
            this.comboBoxAxis.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxAxis.TabIndex = 254;
            this.comboBoxAxis.Tag = StringResources.GetString(14852);
            this.comboBoxAxis.SelectedIndexChanged += new System.EventHandler(this.Axis_SelectedIndexChanged);
            // 
            // comboItem1
            // 
            this.comboItem1.Text = StringResources.GetString(28620);
            this.comboItem1.TextAlignment = System.Drawing.StringAlignment.Center;
            this.comboItem1.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // comboItem2
            // 
            this.comboItem2.Text = StringResources.GetString(28623);
            this.comboItem2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.comboItem2.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // comboItem3
            // 
            this.comboItem3.Text = StringResources.GetString(28626);
            this.comboItem3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.comboItem3.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // comboItem4
            // 
            this.comboItem4.Text = UiStrings.Set_Plane;
            this.comboItem4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.comboItem4.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(3, 75);
            this.labelX2.Name = StringResources.GetString(12727);
            this.labelX2.Size = new System.Drawing.Size(103, 23);
            this.labelX2.TabIndex = 257;
            this.labelX2.Text = StringResources.GetString(28629);
            // 
            // labelX11
            // 
            this.labelX11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX11.Location = new System.Drawing.Point(3, 27);
            this.labelX11.Name = StringResources.GetString(265);
            this.labelX11.Size = new System.Drawing.Size(103, 23);
            this.labelX11.TabIndex = 256;
            this.labelX11.Text = StringResources.GetString(28638);
            // 
            // labelX10
            // 
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Location = new System.Drawing.Point(3, 3);
            this.labelX10.Name = StringResources.GetString(305);
            this.labelX10.Size = new System.Drawing.Size(103, 23);
            this.labelX10.TabIndex = 258;
            this.labelX10.Text = StringResources.GetString(28671);
            // 
            // buttonXCancel
            // 
            this.buttonXCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXCancel.Image = IconResources.ICO_BUTTON_CANCEL;
            this.buttonXCancel.Location = new System.Drawing.Point(33, 135);
            this.buttonXCancel.Name = StringResources.GetString(13080);
            this.buttonXCancel.Size = new System.Drawing.Size(30, 30);
            this.buttonXCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXCancel.TabIndex = 260;
            this.buttonXCancel.Click += new System.EventHandler(this.CancelChanges);
            // 
            // buttonXHelp
            // 
            this.buttonXHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXHelp.Image = IconResources.ICO_BUTTON_HELP;
            this.buttonXHelp.Location = new System.Drawing.Point(63, 135);
            this.buttonXHelp.Name = StringResources.GetString(28702);
            this.buttonXHelp.Size = new System.Drawing.Size(30, 30);
            this.buttonXHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXHelp.TabIndex = 261;
            this.buttonXHelp.Click += new System.EventHandler(this.Help_Button_Click);
            // 
            // buttonXOk
            // 
            this.buttonXOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXOk.Image = IconResources.ICO_BUTTON_OK;
            this.buttonXOk.Location = new System.Drawing.Point(3, 135);
            this.buttonXOk.Name = StringResources.GetString(28723);
            this.buttonXOk.Size = new System.Drawing.Size(30, 30);
            this.buttonXOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXOk.TabIndex = 259;
            this.buttonXOk.Click += new System.EventHandler(this.ApplyChanges);
            // 
            // checkBoxXFlip
            // 
            this.checkBoxXFlip.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXFlip.FocusCuesEnabled = false;
            this.checkBoxXFlip.Location = new System.Drawing.Point(2, 106);
            this.checkBoxXFlip.Name = StringResources.GetString(27578);
            this.checkBoxXFlip.Size = new System.Drawing.Size(46, 23);
            this.checkBoxXFlip.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXFlip.TabIndex = 262;
            this.checkBoxXFlip.Text = StringResources.GetString(27048);
            this.checkBoxXFlip.CheckedChanged += new System.EventHandler(this.Flip_CheckedChanged);
            // 
            // checkBoxXPreview
            // 
            this.checkBoxXPreview.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXPreview.FocusCuesEnabled = false;
            this.checkBoxXPreview.Location = new System.Drawing.Point(112, 106);
            this.checkBoxXPreview.Name = StringResources.GetString(28415);
            this.checkBoxXPreview.Size = new System.Drawing.Size(80, 23);
            this.checkBoxXPreview.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXPreview.TabIndex = 263;
            this.checkBoxXPreview.Text = StringResources.GetString(28448);
            this.checkBoxXPreview.CheckedChanged += new System.EventHandler(this.PreviewClicked);
            // 
            // SurfaceDivisionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.checkBoxXPreview);
            this.Controls.Add(this.checkBoxXFlip);
            this.Controls.Add(this.buttonXCancel);
            this.Controls.Add(this.buttonXHelp);
            this.Controls.Add(this.buttonXOk);
            this.Controls.Add(this.numericUpDownC);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.numericUpDownXDiv);
            this.Controls.Add(this.numericUpDownYDiv);
            this.Controls.Add(this.comboBoxAxis);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.labelX11);
            this.Controls.Add(this.labelX10);
            this.Name = StringResources.GetString(28740);
            this.Size = new System.Drawing.Size(200, 181);
            this.Load += new System.EventHandler(this.Panel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownXDiv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownYDiv)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
