/*
 * Hosts an editing panel for a surface that TorusSurfaceBuilder builds from basePlane and the
 * shared GridSettings, where X and Y are the two radii and DivX and DivY the division counts. The
 * numeric controls and three gizmos all write into settings, and each write is followed by
 * UpdateSurface. UpdateSurface rebuilds previewMesh and previewPolylines, which handlers on
 * Rhino's static display pipeline events draw. The allowUpdates flag stops the control handlers
 * from reacting while UpdateControls copies settings back into the controls. ClearParentControls
 * either adds the surface inside an undo record or discards it, then removes the gizmos, the
 * drawing hooks and the panel.
 */
namespace SurfaceTools {
    /// <summary>
    /// Torus surface editing panel.
    /// </summary>
    public class SubdivisionPanel : HostPanel {
        /// <summary>
        /// Document whose layers, materials, views and undo records the panel reads and writes.
        /// </summary>
        private readonly Rhino.RhinoDoc doc;
        /// <summary>
        /// Starts false, so ValueChanged events raised while InitializeComponent sets control
        /// values return early, before settings is assigned; later it is false only inside
        /// UpdateControls.
        /// </summary>
        private bool allowUpdates;
        private PlaneGizmo planeGizmo;
        /// <summary>
        /// Both radius gizmos stay null until EnableGizmos runs, which is why UpdateControls and
        /// UpdateGizmos test radius2Gizmo for null.
        /// </summary>
        private PlaneDistanceCallback radius1Gizmo;
        private PlaneDistanceCallback radius2Gizmo;
        /// <summary>
        /// UpdateSurface rebuilds this and the display handlers read it; while it is null, no
        /// shaded preview is drawn and no bounding box is added.
        /// </summary>
        private Rhino.Geometry.Mesh previewMesh;
        /// <summary>
        /// Placement of the surface: set from the active viewport's construction plane at load,
        /// then replaced whenever planeGizmo moves.
        /// </summary>
        private Rhino.Geometry.Plane basePlane;
        /// <summary>
        /// When true, UpdateSurface previews a Catmull-Clark subdivided mesh instead of meshing the
        /// surface directly.
        /// </summary>
        private bool smooth;
        /// <summary>
        /// Wire preview drawn in every display mode, filled by the same UpdateSurface call as
        /// previewMesh.
        /// </summary>
        private System.Collections.Generic.List<Rhino.Geometry.Polyline> previewPolylines;
        /// <summary>
        /// Most recently built surface; CreateSurface rebuilds it once more before adding it to the
        /// documents.
        /// </summary>
        private Alsatia.Kernel.Geometry.BaseGeometry.AlsatiaSurface surface;
        /// <summary>
        /// Built once at load from the current layer's render material and used only in the second
        /// display-mode branch of DisplayPipeline_PostDrawObjects.
        /// </summary>
        private Rhino.Display.DisplayMaterial displayMaterial;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label radius1Label;
        private System.Windows.Forms.NumericUpDown radius1UpDown;
        private System.Windows.Forms.NumericUpDown divisions1UpDown;
        private System.Windows.Forms.Label divisions1Label;
        private System.Windows.Forms.NumericUpDown divisions2UpDown;
        private System.Windows.Forms.Label divisions2Label;
        private System.Windows.Forms.Label radius2Label;
        private System.Windows.Forms.NumericUpDown radius2UpDown;
        private DevComponents.DotNetBar.ButtonX helpButton;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private DevComponents.DotNetBar.Controls.CheckBoxX smoothCheckBox;
        /// <summary>
        /// Supplied by the caller and changed in place, so the radii and divisions chosen here
        /// remain in the caller's object after the panel closes.
        /// </summary>
        private readonly GridSettings settings;
        /// <summary>
        ///  Constructor
        /// </summary>
        public SubdivisionPanel(Rhino.RhinoDoc rhinoDoc, GridSettings gridSettings) {
            // Must run first, because ApplyLocalizedText and the DecimalPlaces lines below use the
            // controls it creates.
            InitializeComponent();
            // Replaces the Text values set in InitializeComponent with the localized labels.
            ApplyLocalizedText();            
            // Start updating the radius and numbers
            doc = rhinoDoc;
            allowUpdates = true;
            settings = gridSettings;
            // Set the radius display precision.
            radius1UpDown.DecimalPlaces = doc.ModelDistanceDisplayPrecision;
            radius2UpDown.DecimalPlaces = doc.ModelDistanceDisplayPrecision;
        }
        /// <summary>
        ///  Applies localized texts
        /// </summary>
        private void ApplyLocalizedText() {
            radius1Label.Text = UiStrings.Radius_1;
            radius2Label.Text = UiStrings.Radius_2;
            divisions1Label.Text = divisions2Label.Text = UiStrings.Div;
            smoothCheckBox.Text = UiStrings.Smooth;
        }
        /// <summary>
        ///  ThisLoad Event
        /// </summary>
        private void SubdivisionPanel_Load(object sender, System.EventArgs e) {
            // Grab current layer material index
            int materialIndex = doc.Layers.CurrentLayer.RenderMaterialIndex;
            // Grab Render Material
            Rhino.DocObjects.Material material = doc.Materials[materialIndex];
            // Set display material color
            displayMaterial = new Rhino.Display.DisplayMaterial(material);
            // start off updating the surface
            basePlane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            // The order matters here. UpdateControls copies settings into the controls, raising a
            // maximum where a radius exceeds it, and UpdateSettings reads the controls back so
            // both agree. UpdateSurface then needs basePlane, which was set just above.
            // EnableGizmos reads basePlane and settings.X, and UpdateGizmos places radius2Gizmo
            // only after it exists.
            UpdateControls();
            UpdateSettings();
            UpdateSurface();
            EnableDrawing(true);
            EnableGizmos(true);
            UpdateGizmos();
            // With allowUpdates now true, this runs Radius1UpDown_ValueChanged only if the value
            // differs from what the control already holds.
            radius1UpDown.Value = System.Convert.ToDecimal(settings.X);
        }
        /// <summary>
        ///  ThisLeave Event
        /// </summary>
        private void SubdivisionPanel_Leave(object sender, System.EventArgs e) {
            // Releases any mouse capture the viewport holds when focus leaves the panel.
            Rhino.RhinoApp.ReleaseMouseCapture();
        }
        /// <summary>
        ///  NumericUpDownRadius1_ValueChanged Event
        /// </summary>
        private void Radius1UpDown_ValueChanged(object sender, System.EventArgs e) {
            // Returns while UpdateControls is writing values, so those writes do not feed back
            // into settings.
            if (!allowUpdates) return;
            double radius = System.Convert.ToDouble(radius1UpDown.Value);
            // Linked upsampling values
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control) {
                settings.X = radius;
                settings.Y = radius;
                UpdateControls();
            } else {
                settings.X = radius;
            }
            // Gizmos are moved first so they match the new radius, then the preview is rebuilt and
            // all views are redrawn.
            UpdateGizmos();
            UpdateSurface();
            doc.Views.Redraw();
        }
        /// <summary>
        ///  ThisCheckboxX1_CheckedChanged Event
        /// </summary>
        private void SmoothCheckBox_CheckedChanged(object sender, System.EventArgs e) {
            // Updating the smooth value
            smooth = smoothCheckBox.Checked;
            // No allowUpdates check; UpdateSurface redraws the views itself whenever a surface is
            // built.
            UpdateSurface();
        }
        /// <summary>
        ///  NumericUpDownRadius2_ValueChanged Event
        /// </summary>
        private void Radius2UpDown_ValueChanged(object sender, System.EventArgs e) {
            if (!allowUpdates) return;
            double radius = System.Convert.ToDouble(radius2UpDown.Value);
            // The second radius is capped at the first: with X = 4, typing 6 stores Y = 4.
            if (radius > settings.X) radius = settings.X;
            // Linked upsampling values
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control) {
                settings.X = radius;
                settings.Y = radius;
                UpdateControls();
            } else {
                settings.Y = radius;
            }
            UpdateGizmos();
            UpdateSurface();
            doc.Views.Redraw();
        }
        /// <summary>
        ///  NumericUpDownSubdivisions1_ValueChanged Event
        /// </summary>
        private void Divisions1UpDown_ValueChanged(object sender, System.EventArgs e) {
            // The division controls show no decimals, so the cast yields the whole number shown.
            if (!allowUpdates) return;
            int divisions = (int)divisions1UpDown.Value;
            // Linked upsampling values
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control) {
                settings.DivX = divisions;
                settings.DivY = divisions;
                UpdateControls();
            } else {
                settings.DivX = divisions;
            }
            // Only the preview is rebuilt here, because the gizmos show radii and not division
            // counts.
            UpdateSurface();
        }
        /// <summary>
        ///  NumericUpDownSubdivisions2_ValueChanged Event
        /// </summary>
        private void Divisions2UpDown_ValueChanged(object sender, System.EventArgs e) {
            if (!allowUpdates) return;
            int divisions = (int)divisions2UpDown.Value;
            // Linked upsampling values
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control) {
                settings.DivX = divisions;
                settings.DivY = divisions;
                UpdateControls();
            } else {
                settings.DivY = divisions;
            }
            UpdateSurface();
        }
        /// <summary>
        ///  Button_PreviewKeyDown Event
        /// </summary>
        private void Button_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e) {
            // Both the OK and the Cancel buttons use this handler, so pressing Return while either
            // has focus commits the surface.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
                ClearParentControls(true);
        }
        /// <summary>
        ///  OkButton_Enter Event
        /// </summary>
        private void OkButton_Enter(object sender, System.EventArgs e) {
            // Enter and Leave on the OK, Cancel and Help buttons toggle Checked, so the button
            // that has focus shows as highlighted.
            okButton.Checked = true;
        }
        /// <summary>
        ///  OkButton_Leave Event
        /// </summary>
        private void OkButton_Leave(object sender, System.EventArgs e) {
            okButton.Checked = false;
        }
        /// <summary>
        ///  OkButton_Click Event
        /// </summary>
        private void OkButton_Click(object sender, System.EventArgs e) {
            // Commits: adds the surface and closes the panel.
            ClearParentControls(true);
        }
        /// <summary>
        ///  CancelButton_Enter Event
        /// </summary>
        private void CancelButton_Enter(object sender, System.EventArgs e) {
            cancelButton.Checked = true;
        }
        /// <summary>
        ///  CancelButton_Leave Event
        /// </summary>
        private void CancelButton_Leave(object sender, System.EventArgs e) {
            cancelButton.Checked = false;
        }
        /// <summary>
        ///  CancelButton_Click Event
        /// </summary>
        private void CancelButton_Click(object sender, System.EventArgs e) {
            // Discards: closes the panel without adding anything.
            ClearParentControls(false);
        }
        /// <summary>
        ///  HelpButton_Enter Event
        /// </summary>
        private void HelpButton_Enter(object sender, System.EventArgs e) {
            helpButton.Checked = true;
        }
        /// <summary>
        ///  HelpButton_Leave Event
        /// </summary>
        private void HelpButton_Leave(object sender, System.EventArgs e) {
            helpButton.Checked = false;
        }
        /// <summary>
        ///  CPlaneMove Event
        /// </summary>
        private void PlaneGizmo_ValueChanged(object sender, System.EventArgs e) {
            // Copies the moved plane, rebuilds the preview, then moves both radius gizmos to the
            // new origin.
            basePlane = planeGizmo.Plane;
            UpdateSurface();
            radius1Gizmo.SetOrigin(basePlane.Origin);
            radius2Gizmo.SetOrigin(basePlane.Origin);
            // radius2Gizmo then sits settings.X above the origin along world Y, whatever the
            // plane's orientation: with the origin at (0,0,0) and X = 5, it sits at (0,5,0).
            Rhino.Geometry.Point3d gizmoOrigin = new Rhino.Geometry.Point3d(planeGizmo.Plane.Origin.X, planeGizmo.Plane.Origin.Y + settings.X, planeGizmo.Plane.Origin.Z);
            radius2Gizmo.SetOrigin(gizmoOrigin);
            doc.Views.Redraw();
        }
        /// <summary>
        ///  UpDownBaseMove Event
        /// </summary>
        private void Radius1Gizmo_ValueChanged(object sender, System.EventArgs e) {
            // A drag changes settings.X at once, but radius1UpDown is updated only when the drag
            // is committed.
            settings.X = radius1Gizmo.Distance;
            Rhino.Geometry.Point3d gizmoOrigin = new Rhino.Geometry.Point3d(planeGizmo.Plane.Origin.X, planeGizmo.Plane.Origin.Y + settings.X, planeGizmo.Plane.Origin.Z);
            radius2Gizmo.SetOrigin(gizmoOrigin);
            UpdateSurface();
            doc.Views.Redraw();
        }
        /// <summary>
        ///  UpDownHeightMove Event
        /// </summary>
        private void Radius2Gizmo_ValueChanged(object sender, System.EventArgs e) {
            // A second-radius drag longer than the first is pulled back: with X = 3 and a drag to
            // 4, the gizmo distance and Y both become 3.
            if (radius2Gizmo.Distance > radius1Gizmo.Distance) {
                settings.Y = settings.X;
                radius2Gizmo.Distance = settings.Y;
            }
            settings.Y = radius2Gizmo.Distance;
            UpdateSurface();
            doc.Views.Redraw();
        }
        /// <summary>
        ///  UpDownBase Event
        /// </summary>
        private void Radius1Gizmo_ValueCommitted(object sender, System.EventArgs e) {
            // With allowUpdates true, this assignment runs Radius1UpDown_ValueChanged, which sets
            // settings.X again and links Y if Control is held.
            radius1UpDown.Value = System.Convert.ToDecimal(radius1Gizmo.Distance);
            doc.Views.Redraw();
        }
        /// <summary>
        ///  UpDownHeight Event
        /// </summary>
        private void Radius2Gizmo_ValueCommitted(object sender, System.EventArgs e) {
            // Runs Radius2UpDown_ValueChanged in the same way, which again caps the value at
            // settings.X.
            radius2UpDown.Value = System.Convert.ToDecimal(radius2Gizmo.Distance);
            doc.Views.Redraw();
        }
        /// <summary>
        ///  Closes the panel, creating the surface when committed.
        /// </summary>
        public override void ClearParentControls(bool commit) {
            // Wrapping CreateSurface between BeginUndoRecord and EndUndoRecord lets one undo
            // remove the added surface.
            if (commit) {
                //Start the undo
                uint undoRecord = doc.BeginUndoRecord(UiStrings.Editing_surface);
                // Create Surface Object
                CreateSurface();
                // End the undo
                doc.EndUndoRecord(undoRecord);
            }
            // Disable Editing Visual Aid
            EnableGizmos(false);
            // Disable Calculation and Drawing
            EnableDrawing(false);
            // Removes Itself From Parent.
            if (Parent != null) Parent.Controls.Clear();
        }
        /// <summary>
        ///  Start updating the Radius and numbers
        /// </summary>
        private void UpdateControls() {
            // Clearing the flag makes the four value writes below skip their handlers. Each
            // Maximum is raised first so the write stays in range: with a maximum of 10 and X =
            // 12, the maximum becomes 12.
            allowUpdates = false;
            if (radius1UpDown.Maximum <= (decimal)settings.X)
                radius1UpDown.Maximum = (decimal)settings.X;
            if (radius2UpDown.Maximum <= (decimal)settings.Y)
                radius2UpDown.Maximum = (decimal)settings.Y;
            radius1UpDown.Value = System.Convert.ToDecimal(settings.X);
            radius2UpDown.Value = System.Convert.ToDecimal(settings.Y);
            divisions1UpDown.Value = System.Convert.ToDecimal(settings.DivX);
            divisions2UpDown.Value = System.Convert.ToDecimal(settings.DivY);
            // Skipped on the first call from the Load handler, which comes before EnableGizmos has
            // created the gizmos.
            if (radius2Gizmo != null) {
                Rhino.Geometry.Point3d gizmoOrigin = new Rhino.Geometry.Point3d(planeGizmo.Plane.Origin.X, planeGizmo.Plane.Origin.Y + settings.X, planeGizmo.Plane.Origin.Z);
                radius2Gizmo.SetOrigin(gizmoOrigin);
            }
            // Must be restored before returning; otherwise every later edit in the controls would
            // be ignored.
            allowUpdates = true;
        }
        /// <summary>
        ///  Start updating the numbers
        /// </summary>
        private void UpdateSettings() {
            // Opposite direction to UpdateControls: copies the control values into settings.
            settings.DivX = System.Convert.ToInt32(divisions1UpDown.Value);
            settings.DivY = System.Convert.ToInt32(divisions2UpDown.Value);
            settings.X = System.Convert.ToDouble(radius1UpDown.Value);
            settings.Y = System.Convert.ToDouble(radius2UpDown.Value);
        }
        /// <summary>
        ///  Start updating the preview surface.
        /// </summary>
        private void UpdateSurface() {
            // A new builder is created on each call from the current plane and settings. When it
            // returns null, the previous preview geometry stays in place and no redraw is done.
            surface = new TorusSurfaceBuilder(basePlane, settings).GetSurface();
            if (surface != null) {
                if (smooth) {
                    previewMesh = Alsatia.Kernel.Geometry.CatmullClark.SubdivideToMesh(surface, 2, out previewPolylines);
                } else {
                    // Both calls overwrite the preview fields through their out parameters.
                    if (surface != null) surface.CreateMesh(out previewMesh, true);
                    if (surface != null) surface.TryGetPolylines(out previewPolylines);
                }
                doc.Views.Redraw();
            }
        }
        /// <summary>
        ///  Creates the final surface object.
        /// </summary>
        private void CreateSurface() {
            // The build is redone with smooth off, so the surface added is the directly built one
            // whatever the preview showed. smooth stays false afterwards, and the panel closes
            // right after.
            bool wasSmooth = smooth;
            smooth = false;
            UpdateSurface();
            if (surface != null) {
                if (wasSmooth) {
                    MainPlugIn.Instance.Documents.AddSurface(surface, 2);
                } else {
                    MainPlugIn.Instance.Documents.AddSurface(surface, 2);
                }
                // After the surface is added, the plugin's document set is switched to
                // SelectionMode2.Light and flagged with NeedsRefresh.
                MainPlugIn.Instance.Documents.SelectionMode2 = SelectionMode2.Light;
                MainPlugIn.Instance.Documents.NeedsRefresh = true;
            }
        }
        /// <summary>
        ///  Brings up interactive editing objects.
        /// </summary>
        private void EnableGizmos(bool enable) {
            if (enable) {
                // radius1Gizmo measures along the plane's X axis and radius2Gizmo along its Y
                // axis, both from the plane origin.
                Rhino.Geometry.Plane radius1Plane = new Rhino.Geometry.Plane(basePlane.Origin, basePlane.XAxis);
                Rhino.Geometry.Plane radius2Plane = new Rhino.Geometry.Plane(basePlane.Origin, basePlane.YAxis * settings.X);
                // Each gizmo gets its handlers attached before it is switched on with IsActive.
                planeGizmo = new PlaneGizmo(basePlane);
                planeGizmo.ValueChanged += PlaneGizmo_ValueChanged;
                planeGizmo.IsActive = true;
                radius1Gizmo = new PlaneDistanceCallback(radius1Plane, PlaneDistanceCallback.MeasureMode.Symmetric);
                radius1Gizmo.Distance = settings.X;
                radius1Gizmo.ValueChanged += Radius1Gizmo_ValueChanged;
                radius1Gizmo.ValueCommitted += Radius1Gizmo_ValueCommitted;
                radius1Gizmo.IsActive = true;
                radius2Gizmo = new PlaneDistanceCallback(radius2Plane, PlaneDistanceCallback.MeasureMode.Symmetric);
                radius2Gizmo.Distance = settings.Y;
                radius2Gizmo.ValueChanged += Radius2Gizmo_ValueChanged;
                radius2Gizmo.ValueCommitted += Radius2Gizmo_ValueCommitted;
                radius2Gizmo.IsActive = true;
            } else {
                // Only deactivates the gizmos, so EnableGizmos(true) must have run first or these
                // fields are null.
                planeGizmo.IsActive = false;
                radius1Gizmo.IsActive = false;
                radius2Gizmo.IsActive = false;
            }
        }
        /// <summary>
        ///  Updates editing object locations
        /// </summary>
        private void UpdateGizmos() {
            // Copies both radii into the gizmos and keeps radius2Gizmo settings.X above the plane
            // origin along world Y. planeGizmo is assumed to exist whenever radius2Gizmo does,
            // since EnableGizmos creates them together.
            if (radius1Gizmo != null)radius1Gizmo.Distance = settings.X;
            if (radius2Gizmo != null) {
                radius2Gizmo.Distance = settings.Y;
                Rhino.Geometry.Point3d gizmoOrigin = new Rhino.Geometry.Point3d(planeGizmo.Plane.Origin.X, planeGizmo.Plane.Origin.Y + settings.X, planeGizmo.Plane.Origin.Z);
                radius2Gizmo.SetOrigin(gizmoOrigin);
            }
        }
        /// <summary>
        ///  Start computing and drawing.
        /// </summary>
        private void EnableDrawing(bool enable) {
            if (enable) {
                // These are static pipeline events, so the panel stays attached until
                // EnableDrawing(false) removes the same handlers.
                Rhino.Display.DisplayPipeline.CalculateBoundingBox += DisplayPipeline_CalculateBoundingBox;
                Rhino.Display.DisplayPipeline.PostDrawObjects += DisplayPipeline_PostDrawObjects;
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents += DisplayPipeline_CalculateBoundingBoxZoomExtents;
            } else {
                Rhino.Display.DisplayPipeline.CalculateBoundingBox -= DisplayPipeline_CalculateBoundingBox;
                Rhino.Display.DisplayPipeline.PostDrawObjects -= DisplayPipeline_PostDrawObjects;
                Rhino.Display.DisplayPipeline.CalculateBoundingBoxZoomExtents -= DisplayPipeline_CalculateBoundingBoxZoomExtents;
            }
            // Redraws in both cases, so the preview appears at once or disappears at once.
            doc.Views.Redraw();
        }
        /// <summary>
        ///  PostDrawObjects Event
        /// </summary>
        private void DisplayPipeline_PostDrawObjects(object sender, Rhino.Display.DrawEventArgs e) {
            // Runs on every frame: wires use the current layer colour, and currentMaterial comes
            // from the document's current material index.
            System.Drawing.Color layerColor = doc.Layers.CurrentLayer.Color;
            Rhino.Display.DisplayMaterial currentMaterial = new Rhino.Display.DisplayMaterial(doc.Materials[doc.Materials.CurrentMaterialIndex]);
            string displayModeName = e.Viewport.DisplayMode.EnglishName;
            // Compares the viewport's display-mode name with two resource strings. On the first
            // match only wires are drawn; on the second the mesh is shaded with displayMaterial
            // plus wires. Any other mode shades with currentMaterial plus wires.
            if (displayModeName == StringResources.GetString(22134)) {
                if (previewPolylines != null) {
                    foreach (Rhino.Geometry.Polyline polyline in previewPolylines) {
                        e.Display.DrawPolyline(polyline, layerColor, 1);
                    }
                }
            } else if (displayModeName == StringResources.GetString(22117)) {
                if (previewMesh != null) e.Display.DrawMeshShaded(previewMesh, displayMaterial);
                if (previewPolylines != null) {
                    foreach (Rhino.Geometry.Polyline polyline in previewPolylines) {
                        e.Display.DrawPolyline(polyline, layerColor, 1);
                    }
                }
            } else {
                if (previewMesh != null) e.Display.DrawMeshShaded(previewMesh, currentMaterial);
                if (previewPolylines != null) {
                    foreach (Rhino.Geometry.Polyline polyline in previewPolylines) {
                        e.Display.DrawPolyline(polyline, layerColor, 1);
                    }
                }
            }
        }
        /// <summary>
        ///  CalculateBoundingBoxZoomExtents Event
        /// </summary>
        private void DisplayPipeline_CalculateBoundingBoxZoomExtents(object sender, Rhino.Display.CalculateBoundingBoxEventArgs e) {
            // Adds the preview mesh to zoom extents so zooming covers the unsaved preview; the
            // polylines are not included.
            if (previewMesh != null) e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
        }
        /// <summary>
        ///  CalculateBoundingBox Event
        /// </summary>
        private void DisplayPipeline_CalculateBoundingBox(object sender, Rhino.Display.CalculateBoundingBoxEventArgs e) {
            // Adds the mesh box to the view's drawing bounds so the preview is not clipped.
            if (previewMesh != null) e.IncludeBoundingBox(previewMesh.GetBoundingBox(true));
        }
        /// <summary>
        ///  NumericUpDownRadius1_SelectAll Event
        /// </summary>
        private void Radius1UpDown_Enter(object sender, System.EventArgs e) {
            // Selects the whole text on focus so typing replaces the value instead of adding to
            // it.
            radius1UpDown.Select(0, radius1UpDown.Text.Length);
        }
        /// <summary>
        ///  NumericUpDownRadius2_SelectAll Event
        /// </summary>
        private void Radius2UpDown_Enter(object sender, System.EventArgs e) {
            radius2UpDown.Select(0, radius2UpDown.Text.Length);
        }
        /// <summary>
        ///  NumericUpDownSubdivisions1_SelectAll Event
        /// </summary>
        private void Divisions1UpDown_Enter(object sender, System.EventArgs e) {
            divisions1UpDown.Select(0, divisions1UpDown.Text.Length);
        }
        /// <summary>
        ///  NumericUpDownSubdivisions2_SelectAll Event
        /// </summary>
        private void Divisions2UpDown_Enter(object sender, System.EventArgs e) {
            divisions2UpDown.Select(0, divisions2UpDown.Text.Length);
        }
        /// <summary>
        ///  HelpButton Event
        /// </summary>
        private void HelpButton_Click(object sender, System.EventArgs e) {
            // Runs a localized help script chosen by a resource string key.
            LanguageScriptRunner.RunLocalizedScript(StringResources.GetString(34325));
        }
        /// <summary>
        ///  Disposing Event
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Disposes the designer container only on an explicit dispose, then lets the base
            // class release its own resources.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        ///  Component Initializer
        /// </summary>
        private void InitializeComponent() {
            this.radius1Label = new System.Windows.Forms.Label();
            this.radius1UpDown = new System.Windows.Forms.NumericUpDown();
            this.divisions1UpDown = new System.Windows.Forms.NumericUpDown();
            this.divisions1Label = new System.Windows.Forms.Label();
            this.divisions2UpDown = new System.Windows.Forms.NumericUpDown();
            this.divisions2Label = new System.Windows.Forms.Label();
            this.radius2Label = new System.Windows.Forms.Label();
            this.radius2UpDown = new System.Windows.Forms.NumericUpDown();
            this.helpButton = new DevComponents.DotNetBar.ButtonX();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.smoothCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.radius1UpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.divisions1UpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.divisions2UpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radius2UpDown)).BeginInit();
            SuspendLayout();
            // 
            // radius1Label
            // 
            this.radius1Label.AutoSize = true;
            this.radius1Label.Font = new System.Drawing.Font(StringResources.GetString(30225), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radius1Label.Location = new System.Drawing.Point(3, 10);
            this.radius1Label.Name = StringResources.GetString(34203);
            this.radius1Label.Size = new System.Drawing.Size(49, 13);
            this.radius1Label.TabIndex = 0;
            this.radius1Label.Text = StringResources.GetString(34336);
            // 
            // radius1UpDown
            // 
            this.radius1UpDown.DecimalPlaces = 2;
            this.radius1UpDown.Location = new System.Drawing.Point(59, 7);
            this.radius1UpDown.Maximum = new decimal(new int[] {
            -1304428545, 434162106, 542, 0});
            this.radius1UpDown.Name = StringResources.GetString(34028);
            this.radius1UpDown.Size = new System.Drawing.Size(60, 20);
            this.radius1UpDown.TabIndex = 1;
            this.radius1UpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.radius1UpDown.ValueChanged += new System.EventHandler(this.Radius1UpDown_ValueChanged);
            this.radius1UpDown.Enter += new System.EventHandler(this.Radius1UpDown_Enter);
            // 
            // divisions1UpDown
            // 
            this.divisions1UpDown.Location = new System.Drawing.Point(151, 8);
            this.divisions1UpDown.Minimum = new decimal(new int[] {
            3, 0, 0, 0});
            this.divisions1UpDown.Name = StringResources.GetString(26872);
            this.divisions1UpDown.Size = new System.Drawing.Size(42, 20);
            this.divisions1UpDown.TabIndex = 3;
            this.divisions1UpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.divisions1UpDown.Value = new decimal(new int[] {
            3, 0, 0, 0});
            this.divisions1UpDown.ValueChanged += new System.EventHandler(this.Divisions1UpDown_ValueChanged);
            this.divisions1UpDown.Enter += new System.EventHandler(this.Divisions1UpDown_Enter);
            // 
            // divisions1Label
            // 
            this.divisions1Label.AutoSize = true;
            this.divisions1Label.Font = new System.Drawing.Font(StringResources.GetString(30225), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.divisions1Label.Location = new System.Drawing.Point(124, 10);
            this.divisions1Label.Name = StringResources.GetString(34190);
            this.divisions1Label.Size = new System.Drawing.Size(23, 13);
            this.divisions1Label.TabIndex = 4;
            this.divisions1Label.Text = StringResources.GetString(32737);
            // 
            // divisions2UpDown
            // 
            this.divisions2UpDown.Location = new System.Drawing.Point(151, 30);
            this.divisions2UpDown.Minimum = new decimal(new int[] {
            3, 0, 0, 0});
            this.divisions2UpDown.Name = StringResources.GetString(26895);
            this.divisions2UpDown.Size = new System.Drawing.Size(42, 20);
            this.divisions2UpDown.TabIndex = 4;
            this.divisions2UpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.divisions2UpDown.Value = new decimal(new int[] {
            3, 0, 0, 0});
            this.divisions2UpDown.ValueChanged += new System.EventHandler(this.Divisions2UpDown_ValueChanged);
            this.divisions2UpDown.Enter += new System.EventHandler(this.Divisions2UpDown_Enter);
            // 
            // divisions2Label
            // 
            this.divisions2Label.AutoSize = true;
            this.divisions2Label.Font = new System.Drawing.Font(StringResources.GetString(30225), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.divisions2Label.Location = new System.Drawing.Point(124, 33);
            this.divisions2Label.Name = StringResources.GetString(34164);
            this.divisions2Label.Size = new System.Drawing.Size(23, 13);
            this.divisions2Label.TabIndex = 6;
            this.divisions2Label.Text = StringResources.GetString(32737);
            // 
            // radius2Label
            // 
            this.radius2Label.AutoSize = true;
            this.radius2Label.Font = new System.Drawing.Font(StringResources.GetString(30225), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radius2Label.Location = new System.Drawing.Point(3, 33);
            this.radius2Label.Name = StringResources.GetString(34138);
            this.radius2Label.Size = new System.Drawing.Size(49, 13);
            this.radius2Label.TabIndex = 8;
            this.radius2Label.Text = StringResources.GetString(34353);
            // 
            // radius2UpDown
            // 
            this.radius2UpDown.DecimalPlaces = 2;
            this.radius2UpDown.Location = new System.Drawing.Point(59, 30);
            this.radius2UpDown.Maximum = new decimal(new int[] {
            -1304428545, 434162106, 542, 0});
            this.radius2UpDown.Name = StringResources.GetString(28079);
            this.radius2UpDown.Size = new System.Drawing.Size(60, 20);
            this.radius2UpDown.TabIndex = 2;
            this.radius2UpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.radius2UpDown.ValueChanged += new System.EventHandler(this.Radius2UpDown_ValueChanged);
            this.radius2UpDown.Enter += new System.EventHandler(this.Radius2UpDown_Enter);
            // 
            // helpButton
            // 
            this.helpButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.helpButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.helpButton.FocusCuesEnabled = false;
            this.helpButton.Image = IconResources.ICO_BUTTON_HELP;
            this.helpButton.Location = new System.Drawing.Point(77, 85);
            this.helpButton.Name = StringResources.GetString(26283);
            this.helpButton.Size = new System.Drawing.Size(26, 29);
            this.helpButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.helpButton.TabIndex = 7;
            this.helpButton.Click += new System.EventHandler(this.HelpButton_Click);
            this.helpButton.Enter += new System.EventHandler(this.HelpButton_Enter);
            this.helpButton.Leave += new System.EventHandler(this.HelpButton_Leave);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.cancelButton.FocusCuesEnabled = false;
            this.cancelButton.Image = IconResources.ICO_BUTTON_CANCEL;
            this.cancelButton.Location = new System.Drawing.Point(43, 85);
            this.cancelButton.Name = StringResources.GetString(26306);
            this.cancelButton.Size = new System.Drawing.Size(26, 29);
            this.cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            this.cancelButton.Enter += new System.EventHandler(this.CancelButton_Enter);
            this.cancelButton.Leave += new System.EventHandler(this.CancelButton_Leave);
            this.cancelButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Button_PreviewKeyDown);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.EnableMnemonicWithAltKeyOnly = true;
            this.okButton.Image = IconResources.ICO_BUTTON_OK;
            this.okButton.Location = new System.Drawing.Point(9, 85);
            this.okButton.Name = StringResources.GetString(26333);
            this.okButton.Size = new System.Drawing.Size(26, 29);
            this.okButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.okButton.TabIndex = 5;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            this.okButton.Enter += new System.EventHandler(this.OkButton_Enter);
            this.okButton.Leave += new System.EventHandler(this.OkButton_Leave);
            this.okButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Button_PreviewKeyDown);
            // 
            // smoothCheckBox
            // 
            this.smoothCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.smoothCheckBox.Location = new System.Drawing.Point(9, 57);
            this.smoothCheckBox.Name = StringResources.GetString(27536);
            this.smoothCheckBox.Size = new System.Drawing.Size(184, 23);
            this.smoothCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.smoothCheckBox.TabIndex = 9;
            this.smoothCheckBox.Text = StringResources.GetString(27565);
            this.smoothCheckBox.CheckedChanged += new System.EventHandler(this.SmoothCheckBox_CheckedChanged);
            // 
            // SubdivisionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.smoothCheckBox);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.radius2Label);
            this.Controls.Add(this.radius2UpDown);
            this.Controls.Add(this.divisions2UpDown);
            this.Controls.Add(this.radius1Label);
            this.Controls.Add(this.divisions1UpDown);
            this.Controls.Add(this.divisions2Label);
            this.Controls.Add(this.radius1UpDown);
            this.Controls.Add(this.divisions1Label);
            this.Name = StringResources.GetString(34370);
            this.Size = new System.Drawing.Size(199, 128);
            this.Load += new System.EventHandler(this.SubdivisionPanel_Load);
            this.Leave += new System.EventHandler(this.SubdivisionPanel_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.radius1UpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.divisions1UpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.divisions2UpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radius2UpDown)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
