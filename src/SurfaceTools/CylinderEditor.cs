/*
 * Builds a truncated cone from numeric fields, checkboxes and viewport gizmos, previews it in the
 * Rhino viewports, and adds the resulting surface to the plug-in's documents when the user
 * accepts. The shared settings object is the single source of geometry: control handlers copy
 * every control into it, rebuild the preview and move the gizmos; gizmo handlers write one value
 * into it, rebuild, and push the numbers back into the controls. The preview mesh and polylines
 * are drawn by static DisplayPipeline handlers subscribed in Cilinder_Load and removed in
 * ClearParentControls. Cilinder_Load must run before any edit, because the gizmos it creates are
 * used unguarded afterwards.
 */
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Alsatia.Kernel.Geometry.BaseGeometry;
using Alsatia.Kernel.Geometry;
namespace SurfaceTools
{
    /// <summary>
    /// Panel hosted by a HostPanel parent; ClearParentControls is the exit path for both OK and
    /// Cancel.
    /// </summary>
    public class CylinderEditor : HostPanel
    {
        //======================================================================================
        //==PROPERTIES==========================================================================
        //======================================================================================
        private readonly RhinoDoc doc;
        /// <summary>
        /// Geometry parameters read by every CylinderBuilder; Plane is set only by Cilinder_Load
        /// and the plane gizmo, never from the controls.
        /// </summary>
        private readonly TruncatedConeSettings settings;

        /// <summary>
        /// Latest built surface, replaced on every rebuild; it is the object added on accept.
        /// </summary>
        private AlsatiaSurface surface;

        /// <summary>
        /// The four gizmos are created anew on each EnableGizmos(true) call and only deactivated,
        /// not released, on false.
        /// </summary>
        private PlaneDistanceCallback bottomRadiusGizmo;
        private PlaneDistanceCallback heightGizmo;
        private PlaneGizmo planeGizmo;
        private PlaneDistanceCallback topRadiusGizmo;

        /// <summary>
        /// Mesh drawn by the pipeline handlers and used for bounding boxes; may be null if the
        /// builder returns no surface.
        /// </summary>
        private Mesh previewMesh;
        /// <summary>
        /// Preview-only flag: when set, UpdatePreview shows a subdivided mesh; it never changes the
        /// settings.
        /// </summary>
        private bool smooth;
        private List<Polyline> polylines;
        /// <summary>
        /// Layer render material captured at load; only the second named display mode in
        /// PostDrawObjects uses it.
        /// </summary>
        private DisplayMaterial material;

        //======================================================================================
        //==INIT COMPONENTS=====================================================================
        //======================================================================================
        private System.ComponentModel.IContainer components;

        private LabelX labelX1;
        private CheckBoxX CheckBoxTopCrease;
        private CheckBoxX CheckBoxTopCap;
        private CheckBoxX CheckBoxBottomCrease;
        private CheckBoxX CheckBoxCapBottom;
        private LabelX labelX2;
        private LabelX labelX3;
        private LabelX labelX4;
        private LabelX labelX5;
        /// <summary>
        /// numericUpDown1 holds the top radius, numericUpDown2 the height and numericUpDown3 the
        /// bottom radius, as ReadSettingsFromControls maps them.
        /// </summary>
        private NumericUpDown numericUpDown1;
        private NumericUpDown DivY;
        private NumericUpDown DivX;
        private NumericUpDown numericUpDown2;
        private NumericUpDown numericUpDown3;
        private ButtonX OkButton;
        private ButtonX CancelButton;
        private ButtonX helpButton;
        private CheckBoxX SmoothCheckBox;

        public CylinderEditor(RhinoDoc doc, TruncatedConeSettings settings)
        {
            InitializeComponent();
            LocalizeTexts();
            this.doc = doc;
            this.settings = settings;
            // DecimalPlaces only changes how many digits are shown; Value keeps its full
            // precision.
            numericUpDown2.DecimalPlaces = this.doc.ModelDistanceDisplayPrecision;
            numericUpDown3.DecimalPlaces = this.doc.ModelDistanceDisplayPrecision;
            numericUpDown1.DecimalPlaces = this.doc.ModelDistanceDisplayPrecision;
        }

        private void LocalizeTexts()
        {
            SmoothCheckBox.Text = UiStrings.Smooth;
            CheckBoxTopCrease.Text = UiStrings.Crease;
            CheckBoxBottomCrease.Text = UiStrings.Crease;
            CheckBoxTopCap.Text = UiStrings.Cap_Top;
            CheckBoxCapBottom.Text = UiStrings.Cap_Bottom;
            // Both division labels share one localized string.
            labelX1.Text = labelX2.Text = UiStrings.Div;
            labelX5.Text = UiStrings.Height;
            labelX4.Text = UiStrings.Top_Radius;
            labelX3.Text = UiStrings.Bottom_Radius;
        }

        /// <summary>
        /// Order matters: the plane must be set and the controls read before the preview and gizmos
        /// are built from settings, and the display handlers must be hooked before the redraw shows
        /// the preview.
        /// </summary>
        private void Cilinder_Load(object sender, EventArgs e)
        {
            int materialIndex = doc.Layers.CurrentLayer.RenderMaterialIndex;
            Rhino.DocObjects.Material layerMaterial = doc.Materials[materialIndex];
            material = new DisplayMaterial(layerMaterial);
            // Places the cone on the active viewport's construction plane each time the panel
            // loads.
            settings.Plane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            ReadSettingsFromControls();
            UpdatePreview();
            EnableDisplay(true);
            EnableGizmos(true);
            doc.Views.Redraw();
        }

        /// <summary>
        /// Re-reads all controls, not just the one that changed, so settings always match the
        /// panel. It needs the gizmos created in Cilinder_Load.
        /// </summary>
        private void OnParameterChanged()
        {
            ReadSettingsFromControls();
            UpdatePreview();
            UpdateGizmos();
        }

        private void numericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void numericUpDown3_ValueChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void DivX_ValueChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void DivY_ValueChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void CheckBoxTopCap_CheckedChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void CheckBoxCapBottom_CheckedChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void CheckBoxTopCrease_CheckedChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void CheckBoxBottomCrease_CheckedChanged(object sender, EventArgs e)
        {
            OnParameterChanged();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            ClearParentControls(true);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            ClearParentControls(false);
        }

        private void SmoothCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only the preview is rebuilt; gizmos and settings are untouched.
            smooth = SmoothCheckBox.Checked;
            UpdatePreview();
        }

        private void numericUpDown2_Enter(object sender, EventArgs e)
        {
            // Selects the whole text on focus so typing replaces the value instead of appending to
            // it.
            numericUpDown2.Select(0, numericUpDown2.Text.Length);
        }

        private void numericUpDown1_Enter(object sender, EventArgs e)
        {
            numericUpDown1.Select(0, numericUpDown1.Text.Length);
        }

        private void numericUpDown3_Enter(object sender, EventArgs e)
        {
            numericUpDown3.Select(0, numericUpDown3.Text.Length);
        }

        private void DivX_Enter(object sender, EventArgs e)
        {
            DivX.Select(0, DivX.Text.Length);
        }

        private void DivY_Enter(object sender, EventArgs e)
        {
            DivY.Select(0, DivY.Text.Length);
        }

        /// <summary>
        /// On accept with smoothing on, the flag is cleared for one UpdatePreview call so surface
        /// is rebuilt without subdivision, then restored. The surface is added only if a preview
        /// exists, inside one undo record so one undo removes it. Both paths then deactivate the
        /// gizmos, unhook the display handlers and clear the parent's controls, which removes this
        /// panel.
        /// </summary>
        public override void ClearParentControls(bool accept)
        {
            if (accept)
            {
                if (smooth)
                {
                    smooth = false;
                    UpdatePreview();
                    smooth = true;
                }
                if (previewMesh != null && surface != null)
                {
                    uint undoRecord = doc.BeginUndoRecord(UiStrings.Editing_surface);
                    if (smooth)
                    {
                        MainPlugIn.Instance.Documents.AddSurface(surface, 2);
                    }
                    else
                    {
                        MainPlugIn.Instance.Documents.AddSurface(surface, 2);
                    }
                    doc.EndUndoRecord(undoRecord);
                    MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;
                    MainPlugIn.Instance.Documents.HasChanges = true;
                    doc.Views.Redraw();
                }
            }
            EnableGizmos(false);
            EnableDisplay(false);
            if (this.Parent != null)
            {
                this.Parent.Controls.Clear();
            }
        }

        /// <summary>
        /// Decimal control values become settings; Convert.ToInt32 rounds any fractional division
        /// count to the nearest integer.
        /// </summary>
        private void ReadSettingsFromControls()
        {
            settings.DivX = Convert.ToInt32(DivX.Value);
            settings.DivY = Convert.ToInt32(DivY.Value);
            settings.RadiusBottom = Convert.ToDouble(numericUpDown3.Value);
            settings.RadiusTop = Convert.ToDouble(numericUpDown1.Value);
            settings.Height = Convert.ToDouble(numericUpDown2.Value);
            settings.CapTop = CheckBoxTopCap.Checked;
            settings.CapBottom = CheckBoxCapBottom.Checked;
            settings.CreaseTop = CheckBoxTopCrease.Checked;
            settings.CreaseBottom = CheckBoxBottomCrease.Checked;
        }

        /// <summary>
        /// Only the five numeric values are written; checkboxes are left as they are. Each
        /// assignment that changes a value raises that control's ValueChanged, which runs
        /// OnParameterChanged and copies the clamped value back into settings. Example: a bottom
        /// radius dragged below the control's Minimum is stored as Minimum, so
        /// settings.RadiusBottom becomes Minimum too.
        /// </summary>
        private void WriteSettingsToControls()
        {
            numericUpDown3.Value = ClampToControl(numericUpDown3, settings.RadiusBottom);
            numericUpDown1.Value = ClampToControl(numericUpDown1, settings.RadiusTop);
            numericUpDown2.Value = ClampToControl(numericUpDown2, settings.Height);
            DivX.Value = ClampToControl(DivX, settings.DivX);
            DivY.Value = ClampToControl(DivY, settings.DivY);
        }

        /// <summary>
        /// NumericUpDown.Value throws when given a value outside Minimum to Maximum, so
        /// out-of-range gizmo values are pinned to the nearer bound; an in-range value such as 4.5
        /// passes through Convert.ToDecimal unchanged.
        /// </summary>
        private static decimal ClampToControl(NumericUpDown control, double value)
        {
            if (value <= (double)control.Minimum)
            {
                return control.Minimum;
            }
            if (value >= (double)control.Maximum)
            {
                return control.Maximum;
            }
            return Convert.ToDecimal(value);
        }

        /// <summary>
        /// Smooth mode subdivides the surface twice through CatmullClark and takes the mesh and
        /// cage polylines from it; otherwise both come from the surface itself, and are kept from
        /// the previous build if the builder returns null.
        /// </summary>
        private void UpdatePreview()
        {
            surface = new CylinderBuilder(settings).GetSurface();
            if (smooth)
            {
                previewMesh = CatmullClark.SubdivideToMesh(surface, 2, out polylines);
            }
            else
            {
                if (surface != null)
                {
                    surface.CreateMesh(out previewMesh, true);
                }
                if (surface != null)
                {
                    surface.TryGetPolylines(out polylines);
                }
            }
            doc.Views.Redraw();
        }

        /// <summary>
        /// Refreshes the polylines after RebuildFromSettings, which builds only the mesh and
        /// surface.
        /// </summary>
        private void UpdatePolylines()
        {
            if (surface != null)
            {
                surface.TryGetPolylines(out polylines);
            }
        }

        /// <summary>
        /// DisplayPipeline events are static and keep a reference to this panel, so each true call
        /// needs a matching false call or the preview keeps drawing after the panel is closed.
        /// </summary>
        private void EnableDisplay(bool enable)
        {
            if (enable)
            {
                DisplayPipeline.CalculateBoundingBox += DisplayPipeline_CalculateBoundingBox;
                DisplayPipeline.PostDrawObjects += DisplayPipeline_PostDrawObjects;
                DisplayPipeline.CalculateBoundingBoxZoomExtents += DisplayPipeline_CalculateBoundingBoxZoomExtents;
            }
            else
            {
                DisplayPipeline.CalculateBoundingBox -= DisplayPipeline_CalculateBoundingBox;
                DisplayPipeline.PostDrawObjects -= DisplayPipeline_PostDrawObjects;
                DisplayPipeline.CalculateBoundingBoxZoomExtents -= DisplayPipeline_CalculateBoundingBoxZoomExtents;
            }
            doc.Views.Redraw();
        }

        private void EnableGizmos(bool enable)
        {
            if (enable)
            {
                // The two-argument Plane constructor takes an origin and a normal, so both radius
                // planes are normal to the X axis of the base plane. Example: base plane at the
                // world origin with height 10 gives a top plane whose origin is (0,0,10).
                Plane bottomPlane = new Plane(settings.Plane.Origin, settings.Plane.XAxis);
                Plane topPlane = new Plane(settings.Plane.Origin, settings.Plane.XAxis);
                topPlane.Translate(settings.Plane.ZAxis * settings.Height);

                planeGizmo = new PlaneGizmo(settings.Plane);
                planeGizmo.ValueChanged += PlaneGizmo_ValueChanged;
                planeGizmo.IsActive = true;

                bottomRadiusGizmo = new PlaneDistanceCallback(bottomPlane, PlaneDistanceCallback.MeasureMode.Radius);
                bottomRadiusGizmo.Distance = settings.RadiusBottom;
                bottomRadiusGizmo.ValueChanged += BottomRadiusGizmo_ValueChanged;
                bottomRadiusGizmo.ValueCommitted += BottomRadiusGizmo_ValueCommitted;
                bottomRadiusGizmo.IsActive = true;

                topRadiusGizmo = new PlaneDistanceCallback(topPlane, PlaneDistanceCallback.MeasureMode.Radius);
                topRadiusGizmo.Distance = settings.RadiusTop;
                topRadiusGizmo.ValueChanged += TopRadiusGizmo_ValueChanged;
                topRadiusGizmo.ValueCommitted += TopRadiusGizmo_ValueCommitted;
                topRadiusGizmo.IsActive = true;

                heightGizmo = new PlaneDistanceCallback(settings.Plane, PlaneDistanceCallback.MeasureMode.Linear);
                heightGizmo.Distance = settings.Height;
                heightGizmo.ValueChanged += HeightGizmo_ValueChanged;
                heightGizmo.ValueCommitted += HeightGizmo_ValueCommitted;
                heightGizmo.IsActive = true;
                return;
            }
            // Disabling only flips IsActive; the event subscriptions stay on the gizmo objects.
            planeGizmo.IsActive = false;
            bottomRadiusGizmo.IsActive = false;
            topRadiusGizmo.IsActive = false;
            heightGizmo.IsActive = false;
        }

        /// <summary>
        /// Builds from settings with ToMesh(false), ignoring the smooth flag, so gizmo edits
        /// preview the unsmoothed mesh until a control change calls UpdatePreview.
        /// </summary>
        private void RebuildFromSettings()
        {
            CylinderBuilder builder = new CylinderBuilder(settings);
            previewMesh = builder.ToMesh(false);
            surface = builder.GetSurface();
        }

        /// <summary>
        /// Keeps the top-radius gizmo at the cone's top whenever height or plane changes,
        /// rebuilding its plane exactly as EnableGizmos does.
        /// </summary>
        private void MoveTopRadiusGizmo()
        {
            Plane topPlane = new Plane(settings.Plane.Origin, settings.Plane.XAxis);
            topPlane.Translate(settings.Plane.ZAxis * settings.Height);
            topRadiusGizmo.SetPlane(topPlane);
            topRadiusGizmo.Distance = settings.RadiusTop;
        }

        /// <summary>
        /// Repeats the steps of HeightGizmo_ValueChanged with the committed distance.
        /// </summary>
        private void HeightGizmo_ValueCommitted(object sender, EventArgs e)
        {
            settings.Height = heightGizmo.Distance;
            // The top gizmo is moved before the rebuild so it follows the new height.
            MoveTopRadiusGizmo();
            RebuildFromSettings();
            UpdatePolylines();
            WriteSettingsToControls();
            doc.Views.Redraw();
        }

        private void TopRadiusGizmo_ValueCommitted(object sender, EventArgs e)
        {
            settings.RadiusTop = topRadiusGizmo.Distance;
            RebuildFromSettings();
            UpdatePolylines();
            WriteSettingsToControls();
            doc.Views.Redraw();
        }

        private void BottomRadiusGizmo_ValueCommitted(object sender, EventArgs e)
        {
            settings.RadiusBottom = bottomRadiusGizmo.Distance;
            RebuildFromSettings();
            UpdatePolylines();
            WriteSettingsToControls();
            doc.Views.Redraw();
        }

        /// <summary>
        /// Syncs gizmos after a control edit; the plane gizmo is left alone because no control
        /// changes the plane.
        /// </summary>
        private void UpdateGizmos()
        {
            bottomRadiusGizmo.Distance = settings.RadiusBottom;
            heightGizmo.Distance = settings.Height;
            MoveTopRadiusGizmo();
            doc.Views.Redraw();
        }

        /// <summary>
        /// The plane has no control, so nothing is written back to the panel. The top-radius origin
        /// is the new origin moved by Height along ZAxis: origin (1,2,0), Z axis (0,0,1) and height
        /// 5 give (1,2,5).
        /// </summary>
        private void PlaneGizmo_ValueChanged(object sender, EventArgs e)
        {
            settings.Plane = planeGizmo.Plane;
            RebuildFromSettings();
            heightGizmo.SetOrigin(settings.Plane.Origin);
            bottomRadiusGizmo.SetOrigin(settings.Plane.Origin);
            Point3d topOrigin = settings.Plane.Origin;
            topOrigin.Transform(Transform.Translation(settings.Plane.ZAxis * settings.Height));
            topRadiusGizmo.SetOrigin(topOrigin);
            topRadiusGizmo.Distance = settings.RadiusTop;
            UpdatePolylines();
            doc.Views.Redraw();
        }

        private void HeightGizmo_ValueChanged(object sender, EventArgs e)
        {
            settings.Height = heightGizmo.Distance;
            MoveTopRadiusGizmo();
            RebuildFromSettings();
            UpdatePolylines();
            WriteSettingsToControls();
            doc.Views.Redraw();
        }

        /// <summary>
        /// Writing the controls back here also fires their ValueChanged handlers, so settings are
        /// re-read and the preview is rebuilt again through UpdatePreview.
        /// </summary>
        private void TopRadiusGizmo_ValueChanged(object sender, EventArgs e)
        {
            settings.RadiusTop = topRadiusGizmo.Distance;
            RebuildFromSettings();
            UpdatePolylines();
            WriteSettingsToControls();
            doc.Views.Redraw();
        }

        private void BottomRadiusGizmo_ValueChanged(object sender, EventArgs e)
        {
            settings.RadiusBottom = bottomRadiusGizmo.Distance;
            RebuildFromSettings();
            UpdatePolylines();
            WriteSettingsToControls();
            doc.Views.Redraw();
        }

        /// <summary>
        /// Draws nothing when no polylines have been built; lines are drawn one pixel thick.
        /// </summary>
        private void DrawPolylines(DrawEventArgs e, Color color)
        {
            if (polylines == null)
            {
                return;
            }
            foreach (Polyline polyline in polylines)
            {
                e.Display.DrawPolyline(polyline, color, 1);
            }
        }

        /// <summary>
        /// The display mode's English name is compared with two resource strings: the first mode
        /// draws only polylines, the second shades with the material captured at load, and any
        /// other mode shades with the document's current material, rebuilt on every draw. Layer
        /// color is read per frame, so a layer change recolors the wires at once.
        /// </summary>
        private void DisplayPipeline_PostDrawObjects(object sender, DrawEventArgs e)
        {
            string displayMode = e.Viewport.DisplayMode.EnglishName;
            Color color = doc.Layers.CurrentLayer.Color;
            DisplayMaterial currentMaterial = new DisplayMaterial(doc.Materials[doc.Materials.CurrentMaterialIndex]);
            if (displayMode == StringResources.GetString(22134))
            {
                DrawPolylines(e, color);
            }
            else if (displayMode == StringResources.GetString(22117))
            {
                if (previewMesh != null)
                {
                    e.Display.DrawMeshShaded(previewMesh, material);
                }
                DrawPolylines(e, color);
            }
            else
            {
                if (previewMesh != null)
                {
                    e.Display.DrawMeshShaded(previewMesh, currentMaterial);
                }
                DrawPolylines(e, color);
            }
        }

        /// <summary>
        /// Adds the preview mesh to zoom extents, which otherwise would not see geometry that is
        /// not yet in the document.
        /// </summary>
        private void DisplayPipeline_CalculateBoundingBoxZoomExtents(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (previewMesh != null)
            {
                e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
            }
        }

        /// <summary>
        /// Adds the preview to the scene bounds so the viewport does not clip the mesh.
        /// </summary>
        private void DisplayPipeline_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            if (previewMesh != null)
            {
                e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
            }
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            // Runs a localized script chosen by a resource string.
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(32710));
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each numeric control's initial Value is set before its ValueChanged handler is attached,
        /// so the defaults do not run OnParameterChanged before Cilinder_Load has created the
        /// gizmos.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.CheckBoxTopCrease = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CheckBoxTopCap = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CheckBoxBottomCrease = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.CheckBoxCapBottom = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.DivY = new System.Windows.Forms.NumericUpDown();
            this.DivX = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.helpButton = new DevComponents.DotNetBar.ButtonX();
            this.SmoothCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DivY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DivX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).BeginInit();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(136, 33);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(20, 20);
            this.labelX1.TabIndex = 53;
            this.labelX1.Text = "Div";
            // 
            // CheckBoxTopCrease
            // 
            this.CheckBoxTopCrease.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CheckBoxTopCrease.FocusCuesEnabled = false;
            this.CheckBoxTopCrease.Location = new System.Drawing.Point(116, 79);
            this.CheckBoxTopCrease.Name = "CheckBoxTopCrease";
            this.CheckBoxTopCrease.Size = new System.Drawing.Size(80, 23);
            this.CheckBoxTopCrease.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CheckBoxTopCrease.TabIndex = 52;
            this.CheckBoxTopCrease.Text = "Crease";
            this.CheckBoxTopCrease.CheckedChanged += new System.EventHandler(this.CheckBoxTopCrease_CheckedChanged);
            // 
            // CheckBoxTopCap
            // 
            this.CheckBoxTopCap.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CheckBoxTopCap.FocusCuesEnabled = false;
            this.CheckBoxTopCap.Location = new System.Drawing.Point(3, 79);
            this.CheckBoxTopCap.Name = "CheckBoxTopCap";
            this.CheckBoxTopCap.Size = new System.Drawing.Size(100, 24);
            this.CheckBoxTopCap.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CheckBoxTopCap.TabIndex = 51;
            this.CheckBoxTopCap.Text = "Cap Top";
            this.CheckBoxTopCap.CheckedChanged += new System.EventHandler(this.CheckBoxTopCap_CheckedChanged);
            // 
            // CheckBoxBottomCrease
            // 
            this.CheckBoxBottomCrease.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CheckBoxBottomCrease.FocusCuesEnabled = false;
            this.CheckBoxBottomCrease.Location = new System.Drawing.Point(117, 106);
            this.CheckBoxBottomCrease.Name = "CheckBoxBottomCrease";
            this.CheckBoxBottomCrease.Size = new System.Drawing.Size(80, 23);
            this.CheckBoxBottomCrease.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CheckBoxBottomCrease.TabIndex = 50;
            this.CheckBoxBottomCrease.Text = "Crease";
            this.CheckBoxBottomCrease.CheckedChanged += new System.EventHandler(this.CheckBoxBottomCrease_CheckedChanged);
            // 
            // CheckBoxCapBottom
            // 
            this.CheckBoxCapBottom.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CheckBoxCapBottom.FocusCuesEnabled = false;
            this.CheckBoxCapBottom.Location = new System.Drawing.Point(3, 106);
            this.CheckBoxCapBottom.Name = "CheckBoxCapBottom";
            this.CheckBoxCapBottom.Size = new System.Drawing.Size(100, 22);
            this.CheckBoxCapBottom.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CheckBoxCapBottom.TabIndex = 49;
            this.CheckBoxCapBottom.Text = "Cap Bottom";
            this.CheckBoxCapBottom.CheckedChanged += new System.EventHandler(this.CheckBoxCapBottom_CheckedChanged);
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(136, 11);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(20, 20);
            this.labelX2.TabIndex = 48;
            this.labelX2.Text = "Div";
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(2, 55);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(76, 18);
            this.labelX3.TabIndex = 47;
            this.labelX3.Text = "Bottom Radius";
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(2, 34);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(76, 18);
            this.labelX4.TabIndex = 46;
            this.labelX4.Text = "Top Radius";
            // 
            // labelX5
            // 
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(2, 11);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(76, 18);
            this.labelX5.TabIndex = 45;
            this.labelX5.Text = "Height";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.DecimalPlaces = 2;
            this.numericUpDown1.Location = new System.Drawing.Point(80, 33);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(52, 20);
            this.numericUpDown1.TabIndex = 2;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown1.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            this.numericUpDown1.Enter += new System.EventHandler(this.numericUpDown1_Enter);
            // 
            // DivY
            // 
            this.DivY.Location = new System.Drawing.Point(162, 33);
            this.DivY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.DivY.Name = "DivY";
            this.DivY.Size = new System.Drawing.Size(39, 20);
            this.DivY.TabIndex = 5;
            this.DivY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.DivY.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.DivY.ValueChanged += new System.EventHandler(this.DivY_ValueChanged);
            this.DivY.Enter += new System.EventHandler(this.DivY_Enter);
            // 
            // DivX
            // 
            this.DivX.Location = new System.Drawing.Point(162, 11);
            this.DivX.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.DivX.Name = "DivX";
            this.DivX.Size = new System.Drawing.Size(39, 20);
            this.DivX.TabIndex = 4;
            this.DivX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.DivX.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.DivX.ValueChanged += new System.EventHandler(this.DivX_ValueChanged);
            this.DivX.Enter += new System.EventHandler(this.DivX_Enter);
            // 
            // numericUpDown2
            // 
            this.numericUpDown2.DecimalPlaces = 2;
            this.numericUpDown2.Location = new System.Drawing.Point(80, 11);
            this.numericUpDown2.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.numericUpDown2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.Size = new System.Drawing.Size(52, 20);
            this.numericUpDown2.TabIndex = 1;
            this.numericUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown2.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown2.ValueChanged += new System.EventHandler(this.numericUpDown2_ValueChanged);
            this.numericUpDown2.Enter += new System.EventHandler(this.numericUpDown2_Enter);
            // 
            // numericUpDown3
            // 
            this.numericUpDown3.DecimalPlaces = 2;
            this.numericUpDown3.Location = new System.Drawing.Point(80, 55);
            this.numericUpDown3.Maximum = new decimal(new int[] {
            -1304428545,
            434162106,
            542,
            0});
            this.numericUpDown3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDown3.Name = "numericUpDown3";
            this.numericUpDown3.Size = new System.Drawing.Size(52, 20);
            this.numericUpDown3.TabIndex = 3;
            this.numericUpDown3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown3.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDown3.ValueChanged += new System.EventHandler(this.numericUpDown3_ValueChanged);
            this.numericUpDown3.Enter += new System.EventHandler(this.numericUpDown3_Enter);
            // 
            // OkButton
            // 
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkButton.Image = IconResources.ICO_BUTTON_OK;
            this.OkButton.Location = new System.Drawing.Point(3, 164);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(26, 29);
            this.OkButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.OkButton.TabIndex = 6;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelButton.FocusCuesEnabled = false;
            this.CancelButton.Image = IconResources.ICO_BUTTON_CANCEL;
            this.CancelButton.Location = new System.Drawing.Point(37, 164);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(26, 29);
            this.CancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CancelButton.TabIndex = 55;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // helpButton
            // 
            this.helpButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.helpButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.helpButton.FocusCuesEnabled = false;
            this.helpButton.Image = IconResources.ICO_BUTTON_HELP;
            this.helpButton.Location = new System.Drawing.Point(71, 164);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(26, 29);
            this.helpButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.helpButton.TabIndex = 56;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // SmoothCheckBox
            // 
            this.SmoothCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.SmoothCheckBox.Location = new System.Drawing.Point(4, 131);
            this.SmoothCheckBox.Name = "SmoothCheckBox";
            this.SmoothCheckBox.Size = new System.Drawing.Size(100, 23);
            this.SmoothCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.SmoothCheckBox.TabIndex = 57;
            this.SmoothCheckBox.Text = "Smooth";
            this.SmoothCheckBox.CheckedChanged += new System.EventHandler(this.SmoothCheckBox_CheckedChanged);
            // 
            // Cilinder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.SmoothCheckBox);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.CheckBoxTopCrease);
            this.Controls.Add(this.CheckBoxTopCap);
            this.Controls.Add(this.CheckBoxBottomCrease);
            this.Controls.Add(this.CheckBoxCapBottom);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.labelX5);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.DivY);
            this.Controls.Add(this.DivX);
            this.Controls.Add(this.numericUpDown2);
            this.Controls.Add(this.numericUpDown3);
            this.Name = "Cilinder";
            this.Size = new System.Drawing.Size(205, 196);
            this.Load += new System.EventHandler(this.Cilinder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DivY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DivX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).EndInit();
            this.ResumeLayout(false);

        }


    }
}
